// Stand-in for the Soomla store (not the real store). Initialize keeps the assets and raises
// OnSoomlaStoreInitialized; balances start at 0. A purchase answers unpaid and changes nothing:
// only a test's own call (GiveItem, or raising OnItemPurchased) makes an item owned.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
    }

    public class PurchaseType { }

    public class PurchaseWithMarket : PurchaseType
    {
        public readonly string productId;
        public readonly double price;
        public PurchaseWithMarket(string productId, double price) { this.productId = productId; this.price = price; }
    }

    public class PurchasableVirtualItem
    {
        public readonly string name, itemId;
        public readonly PurchaseType purchaseType;
        protected PurchasableVirtualItem(string name, string itemId, PurchaseType purchaseType) { this.name = name; this.itemId = itemId; this.purchaseType = purchaseType; }
    }

    public class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string itemId, PurchaseType purchaseType) : base(name, itemId, purchaseType) { }
    }

    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, itemId, purchaseType) { }
    }

    public class VirtualCurrency { }
    public class VirtualCurrencyPack { }
    public class VirtualCategory { }

    public static class StoreEvents
    {
        public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
        public static Action OnSoomlaStoreInitialized = delegate { };
    }

    public static class SoomlaStore
    {
        internal static IStoreAssets assets;
        internal static readonly Dictionary<string, int> balances = new Dictionary<string, int>();
        public static bool backgroundServiceStarted { get; private set; }

        public static void Initialize(IStoreAssets storeAssets)
        {
            assets = storeAssets;
            StoreEvents.OnSoomlaStoreInitialized();
        }

        public static void StartIabServiceInBg() => backgroundServiceStarted = true;
        public static void StopIabServiceInBg() => backgroundServiceStarted = false;

        internal static void Forget()
        {
            assets = null;
            balances.Clear();
            backgroundServiceStarted = false;
            StoreEvents.OnItemPurchased = delegate { };
            StoreEvents.OnSoomlaStoreInitialized = delegate { };
        }
    }

    public static class StoreInventory
    {
        public static int GetItemBalance(string itemId) => SoomlaStore.balances.GetValueOrDefault(itemId);

        /// <summary>The market answers unpaid: nothing is bought.</summary>
        public static void BuyItem(string itemId)
        {
            VirtualGood good = SoomlaStore.assets.GetGoods().First(g => g.itemId == itemId);
            Console.WriteLine($"store: {good.name} ({((PurchaseWithMarket)good.purchaseType).price}) not paid");
        }

        public static void GiveItem(string itemId, int amount) =>
            SoomlaStore.balances[itemId] = GetItemBalance(itemId) + amount;
    }
}
