/*
 * Wraps the in-app billing plugin for in-app purchase items: connecting, disconnecting, listing
 * what the account has bought, describing products for sale and buying one. Each method catches
 * and logs its own exceptions, so callers get false, null, an empty list or an unchanged product
 * instead of an error. Callers connect before the query and purchase calls and disconnect
 * afterwards.
 */
using Base.Interfaces;
using Base.Models.Produto;
using Plugin.InAppBilling;
using Plugin.InAppBilling.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Base.Services.Produto
{
    public class Compra : ICompra
    {
        public async Task<bool> Connect()
        {
            try
            {
                var conectado = await CrossInAppBilling.Current.ConnectAsync(ItemType.InAppPurchase);
                return conectado;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
            }

            // Reached only when ConnectAsync throws.
            return false;
        }

        public async Task Disconnect()
        {
            try
            {
                await CrossInAppBilling.Current.DisconnectAsync();
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Returns the product IDs of every in-app purchase the store reports; null when billing is
        /// unsupported, when the store returns no list, or on error; an empty array when nothing
        /// was bought.
        /// </summary>
        public async Task<string[]> GetProdutosComprado(string[] produtos)
        {
            //check purchases
            try
            {
                if (CrossInAppBilling.IsSupported)
                {
                    var purchases = await CrossInAppBilling.Current.GetPurchasesAsync(ItemType.InAppPurchase);

                    if (purchases != null)
                        return purchases.ToList()
                            .Select(a => a.ProductId)
                            .ToArray();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return null;
            }

            return null;
        }

        public async Task<List<ProdutoModel>> GetProdutos(string[] produtos)
        {
            var produtosRet = new List<ProdutoModel>();
            //check purchases
            try
            {
                if (CrossInAppBilling.IsSupported)
                {
                    var productId = produtos;

                    var purchases = await CrossInAppBilling.Current.GetPurchasesAsync(ItemType.InAppPurchase);

                    var items = await CrossInAppBilling.Current.GetProductInfoAsync(ItemType.InAppPurchase, productId);
                    if (items != null)
                    {
                        foreach (var item in items)
                        {
                            var produto = new ProdutoModel();
                            // Removes the app name in parentheses from the store title, so "Tip
                            // (MyApp)" with App "MyApp" becomes "Tip ", trailing space kept.
                            produto.Titulo = item.Name.Replace("("+ BaseApp.IoC.Resolve<IConfiguracaoBase>().App + ")","");
                            produto.Id = item.ProductId;
                            produto.Descricao = item.Description;
                            produto.Preco = item.LocalizedPrice;

                            produtosRet.Add(produto);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            // Items added before an exception are still returned.
            return produtosRet;
        }

        public async Task<ProdutoModel> Comprar(ProdutoModel produto)
        {
            try
            {
                // The fresh GUID goes with the purchase request and is copied onto the product on
                // success.
                var guid = Guid.NewGuid().ToString();
                var purchase = await CrossInAppBilling.Current.PurchaseAsync
                    (produto.Id, ItemType.InAppPurchase, guid);
                if (purchase != null)
                {
                    // The passed object itself is updated and returned, so the caller's reference
                    // sees the purchase Id, token and state; when the purchase fails or returns
                    // null, it comes back unchanged.
                    produto.Id = purchase.Id;
                    produto.Token = purchase.PurchaseToken;
                    produto.State = purchase.State.ToString();
                    produto.Guid = guid;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return produto;
        }
    }
}
