/*
 * Shows the number of coins passed to OnInit and offers a rewarded video, gated by a cooldown
 * whose timestamps and interval live on UIbtnManager. The get button either requests the ad, with
 * DoubleGetGoldReturn as the callback, or opens an auto-closing dialog with the seconds left. The
 * close button also closes the feed ad.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NotEnoughCoinsWin : GTWindow
{
    private Button getBtn;
    private Button closeBtn;
    private int nums;
    public bool pressDown;
    private Text num;
    public NotEnoughCoinsWin()
    {
    }
    public override void OnInit(object param)
    {
        // The parameter is unboxed straight to int, so OnInit must receive a boxed int; any other
        // type throws here.
        nums = (int)param;
    }
    void Start()
    {
        num = transform.Find("bg/bg/bg/num").GetComponent<Text>();
        if (nums >= 10000)
        {
            // Amounts of 10000 or more are shown in units of 10000, with the unit label turned on.
            // 15000 gives 1.5, which contains a dot and prints as "1.50". 20000 gives 2 and prints
            // as "2".
            num.text = ((nums / 10000f).ToString().Contains(".") == true ? (nums / 10000f).ToString("#0.00") : (nums / 10000f).ToString());
        }
        else
            num.text = nums.ToString();
        num.transform.Find("unit").gameObject.SetActive(nums >= 10000);
        getBtn = transform.Find("bg/bg/getBtn").GetComponent<Button>();
        getBtn.onClick.AddListener(OnClickGetBtn);
        closeBtn = transform.Find("bg/bg/closeBtn/btn").GetComponent<Button>();
        closeBtn.onClick.AddListener(OnClickBtn);
        LoadCompelet();
    }
    private void OnClickGetBtn()
    {
        

        Umeng.Analytics.Event("lackcoinsGet");

        AudioManager.GetInstance().PlaySound("GetCoins");
        // The sound and analytics event have already fired before this guard. pressDown is cleared
        // only in the cooldown branch shown here.
        if (pressDown)
        {
            return;
        }
        pressDown = true;
        if(TimeManager.GetNowTimeInt() - UIbtnManager.instance.curRequestExpressRewardAdTimes>= UIbtnManager.instance.IncentiveVideosInterval)
        {
            UIbtnManager.instance.curType = 7;
            SeverAPI.Instance.RequestExpressRewardAd(UIbtnManager.instance.curType, string.Empty, UIbtnManager.instance.DoubleGetGoldReturn);
        }
        else
        {
            // This is the remaining wait, clamped to at least 1. With an interval of 30, a last
            // request at 100 and now at 110, it shows 20.
            var time = UIbtnManager.instance.IncentiveVideosInterval - (TimeManager.GetNowTimeInt() - UIbtnManager.instance.curRequestExpressRewardAdTimes);
            if (time <= 1)
                time = 1;
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, string.Format("视频冷却中,剩余时间{0}秒",time) , null);
            pressDown = false;
            
        }
        
    }

    private void OnClickBtn()
    {
        Umeng.Analytics.Event("lackcoinsClose");

        UIbtnManager.instance.CloseFeedAd();
        Close();
    }
}
