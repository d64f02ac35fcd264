/*
 * Awaitable contract pairing Connect, which returns a bool, with Disconnect; the query methods
 * take string arrays, and Comprar takes and returns a ProdutoModel.
 */
using Base.Models.Produto;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Base.Interfaces
{
    public interface ICompra
    {
        Task<bool> Connect();
        Task<string[]> GetProdutosComprado(string[] produtos);
        Task<List<ProdutoModel>> GetProdutos(string[] produtos);
        Task<ProdutoModel> Comprar(ProdutoModel produto);
        Task Disconnect();
    }
}
