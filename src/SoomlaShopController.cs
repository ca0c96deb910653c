/*
 * Singleton wrapper around the Soomla store, which offers one lifetime no-ads item. The first
 * instance becomes Instance and survives scene loads. Init must run before the other calls: it
 * initialises the store with StoreAssets, subscribes to purchase events and reads whether the item
 * is already owned. UI code registers the no-ads button so that ownership hides it, and advert
 * code asks IsNoMoreAdsPurchased.
 */
using UnityEngine;

using GooglePlayGames;
using GooglePlayGames.BasicApi;

using Soomla.Store;

public class SoomlaShopController : MonoBehaviour {

    private static SoomlaShopController m_instance = null;
    public static SoomlaShopController Instance
    {
        get { return m_instance; }
    }

    private GameObject m_noAdsButton;
    private bool m_noAdsPurchased;

    void Awake()
    {
        if (m_instance != null)
        {
            Destroy(gameObject);
            return;
        }

        m_instance = gameObject.GetComponent<SoomlaShopController>();
        DontDestroyOnLoad(m_instance);
    }

	public void Init () {
        SoomlaStore.Initialize  (new StoreAssets());

        StoreEvents.OnItemPurchased         += OnItemPurchased;
        StoreEvents.OnSoomlaStoreInitialized += OnStoreStared;

        m_noAdsPurchased = StoreInventory.GetItemBalance("no_ads_lifetime") > 0;

    }

    /// <summary>
    /// Any completed purchase is treated as no-ads without checking the item. It hides the
    /// registered button, so SetNoAdsButton must have run first.
    /// </summary>
    public void OnItemPurchased(PurchasableVirtualItem pvi, string payload)
    {
        m_noAdsButton.SetActive(false);
        m_noAdsPurchased = true;
    }

    public void SetNoAdsButton(GameObject noAdsButton)
    {
        // Hides the button at once if the item is already owned, and keeps it so OnItemPurchased
        // can hide it later.
        if (StoreInventory.GetItemBalance("no_ads_lifetime") > 0)
        {
            noAdsButton.SetActive(false);
        }
        m_noAdsButton = noAdsButton;
    }

    public void OnStoreStared()
    {
        
    }

    public void StartBackgroundService()
    {
        SoomlaStore.StartIabServiceInBg();
    }

    public void StopBackgroundService()
    {
        SoomlaStore.StopIabServiceInBg();
    }

    public void BuyNoMoreAds()
    {
        StoreInventory.BuyItem("no_ads_lifetime");
    }

    public bool IsNoMoreAdsPurchased()
    {
        return m_noAdsPurchased;
    }
}
