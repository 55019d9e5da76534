/*
 * Coin-collection window built from an OpenGetGoldNeedData. It shows showMoney, scaled by 10000
 * with a unit label for large amounts. The normal and close buttons do nothing until
 * StartChangeFade, two seconds after Start, whitens them and sets canClick. A normal collect sends
 * RequestGetGold, with UIbtnManager.GetGoldReturn handling the reply. The double button asks for a
 * rewarded ad, subject to the cooldown shared through UIbtnManager.curRequestExpressRewardAdTimes
 * and IncentiveVideosInterval.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Gt
{
    public class GetCoinsWin : GTWindow
    {
        private OpenGetGoldNeedData data;
        private Text showMoney;
        private Button onceBtn;
        private Button twiceBtn;
        private Button closeBtn;
        /// <summary>
        /// Shared by both buttons, so one sent request blocks the other button too; in this class
        /// it is reset only on the cooldown path.
        /// </summary>
        public bool pressDown = false;
        public string code;
        public bool canClick = false;

        public override void OnInit(object param)
        {
            data=(OpenGetGoldNeedData)param;
        }

        private void Start()
        {
            showMoney = transform.Find("bg/bg/bg/num").GetComponent<Text>();
            onceBtn = transform.Find("bg/bg/NormalButton").GetComponent<Button>();
            twiceBtn = transform.Find("bg/bg/DoubleButton").GetComponent<Button>();
            closeBtn = transform.Find("bg/bg/closeBtn/btn").GetComponent<Button>();
            string money = string.Empty;
            if (data.showMoney < 10000)
            {
                money = data.showMoney.ToString();
            }
            else
            {
                // Example: 15000 gives 1.5, shown as "1.50"; 30000 gives 3, shown as "3".
                money = (data.showMoney / 10000.0f).ToString().Contains(".")
                    ? (data.showMoney / 10000.0f).ToString("#0.00")
                    : (data.showMoney / 10000.0f).ToString();
                showMoney.transform.Find("unit").gameObject.SetActive(true);
            }
            showMoney.text = money;
            code = data.CollectCoinsCode;
            onceBtn.onClick.AddListener(OnClickOnceBtn);
            twiceBtn.onClick.AddListener(OnClickTwiceBtn);
            closeBtn.onClick.AddListener(OnClickOnceBtn);
            ChangeFade();
            LoadCompelet();
        }

        void ChangeFade()
        {
            StartCoroutine(StartChangeFade());
        }

        IEnumerator StartChangeFade()
        {
            yield return new WaitForSeconds(2f);
            onceBtn.GetComponent<Image>().color = Color.white;
            // The close button's colour lives on its parent's Image, so that is the one changed.
            closeBtn.transform.parent.GetComponent<Image>().color = Color.white;
            canClick = true;
        }
        private void OnClickOnceBtn()
        {
            if (!canClick)
            {
                return;
            }
            if (pressDown)
            {
                return;
            }
            pressDown = true;
            AudioManager.GetInstance().PlaySound("GetCoins");
            UIbtnManager.instance.CloseFeedAd();
            SeverAPI.Instance.RequestGetGold(data.CollectCoinsCode,"0",UIbtnManager.instance.GetGoldReturn);
            // Type 3 also logs the miningCoinGeneral analytics event.
            if (data.type == 3)
            {
                Umeng.Analytics.Event("miningCoinGeneral");
            }
        }

        private void OnClickTwiceBtn()
        {
            AudioManager.GetInstance().PlaySound("GetCoins");
            if (pressDown)
            {
                return;
            }

            pressDown = true;
            // Cooldown example: with an interval of 30, a last request at 100 and now 120, 20 <
            // 30, so time = 30 - 20 = 10 and the dialog reports 10 seconds.
            if (TimeManager.GetNowTimeInt() - UIbtnManager.instance.curRequestExpressRewardAdTimes >=
                UIbtnManager.instance.IncentiveVideosInterval)
            {
                SeverAPI.Instance.RequestExpressRewardAd(data.type,data.CollectCoinsCode,UIbtnManager.instance.DoubleGetGoldReturn);
            }
            else
            {
                int time = UIbtnManager.instance.IncentiveVideosInterval -
                           (TimeManager.GetNowTimeInt() - UIbtnManager.instance.curRequestExpressRewardAdTimes);
                // Clamped so the message never shows 0 or a negative wait.
                if (time <= 1)
                {
                    time = 1;
                }
                GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose,
                    string.Format("视频冷却中,剩余时间{0}秒", time));
                // Cleared so the player can try again after the cooldown.
                pressDown = false;
            }
        }
    }
}
