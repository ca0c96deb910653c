/*
 * Describes the store catalogue for Soomla: one lifetime good, No Ads, sold through the market for
 * 1.25 under the id no_ads_lifetime, with no currencies, packs or categories.
 */
using UnityEngine;
using Soomla.Store;

public class StoreAssets : IStoreAssets {
	
	/** Static Final Members **/
	
	public static VirtualGood NO_ADS_LTVG = new LifetimeVG(
		"No Ads",						// name
		"Remove all advertisements from the game.",	// description
		"no_ads_lifetime",				// item id
		new PurchaseWithMarket("no_ads_lifetime", 1.25));
	
	/** IStoreAssets Implementation **/
	
	public int GetVersion() {
		// Catalogue version number reported to Soomla.
		return 1;
	}
	
	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[]{};
	}
	
	public VirtualGood[] GetGoods() {
		return new VirtualGood[]{NO_ADS_LTVG};
	}
	
	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[]{};
	}
	
	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[]{};
	}
}
