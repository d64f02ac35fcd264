// Stand-in for Plugin.InAppBilling (not served by the registry): a store that answers unpaid.
// It has no products and no purchases, and buys nothing, unless a test's own call to
// LojaStandIn sets products or lets a purchase go through.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.InAppBilling.Abstractions;

namespace Plugin.InAppBilling
{
    public static class CrossInAppBilling
    {
        public static bool IsSupported => true;
        public static IInAppBilling Current { get; } = new LojaStandIn();
    }

    public class LojaStandIn : IInAppBilling
    {
        static readonly List<InAppBillingProduct> produtos = new List<InAppBillingProduct>();
        static readonly List<InAppBillingPurchase> compras = new List<InAppBillingPurchase>();
        static bool venderPermitido;

        /// <summary>For tests only: the products the store offers, and whether a purchase goes through.</summary>
        public static void ConfigurarParaTeste(IEnumerable<InAppBillingProduct> produtosOferecidos, bool permitirCompra)
        {
            produtos.Clear();
            produtos.AddRange(produtosOferecidos);
            compras.Clear();
            venderPermitido = permitirCompra;
        }

        public Task<bool> ConnectAsync(ItemType itemType) => Task.FromResult(true);

        public Task DisconnectAsync() => Task.CompletedTask;

        public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType)
            => Task.FromResult<IEnumerable<InAppBillingPurchase>>(compras.ToList());

        public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds)
            => Task.FromResult<IEnumerable<InAppBillingProduct>>(produtos.Where(p => productIds.Contains(p.ProductId)).ToList());

        public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string payload)
        {
            if (!venderPermitido || produtos.All(p => p.ProductId != productId))
                return Task.FromResult<InAppBillingPurchase>(null);
            var compra = new InAppBillingPurchase
            {
                Id = Guid.NewGuid().ToString(),
                ProductId = productId,
                PurchaseToken = Guid.NewGuid().ToString("N"),
                State = PurchaseState.Purchased
            };
            compras.Add(compra);
            return Task.FromResult(compra);
        }
    }
}

namespace Plugin.InAppBilling.Abstractions
{
    public enum ItemType
    {
        InAppPurchase
    }

    public enum PurchaseState
    {
        Purchased
    }

    public interface IInAppBilling
    {
        Task<bool> ConnectAsync(ItemType itemType);
        Task DisconnectAsync();
        Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType);
        Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds);
        Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string payload);
    }

    public class InAppBillingPurchase
    {
        public string Id { get; set; }
        public string ProductId { get; set; }
        public string PurchaseToken { get; set; }
        public PurchaseState State { get; set; }
    }

    public class InAppBillingProduct
    {
        public string Name { get; set; }
        public string ProductId { get; set; }
        public string Description { get; set; }
        public string LocalizedPrice { get; set; }
    }
}
