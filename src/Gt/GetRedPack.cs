/*
 * Red-pack claim gated by a rewarded video. OnInit receives the red-pack code; the get button
 * checks the shared ad cooldown and, if it has passed, requests an express reward ad from the
 * server. On success the ad is played through BDADS, or when UIbtnManager.openAD is false the ad
 * is skipped and the server check runs straight away. A passing check requests the red pack, with
 * UIbtnManager.GetRedPackReturn handling the reply. pressDown blocks repeat clicks and spins the
 * button until a failure path clears it.
 */
using Gt;
using UnityEngine;
using UnityEngine.UI;

namespace Gt
{
    public class GetRedPack : GTWindow
    {
        public Transform getBtn;
        private string code;
        private bool pressDown = false;

        public override void OnInit(object param)
        {
            code = (string) param;
        }

        void Start()
        {
            // During guide step 4 the window is hidden, but Start still wires the button and
            // reports load completion.
            if (GuidesModel.instance.isInGuide&&GuidesModel.instance.curIndex==4)
            {
                gameObject.SetActive(false);
            }
            getBtn = transform.Find("bg/bg/getBtn");
            getBtn.GetComponent<Button>().onClick.AddListener(OnClickGetBtn);
            LoadCompelet();
        }

        private void OnClickGetBtn()
        {
            AudioManager.GetInstance().PlaySound("ClickBtn");
            if (pressDown)
            {
                return;
            }
            pressDown = true;
            if (TimeManager.GetNowTimeInt() - UIbtnManager.instance.curRequestExpressRewardAdTimes >=
                UIbtnManager.instance.IncentiveVideosInterval)
            {
                // While a guide is running, its GuideHollowWin overlay is closed before the ad
                // request goes out.
                if (GuidesModel.instance.isInGuide)
                {
                    GuideHollowWin win = GTUIManager.Instance.GetWindow<GuideHollowWin>();
                    win.Close();
                }
                SeverAPI.Instance.RequestExpressRewardAd(UIbtnManager.instance.curType, code, CreatADCallBack);
            }
            else
            {
                int time = UIbtnManager.instance.IncentiveVideosInterval -
                           (TimeManager.GetNowTimeInt() - UIbtnManager.instance.curRequestExpressRewardAdTimes);
                if (time <= 1)
                {
                    time = 1;
                }
                GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose,
                    string.Format("视频冷却中, 剩余时间{0}秒", time));
                pressDown = false;
            }

        }

        private void CreatADCallBack(RequestCallBackData data)
        {
            if (data.result)
            {
                ExpressRewardAdData expData = GameManager.GetInstance().curExpressRewardAdData;
                // With openAD false, no ad is shown and the server check runs directly with the
                // code just received.
                if (!UIbtnManager.instance.openAD)
                {
                    SeverAPI.Instance.RequestCheckAD(GameManager.GetInstance().curExpressRewardAdData.code, CheckADCallBack);
                    return;
                }
                BDADS.Instance.LoadExpressRewardAd(expData.reward_name, expData.reward_amount, expData.user_id,
                    expData.extra, LoadEXErroCallBack, CloseADCallBack);
            }
            else
            {
                GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, data.msg);
                pressDown = false;
            }
        }

        private void LoadEXErroCallBack(string msg)
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose,"视频拉取失败，"+msg);
            pressDown = false;
            Close();
        }

        private void CloseADCallBack()
        {
            // Unsubscribed first so a later close event does not run the check again.
            BDADS.Instance.closeADEvent -= CloseADCallBack;
            SeverAPI.Instance.RequestCheckAD(GameManager.GetInstance().curExpressRewardAdData.code,CheckADCallBack);
        }

        private void CheckADCallBack(RequestCallBackData data)
        {
            if (data.result)
            {
                SeverAPI.Instance.RequestGetRedPack(UIbtnManager.instance.GetRedPackReturn,code);
            }
            else
            {
                // A failed check closes the window, so the red pack must be reopened to try again.
                GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "领取失败，视频未播放完！");
                pressDown = false;
                Close();
            }
        }

        private void Update()
        {
            if (pressDown)
            {
               // Rotates 10 degrees about the y axis every frame while a request is pending, so
               // the spin speed follows the frame rate.
               getBtn.Rotate(new Vector3(0,1,0),10);
            }
        }
    }
}
