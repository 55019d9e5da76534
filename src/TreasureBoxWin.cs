/*
 * Tap-to-fill treasure box. Each tap adds 0.05 to a progress bar that drains 0.01 about every 0.2
 * seconds. Once the bar reaches 1, the box opens: it requests gold with the code passed to OnInit
 * and opens feed and banner ads. Between 70% and full, a tap has a 30% chance of showing a banner
 * ad once, which is destroyed one second after its callback.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TreasureBoxWin : GTWindow
{
    private Image progress;
    private Button boxBtn;
    private Image tab;

    private string coinsCode;

    private float oriTimes;
    private bool hasOpen = false;
    private bool hasOpenBanner = false;

    private bool openBannerTimes;
    private float bannerTimes;

    public override void OnInit(object param)
    {
        coinsCode = (string)param;
    }

    // Use this for initialization
    void Start()
    {
        progress = transform.Find("bg/pro/value").GetComponent<Image>();
        progress.fillAmount = 0;
        boxBtn = transform.Find("bg/boxBtn").GetComponent<Button>();
        boxBtn.onClick.AddListener(OnClickBox);
        tab = transform.Find("bg/tab").GetComponent<Image>();
        tab.transform.DOScale(new Vector3(0.8f, 0.8f, 1f), 0.5f).SetLoops(-1, LoopType.Yoyo);
    }

    private void OnClickBox()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");
        progress.fillAmount += 0.05f;
        if (progress.fillAmount >= 1) progress.fillAmount = 1;
        // hasOpenBanner limits this random banner to once per window. Random.Range(1, 101) yields
        // 1 to 100, so num <= 30 is a 30% chance.
        if (!hasOpenBanner && progress.fillAmount >= 0.7 && progress.fillAmount < 1)
        {
            var num = UnityEngine.Random.Range(1, 101);
            if (num <= 30)
            {
                hasOpenBanner = true;
                BDADS.Instance.ShowExpressBannerAd(0, OpenBannerCD);
            }

        }
    }

    void OpenBannerCD()
    {
        BDADS.Instance.openADEvent -= OpenBannerCD;
        openBannerTimes = true;
    }
    // Update is called once per frame
    void Update()
    {
        // hasOpen stops the drain and the opening once the box has opened, so OpenMoneyTabWin runs
        // only once.
        if (!hasOpen)
        {
            if (CheckCurProgress())
            {
                // oriTimes accumulates frame time; after 0.2 seconds it resets and the bar loses
                // 0.01. That is a drain of about 0.05 per second, which taps must outpace.
                if (oriTimes < 0.2f) oriTimes += Time.deltaTime;
                else
                {
                    oriTimes = 0;
                    progress.fillAmount -= 0.01f;
                }
            }
            else
            {
                AudioManager.GetInstance().PlaySound("GetCoins");
                OpenMoneyTabWin();
            }
        }
        if (openBannerTimes)
        {
            bannerTimes += Time.deltaTime;
            if (bannerTimes >= 1)
            {
                openBannerTimes = false;
                BDADS.Instance.DestroyBannerAd();
            }
        }
    }

    /// <summary>
    /// 检查宝箱当前进度
    /// </summary>
    /// <returns></returns>
    private bool CheckCurProgress()
    {
        if (progress.fillAmount < 1) return true;
        else return false;
    }

    private void OpenMoneyTabWin()
    {
        hasOpen = true;
        SeverAPI.Instance.RequestGetGold(coinsCode, "0", UIbtnManager.instance.GetGoldReturn);
        UIbtnManager.instance.FeedAdtype = 0;
        UIbtnManager.instance.OpenFeedAD();
        UIbtnManager.instance.OpenBanner();
    }


}
