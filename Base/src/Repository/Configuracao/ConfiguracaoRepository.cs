/*
 * Thin data access for the ConfiguracaoModel table over the inherited connection.
 */
using Base.Models.Configuracao;
using Base.Repository.Interfaces.Configuracao;
using System.Linq;

namespace Base.Repository.Configuracao
{
    public class ConfiguracaoRepository : BaseRepository, IConfiguracaoRepository
    {
        public ConfiguracaoModel FirstOrDefault()
        {
            // Returns null when the table is empty.
            return Conn.Table<ConfiguracaoModel>().FirstOrDefault();
        }

        public int Update(ConfiguracaoModel item)
        {
            // Returns the number of rows the connection reports, so 0 means no row matched the
            // item's key.
            return Conn.Update(item);
        }

        public int Insert(ConfiguracaoModel item)
        {
            return Conn.Insert(item);
        }

        public void DeleteAll()
        {
            Conn.DeleteAll<ConfiguracaoModel>();
        }
    }
}
