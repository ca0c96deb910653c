/*
 * Keeps one persistent ad controller. Init and ReInitialize start the ads service only while the
 * network is reachable. ShowAd plays an ad if one is ready, freezes game time while it shows, and
 * sends the result to the finished, skipped or error event. If no ad is ready, the error event
 * fires at once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using UnityEngine.Events;

[System.Serializable]
public class AdvertEvent : UnityEvent{}

public class MoneyMaker : MonoBehaviour {

    private static MoneyMaker m_instance = null;
    public static MoneyMaker Instance
    {
        get { return m_instance; }
    }
    public int m_advertScoreLimit;
    public int m_advertAfterDeathCount;
    public AdvertEvent m_advertFinished;
    public AdvertEvent m_advertSkipped;
    public AdvertEvent m_advertError;
    public string gameID = "YOUR_GAME_ID";
	// Use this for initialization
    void Awake()
    {
        if (Instance != null)
            Destroy(this.gameObject);
        else
        {
            m_instance = this.GetComponent<MoneyMaker>();
            DontDestroyOnLoad(m_instance);
        }
    }

    public void Init()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // The second argument turns on the ads service's test mode.
            Advertisement.Initialize(gameID, true);
        }
    }

    public void ReInitialize()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Advertisement.Initialize(gameID, true);
        }
    }

    public void ShowAd(string zone = "")
    {
        // An empty zone becomes null, which selects the default placement.
        if (string.Equals(zone, string.Empty))
        {
            zone = null;
        }
        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackhandler;

        if (Advertisement.IsReady(zone))
        {
            Advertisement.Show(zone, options);
            StartCoroutine(WaitForAd());
        }
        else
        {
            m_advertError.Invoke();
        }
    }

    void AdCallbackhandler(ShowResult result)
    {
        // Only these three results fire an event; any other value does nothing.
        switch (result)
        {
            case ShowResult.Finished:
                m_advertFinished.Invoke();
                break;
            case ShowResult.Skipped:
                m_advertSkipped.Invoke();
                break;
            case ShowResult.Failed:
                m_advertError.Invoke();
                break;
        }
    }

    IEnumerator WaitForAd()
    {
        // Saves the current time scale and freezes the game; it is restored once the ad is no
        // longer showing.
        float currentTimeScale = Time.timeScale;
        Time.timeScale = 0f;

        // Waits one frame before polling so the ad has a chance to start showing.
        yield return null;

        while (Advertisement.isShowing)
        {
            yield return null;
        }
        Time.timeScale = currentTimeScale;
    }
}
