/*
 * Awaitable product contract: Get lists ProdutoModel items for an integer user code, and Insert
 * adds one and returns an int.
 */
using Base.Models.Produto;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Base.Interfaces
{
    public interface IProdutoService
    {
        Task<IEnumerable<ProdutoModel>> Get(int codigoUsuario);
        Task<int> Insert(ProdutoModel produto);
    }
}
