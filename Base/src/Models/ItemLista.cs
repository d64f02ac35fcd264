/*
 * Plain display row with title, description and price as text.
 */
namespace Base.Models
{
    public class ItemLista
    {
        public string Titulo { get; set; }
        public string Descricao { get; set; }
        public string Preco { get; set; }
    }
}
