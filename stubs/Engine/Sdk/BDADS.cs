// Stand-in for the BDADS ad SDK wrapper: ads are printed as "[ad] ..."; open/close events come on the next frame.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.StandIn;

/// <summary>
/// Shown banner, feed and interstitial ads raise openADEvent on the next frame (with the given callback
/// subscribed to it first, as the SDK does). A rewarded video subscribes onClose to closeADEvent and, on the
/// next frame, counts as watched and closed: closeADEvent is raised. Callers unsubscribe themselves.
/// </summary>
public class BDADS
{
    static BDADS instance;
    /// <summary>A fresh instance (no stale subscribers) also after the stand-in world was reset.</summary>
    public static BDADS Instance
    {
        get
        {
            if (instance == null || ((object)instance.runner != null && instance.runner == null)) instance = new BDADS();
            return instance;
        }
    }

    public event Action openADEvent;
    public event Action closeADEvent;

    AdRunner runner;

    void NextFrame(Action action)
    {
        if (runner == null)
        {
            var go = new GameObject("[BDADS]");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<AdRunner>();
        }
        runner.StartCoroutine(AdRunner.Later(action));
    }

    void Opened(string what, Action onOpen)
    {
        Out.Print("ad", what + " shown");
        if (onOpen != null) openADEvent += onOpen;
        NextFrame(() => { var e = openADEvent; if (e != null) e(); });
    }

    public void LoadExpressBannerAd() { Out.Print("ad", "banner loaded"); }
    public void ShowExpressBannerAd(int slot, Action onOpen) { Opened("banner", onOpen); }
    public void DestroyBannerAd() { Out.Print("ad", "banner closed"); }
    public void ShowExpressFeedAd(int slot, Action onOpen) { Opened("feed", onOpen); }
    public void DestroyFeedAd() { Out.Print("ad", "feed closed"); }
    public void LoadExpressInterstitialAd(Action onOpen) { Opened("interstitial", onOpen); }

    public void LoadExpressRewardAd(string rewardName, int rewardAmount, string userId, string extra, Action<string> onError, Action onClose)
    {
        Out.Print("ad", "reward video " + rewardName + " " + rewardAmount);
        if (onClose != null) closeADEvent += onClose;
        NextFrame(() =>
        {
            Out.Print("ad", "reward video watched and closed");
            var e = closeADEvent;
            if (e != null) e();
        });
    }
}

namespace UnityEngine.StandIn
{
    /// <summary>Hidden "[BDADS]" runner kept across scenes; runs ad answers a frame later.</summary>
    internal class AdRunner : MonoBehaviour
    {
        internal static IEnumerator Later(Action action)
        {
            yield return null;
            action();
        }
    }
}
