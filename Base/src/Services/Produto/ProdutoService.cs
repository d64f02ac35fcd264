/*
 * Reads and records a user's products through the shared HTTP client and turns every failure into
 * a neutral value.
 */
using Base.Interfaces;
using Base.Models.Produto;
using Base.Services.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Base.Services.Produto
{
    public class ProdutoService : IProdutoService
    {
        public async Task<IEnumerable<ProdutoModel>> Get(int codigoUsuario)
        {
            try
            {
                // The user code goes into the path, so 7 requests api/Produto/7; any failure gives
                // null.
                return await HttpClientService.Instance.Get<IEnumerable<ProdutoModel>>
                    (string.Format("api/Produto/{0}", codigoUsuario));
            }
            catch
            {
                return null;
            }
        }

        public async Task<int> Insert(ProdutoModel produto)
        {
            try
            {
                // Returns the server's answer, or 0 when the request fails or the status is not a
                // success.
                return await HttpClientService.Instance.Post<int>
                    ("api/Produto", produto);
            }
            catch
            {
                return 0;
            }
        }
    }
}
