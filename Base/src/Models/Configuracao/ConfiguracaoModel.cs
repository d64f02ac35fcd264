/*
 * SQLite row for app settings, holding whether ads are shown.
 */
using SQLite;

namespace Base.Models.Configuracao
{
    [Table("Configuracao")]
    public class ConfiguracaoModel
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public bool MostrarAnuncio { get; set; }
    }
}
