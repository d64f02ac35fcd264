/*
 * Plain data for a product, with the price kept as text, plus a token, a state, a guid and a user
 * code.
 */
namespace Base.Models.Produto
{
    public class ProdutoModel
    {
        public string Id { get; set; }
        public string Titulo { get; set; }
        public string Descricao { get; set; }
        public string Preco { get; set; }
        public string Token { get; set; }
        public string State { get; set; }
        public string Guid { get; set; }
        public int CodigoUsuario { get; set; }
    }
}
