/*
 * Runs the cash-out window. On Start it finds every control by fixed child paths. It then uses the
 * cached person-centre user info to decide whether the one-time fast withdrawals are still open;
 * these are 30 and 100 in the balance's hundredths, shown as 0.3 and 1. Sign-in state is fetched
 * only when one of them is open. All handlers share one selected amount button, curSelectBtn. The
 * sign-in button runs a chain of ad and server callbacks, and the withdraw button sends a request
 * after checking balance, sign-in or verification. The putDowning and pressDownOnClickWithDraw
 * flags block repeat taps until a callback clears them.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Balance and withdrawal amounts are integers a hundred times the shown value, so 2000 is
/// displayed as 20 and 30 as 0.3.
/// </summary>
public class WithDrawRedPackWin : GTWindow
{
    private Button closeBtn;
    private Text balanceMoney;

    private Transform fastTra;
    private Transform fastDesBgTra;
    private Button fast03Btn;
    private Button fast10Btn;
    private Button signInBtn;
    private Transform signedInBtn;
    private Transform middleTra;
    private Button mop20Btn;
    private Button mop50Btn;
    private Button pt100Btn;
    private Button pt500Btn;
    private Button thousandBtn;

    private Transform announcementsTra;

    private Button withDrawBtn;
    private Button recordBtn;
    /// <summary>
    /// True while the 30 fast withdrawal is unused (fast_pay_03 == 0) and switched on
    /// (withdrawalSwitch3 == 1); recomputed in UpdateFastUI and CheckUserInfoCallBack.
    /// </summary>
    private bool fast03;
    private bool fast10;
    /// <summary>
    /// True when either fast option is open; decides whether the fast section is kept or hidden
    /// with the rest of the layout moved up.
    /// </summary>
    private bool isNewUser;
    /// <summary>
    /// Cached copy of curSignInData.hasSignIn, refreshed by UpdateSignUI and read by
    /// OnClickWithDraw.
    /// </summary>
    private bool curDaySign;
    /// <summary>
    /// Null until the first ChangeSelectBtn call; every click and withdraw handler branches on
    /// which button it holds.
    /// </summary>
    private Button curSelectBtn;
    /// <summary>
    /// Stays null until a record request succeeds, and while null the record button shows a
    /// no-records dialog instead of opening the list.
    /// </summary>
    private List<WithDrawRecordData> curRecordData;
    /// <summary>
    /// Set when the sign-in chain starts and cleared on each failure path, so a second tap cannot
    /// start a parallel ad request.
    /// </summary>
    private bool putDowning;

    /// <summary>
    /// InitUI must run before InitData, because UpdateFastUI reads the buttons and transforms that
    /// InitUI looks up.
    /// </summary>
    private void Start()
    {
        InitUI();
        InitData();

        LoadCompelet();
    }

    /// <summary>
    /// Every Find uses a fixed hierarchy path; if a child is renamed, Find returns null and the
    /// following GetComponent call throws.
    /// </summary>
    private void InitUI()
    {
        closeBtn = transform.Find("bg/Top/closeBtn/btn").GetComponent<Button>();
        closeBtn.onClick.AddListener(() => 
        { 
            AudioManager.GetInstance().PlaySound("ClickBtn");
            Close();
        });

        balanceMoney = transform.Find("bg/Top/Money").GetComponent<Text>();
        // Shows the cached balance at once, before any server refresh.
        UpdateBalanceMoneyShow();

        fastTra = transform.Find("bg/Bottom/Fast");
        fastDesBgTra = fastTra.Find("desBg");
        // Kept hidden until a fast button is selected; UpdateSignUI is what shows it.
        fastDesBgTra.gameObject.SetActive(false);

        fast03Btn = fastTra.Find("Content/0").GetComponent<Button>();
        fast03Btn.onClick.AddListener(OnClickFast03Btn);

        fast10Btn = fastTra.Find("Content/1").GetComponent<Button>();
        fast10Btn.onClick.AddListener(OnClickFast10Btn);

        // The sign-in button gets its listener only in MySignInfoCallBack, so taps before the
        // sign-in info arrives do nothing.
        signInBtn = fastDesBgTra.Find("0").GetComponent<Button>();
        signedInBtn = fastDesBgTra.Find("1");


        middleTra = transform.Find("bg/Bottom/Middle");

        mop20Btn = middleTra.Find("Content/0").GetComponent<Button>();
        mop20Btn.onClick.AddListener(OnClickMop20Btn);

        mop50Btn = middleTra.Find("Content/1").GetComponent<Button>();
        mop50Btn.onClick.AddListener(OnClickMop50Btn);

        pt100Btn = middleTra.Find("Content/2").GetComponent<Button>();
        pt100Btn.onClick.AddListener(OnClickPt100Btn);

        pt500Btn = middleTra.Find("Content/3").GetComponent<Button>();
        pt500Btn.onClick.AddListener(OnClickPt500Btn);

        thousandBtn = middleTra.Find("Content/4").GetComponent<Button>();
        thousandBtn.onClick.AddListener(OnClickThousandBtn);

        announcementsTra = transform.Find("bg/Bottom/announcements");

        withDrawBtn = transform.Find("bg/Bottom/withDrawBtn").GetComponent<Button>();
        withDrawBtn.onClick.AddListener(OnClickWithDraw);

        recordBtn = transform.Find("bg/Top/recordBtn").GetComponent<Button>();
        recordBtn.onClick.AddListener(OnClickRecordBtn);
    }

    /// <summary>
    /// Both steps start server requests; the record list loads in the background while the
    /// fast/sign-in state is decided.
    /// </summary>
    private void InitData()
    {
        UpdateFastUI();
        UpdateRecordData();
    }

    /// <summary>
    /// Reached only when a fast option is open. It selects the 0.3 button if it is still available,
    /// otherwise it hides that button and selects the 1 button. On failure it shows a network
    /// dialog and closes the window.
    /// </summary>
    private void MySignInfoCallBack(bool sucess)
    {
        if (sucess)
        {
            curDaySign = GameManager.GetInstance().curSignInData.hasSignIn;
            signInBtn.onClick.AddListener(OnClickSignBtn);

            if (fast03)
            {
                ChangeSelectBtn(fast03Btn);
            }
            else
            {
                // Clearing the selection makes ChangeSelectBtn treat this as a first pick, so only
                // fast10Btn is turned green and the hidden 0.3 button is not touched.
                curSelectBtn = null;
                fast03Btn.gameObject.SetActive(false);
                ChangeSelectBtn(fast10Btn);
            }
        }
        else
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "网络出小差！");
            Close();
        }
    }

    /// <summary>
    /// The first call only greens the new button. Later calls gray the old one, green the new one,
    /// and hide the fast panel when leaving a fast button; UpdateSignUI then shows it again if the
    /// new button is fast. Example: moving from fast10Btn to mop50Btn hides the panel, and
    /// UpdateSignUI matches neither fast button, so it stays hidden.
    /// </summary>
    private void ChangeSelectBtn(Button btn)
    {
        if(curSelectBtn == null)
        {
            curSelectBtn = btn;
            UITools.ResourceLoadIconByName("sign/green", curSelectBtn.transform);
        }
        else
        {
            if (curSelectBtn == fast03Btn || curSelectBtn == fast10Btn)
            {
                fastDesBgTra.gameObject.SetActive(false);
            }

            UITools.ResourceLoadIconByName("sign/gray", curSelectBtn.transform);
            curSelectBtn = btn;
            UITools.ResourceLoadIconByName("sign/green", curSelectBtn.transform);
        }

        UpdateSignUI();
    }

    private void OnClickSignBtn()
    {
        if (putDowning) { return; }
        putDowning = true;
        // Cooldown check against the last ad request time. Example: with an interval of 30, a last
        // request at 100 and now at 110, elapsed is 10, so the else branch reports 20 seconds
        // left.
        if (TimeManager.GetNowTimeInt() - UIbtnManager.instance.curRequestExpressRewardAdTimes >= UIbtnManager.instance.IncentiveVideosInterval)
        {
            // The same ad type 8 is stored on UIbtnManager and passed to the request.
            UIbtnManager.instance.curType = 8;
            SeverAPI.Instance.RequestExpressRewardAd(8, string.Empty, CreatADCallBack);
        }
        else
        {
            int remain = UIbtnManager.instance.IncentiveVideosInterval - (TimeManager.GetNowTimeInt() - UIbtnManager.instance.curRequestExpressRewardAdTimes);
            if (remain <= 1)
            {
                remain = 1;
            }
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, string.Format("视频冷却中, 剩余时间{0}秒", remain));
            putDowning = false;
        }
    }
    /// <summary>
    /// When openAD is false the video is skipped and the ad code is verified at once. Otherwise the
    /// ad is played with the server-supplied reward fields, and verification happens in
    /// CloseADCallBack.
    /// </summary>
    private void CreatADCallBack(RequestCallBackData data)
    {
        if (data.result)
        {
            ExpressRewardAdData adData = GameManager.GetInstance().curExpressRewardAdData;
            if (!UIbtnManager.instance.openAD)
            {
                SeverAPI.Instance.RequestCheckAD(GameManager.GetInstance().curExpressRewardAdData.code, CheckADCallBack);
            }
            else
            {
                BDADS.Instance.LoadExpressRewardAd(adData.reward_name, adData.reward_amount, adData.user_id, adData.extra, LoadEXErroCallBack, CloseADCallBack);
            }
        }
        else
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, data.msg);
            putDowning = false;
        }
    }
    /// <summary>
    /// A failed video load ends the chain and releases the sign-in lock.
    /// </summary>
    private void LoadEXErroCallBack(string msg)
    {
        GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "视频拉取失败，" + msg);
        putDowning = false;
    }
    /// <summary>
    /// Unsubscribes itself from closeADEvent, then verifies the current ad code with the server.
    /// </summary>
    private void CloseADCallBack()
    {
        BDADS.Instance.closeADEvent -= CloseADCallBack;
        SeverAPI.Instance.RequestCheckAD(GameManager.GetInstance().curExpressRewardAdData.code, CheckADCallBack);
    }
    /// <summary>
    /// A verified ad code is passed on to the sign-in request; a failed check ends the chain with a
    /// video-not-finished message.
    /// </summary>
    private void CheckADCallBack(RequestCallBackData data)
    {
        if (data.result)
        {
            SeverAPI.Instance.RequestSingIn(SignCallBack, GameManager.GetInstance().curExpressRewardAdData.code);
        }
        else
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "签到失败，视频未播放完！");
            putDowning = false;
        }
    }
    /// <summary>
    /// Success redraws the sign panel from GameManager's sign-in data. Failure re-requests user
    /// info so that UpdateUserFastInfo can recompute the fast options.
    /// </summary>
    private void SignCallBack(RequestCallBackData data)
    {
        if (data.result)
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "签到成功！");
            UpdateSignUI();
        }
        else
        {
            SeverAPI.Instance.RequestUserInfo(UpdateUserFastInfo);
            putDowning = false;
        }
    }

    /// <summary>
    /// Acts only when a fast button is selected. In both branches it shows exactly one of the sign
    /// button and the signed marker.
    /// </summary>
    private void UpdateSignUI()
    {
        curDaySign = GameManager.GetInstance().curSignInData.hasSignIn;

        if(curSelectBtn == fast03Btn)
        {
            fastDesBgTra.gameObject.SetActive(true);
            // The 0.3 and 1 here are display text only; the amounts actually requested are 30 and
            // 100 in CheckUserInfoCallBack.
            fastDesBgTra.Find("tab").GetComponent<Text>().text = string.Format("<color=#008aff>{0}元快速提现</color> <color=#666666>(签到<color=#008aff>1</color>天，可获得提现机会)</color>", 0.3);
            fastDesBgTra.Find("first").GetComponent<Text>().text = curDaySign? "<color=#666666>今日已签到</color>" : "<color=#666666>今日未签到</color>";
            signInBtn.gameObject.SetActive(!curDaySign);
            signedInBtn.gameObject.SetActive(curDaySign);
        }
        if(curSelectBtn == fast10Btn)
        {
            fastDesBgTra.gameObject.SetActive(true);
            fastDesBgTra.Find("tab").GetComponent<Text>().text = string.Format("<color=#008aff>{0}元快速提现</color> <color=#666666>(连续签到<color=#008aff>5</color>天，可获得提现机会)</color>", 1);
            // Shows the streak from curSignInData.days; OnClickWithDraw rejects the 1 option while
            // it is below 5.
            fastDesBgTra.Find("first").GetComponent<Text>().text = curDaySign ? string.Format("<color=#666666>已经连续签到<color=#008aff>{0}</color>天,今日已签到</color>", GameManager.GetInstance().curSignInData.days) : string.Format("<color=#666666>已经连续签到<color=#008aff>{0}</color>天,今日未签到</color>", GameManager.GetInstance().curSignInData.days);
            signInBtn.gameObject.SetActive(!curDaySign);
            signedInBtn.gameObject.SetActive(curDaySign);
        }
    }

    private void UpdateRecordData()
    {
        SeverAPI.Instance.RequestWithDrawRecord(MyRecordCallBack);
    }

    /// <summary>
    /// A failed reply leaves curRecordData unchanged, so it stays null if no request has ever
    /// succeeded.
    /// </summary>
    private void MyRecordCallBack(RequestCallBackData data)
    {
        if (data.result)
        {
            curRecordData = (List<WithDrawRecordData>)data.param;
        }
    }

    /// <summary>
    /// Example: with fast_pay_03 = 0, withdrawalSwitch3 = 1 and fast_pay_10 = 1, fast03 is true and
    /// fast10 false, so only the 0.3 button is shown and sign-in info is requested. When both are
    /// false, the fast section is hidden, the lower blocks are moved up by 350, 300 and 250 local
    /// units, and the 20 option is preselected.
    /// </summary>
    private void UpdateFastUI()
    {
        fast03 = (GameManager.GetInstance().curPersonCenterUserInfo.fast_pay_03 == 0) 
            && (GameManager.GetInstance().curPersonCenterUserInfo.withdrawalSwitch3 == 1);
        fast10 = (GameManager.GetInstance().curPersonCenterUserInfo.fast_pay_10 == 0)
            && (GameManager.GetInstance().curPersonCenterUserInfo.withdrawalSwitch10 == 1);
        isNewUser = fast03 || fast10;
        if (isNewUser)
        {
            fast03Btn.gameObject.SetActive(fast03);
            fast10Btn.gameObject.SetActive(fast10);
            SeverAPI.Instance.RequestMySignInInfo(MySignInfoCallBack);
        }
        else
        {
            fastTra.gameObject.SetActive(false);
            middleTra.localPosition = new Vector3(middleTra.localPosition.x, middleTra.localPosition.y + 350f, middleTra.localPosition.z);
            announcementsTra.localPosition = new Vector3(announcementsTra.localPosition.x, announcementsTra.localPosition.y + 300f, announcementsTra.localPosition.z);
            withDrawBtn.transform.localPosition = new Vector3(withDrawBtn.transform.localPosition.x, withDrawBtn.transform.localPosition.y + 250f, 0);
            ChangeSelectBtn(mop20Btn);
        }
    }

    private void OnClickFast03Btn()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");

        // Re-clicking the selected button returns early, so icons are not reloaded and the sign
        // panel is not redrawn.
        if (curSelectBtn == fast03Btn) { return; }
        ChangeSelectBtn(fast03Btn);
    }

    private void OnClickFast10Btn()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");

        // The 1 option stays locked while the 0.3 one is still open.
        if (fast03)
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "请先完成0.3元的快速提现！");
            return;
        }
        if (curSelectBtn == fast10Btn) { return; }
        ChangeSelectBtn(fast10Btn);
    }

    private void OnClickMop20Btn()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");

        if (curSelectBtn == mop20Btn) { return; }
        ChangeSelectBtn(mop20Btn);
    }

    private void OnClickMop50Btn()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");

        if (curSelectBtn == mop50Btn) { return; }
        ChangeSelectBtn(mop50Btn);
    }

    private void OnClickPt100Btn()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");

        if (curSelectBtn == pt100Btn) { return; }
        ChangeSelectBtn(pt100Btn);
    }

    private void OnClickPt500Btn()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");

        if (curSelectBtn == pt500Btn) { return; }
        ChangeSelectBtn(pt500Btn);
    }

    private void OnClickThousandBtn()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");

        if (curSelectBtn == thousandBtn) { return; }
        ChangeSelectBtn(thousandBtn);
    }

    /// <summary>
    /// Public lock for the withdraw flow. It is set on entry once an amount is selected, cleared on each rejection, and
    /// cleared at the end of WithDarwCallBack.
    /// </summary>
    public bool pressDownOnClickWithDraw;
    private void OnClickWithDraw()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");
        if (pressDownOnClickWithDraw || curSelectBtn == null) { return; }
        pressDownOnClickWithDraw = true;
        // Fast options do not withdraw here. They refetch user info, and CheckUserInfoCallBack
        // decides using the server's current sold-out state.
        if(curSelectBtn == fast03Btn)
        {
            if (!curDaySign)
            {
                GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "请先完成当日签到!");
                pressDownOnClickWithDraw = false;
                return;
            }
            SeverAPI.Instance.RequestUserInfo(CheckUserInfoCallBack);  
        }
        if(curSelectBtn == fast10Btn)
        {
            if (!curDaySign)
            {
                GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "请先完成当日签到!");
                pressDownOnClickWithDraw = false;
                return;
            }
            if(GameManager.GetInstance().curSignInData.days < 5)
            {
                GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "未完成连续5天签到!");
                pressDownOnClickWithDraw = false;
                return;
            }
            SeverAPI.Instance.RequestUserInfo(CheckUserInfoCallBack);
        }
        // Example: an amount of 1500 is below 2000, so an insufficient-balance dialog appears. At
        // 2500, a verified user sends RequestWithDraw(2000, "Payment"), while an unverified user
        // gets the certification window with 2000 as its argument.
        if(curSelectBtn == mop20Btn)
        {
            if (GameManager.GetInstance().curPersonCenterUserInfo.amount >= 2000)
            {
                if (GameManager.GetInstance().curPersonCenterUserInfo.user_verified == 0)
                {
                    GTUIManager.Instance.OpenWindow(typeof(CertificationWin), "Prefabs/UI/Certification", false, null, 2000);
                }
                else
                {
                    SeverAPI.Instance.RequestWithDraw(2000, "Payment", WithDarwCallBack, string.Empty, "APP");
                }
            }
            else
            {
                GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "提现失败：余额不足！");
                pressDownOnClickWithDraw = false;
            }
        }
        // The same pattern repeats for 5000, 10000, 50000 and 100000, shown as 50, 100, 500 and
        // 1000.
        if (curSelectBtn == mop50Btn)
        {
            if (GameManager.GetInstance().curPersonCenterUserInfo.amount >= 5000)
            {
                if (GameManager.GetInstance().curPersonCenterUserInfo.user_verified == 0)
                {
                    GTUIManager.Instance.OpenWindow(typeof(CertificationWin), "Prefabs/UI/Certification", false, null, 5000);
                }
                else
                {
                    SeverAPI.Instance.RequestWithDraw(5000, "Payment", WithDarwCallBack, string.Empty, "APP");
                }
            }
            else
            {
                GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "提现失败：余额不足！");
                pressDownOnClickWithDraw = false;
            }
        }
        if(curSelectBtn == pt100Btn)
        {
            if (GameManager.GetInstance().curPersonCenterUserInfo.amount >= 10000)
            {
                if (GameManager.GetInstance().curPersonCenterUserInfo.user_verified == 0)
                {
                    GTUIManager.Instance.OpenWindow(typeof(CertificationWin), "Prefabs/UI/Certification", false, null, 10000);
                }
                else
                {
                    SeverAPI.Instance.RequestWithDraw(10000, "Payment", WithDarwCallBack, string.Empty, "APP");
                }
            }
            else
            {
                GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "提现失败：余额不足！");
                pressDownOnClickWithDraw = false;
            }
        }
        if(curSelectBtn == pt500Btn)
        {
            if (GameManager.GetInstance().curPersonCenterUserInfo.amount >= 50000)
            {
                if (GameManager.GetInstance().curPersonCenterUserInfo.user_verified == 0)
                {
                    GTUIManager.Instance.OpenWindow(typeof(CertificationWin), "Prefabs/UI/Certification", false, null, 50000);
                }
                else
                {
                    SeverAPI.Instance.RequestWithDraw(50000, "Payment", WithDarwCallBack, string.Empty, "APP");
                }
            }
            else
            {
                GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "提现失败：余额不足！");
                pressDownOnClickWithDraw = false;
            }
        }
        if(curSelectBtn == thousandBtn)
        {
            if (GameManager.GetInstance().curPersonCenterUserInfo.amount >= 100000)
            {
                if (GameManager.GetInstance().curPersonCenterUserInfo.user_verified == 0)
                {
                    GTUIManager.Instance.OpenWindow(typeof(CertificationWin), "Prefabs/UI/Certification", false, null, 100000);
                }
                else
                {
                    SeverAPI.Instance.RequestWithDraw(100000, "Payment", WithDarwCallBack, string.Empty, "APP");
                }
            }
            else
            {
                GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "提现失败：余额不足！");
                pressDownOnClickWithDraw = false;
            }
        }
    }

    /// <summary>
    /// Recomputes both fast flags from curPersonCenterUserInfo as it stands when the reply arrives.
    /// The 0.3 path needs 30 and verification. The 1 path needs 100 and requires the 0.3 option to
    /// be gone. A sold-out result re-runs UpdateFastUI so the buttons match the server.
    /// </summary>
    private void CheckUserInfoCallBack(RequestCallBackData data)
    {
        if (data.result)
        {
            fast03 = (GameManager.GetInstance().curPersonCenterUserInfo.fast_pay_03 == 0) 
                && (GameManager.GetInstance().curPersonCenterUserInfo.withdrawalSwitch3 == 1);
            fast10 = (GameManager.GetInstance().curPersonCenterUserInfo.fast_pay_10 == 0)
                && (GameManager.GetInstance().curPersonCenterUserInfo.withdrawalSwitch10 == 1);
            if (curSelectBtn == fast03Btn)
            {
                if (fast03)
                {
                    UpdateBalanceMoneyShow();
                    if (GameManager.GetInstance().curPersonCenterUserInfo.amount >= 30)
                    {
                        if (GameManager.GetInstance().curPersonCenterUserInfo.user_verified == 0)
                        {
                            GTUIManager.Instance.OpenWindow(typeof(CertificationWin), "Prefabs/UI/Certification", false, null, 30);
                        }
                        else
                        {
                            SeverAPI.Instance.RequestWithDraw(30, "FastPayment", WithDarwCallBack, string.Empty, "APP");
                        }
                    }
                    else
                    {
                        GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "提现失败：余额不足！");
                        pressDownOnClickWithDraw = false;
                    }
                }
                else
                {
                    GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "提现失败：0.3元快速提现售罄！");
                    UpdateFastUI();
                    pressDownOnClickWithDraw = false;
                }
            }

            if (curSelectBtn == fast10Btn)
            {
                // The 1 option is allowed only once the 0.3 option is no longer open.
                if (fast10 && !fast03)
                {
                    UpdateBalanceMoneyShow();
                    if (GameManager.GetInstance().curPersonCenterUserInfo.amount >= 100)
                    {
                        SeverAPI.Instance.RequestWithDraw(100, "FastPayment", WithDarwCallBack, string.Empty, "APP");
                    }
                    else
                    {
                        GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "提现失败：余额不足！");
                        pressDownOnClickWithDraw = false;
                    }
                }
                else
                {
                    GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "提现失败：1元快速提现售罄！");
                    UpdateFastUI();
                    pressDownOnClickWithDraw = false;
                }
            }
        }
        else
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "个人中心用户信息验证失败:" + data.msg);
            pressDownOnClickWithDraw = false;
        }
    }

    /// <summary>
    /// Only a successful reply redraws the fast section; a failure leaves the UI as it was.
    /// </summary>
    private void UpdateUserFastInfo(RequestCallBackData data)
    {
        if (data.result)
        {
            UpdateFastUI();
        }
    }

    /// <summary>
    /// Success refreshes the balance and the record list. Failure shows the server code and
    /// message. The withdraw lock is cleared on both paths.
    /// </summary>
    private void WithDarwCallBack(RequestCallBackData data)
    {
        if (data.result)
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "申请成功，请注意查看微信到账情况！");
            UpdateBalanceMoneyShow();
            UpdateRecordData();
        }
        else
        {
            string msg = string.Empty;
            if (data.code == "7015")//订单正在处理中
            {
                msg = "当前有订单在处理，请等待...:";
            }
            else if (data.code == "7020" || data.code == "7021")//快速提现售罄
            {
                // Sold-out codes also refetch user info, so the sold-out fast option is hidden
                // through UpdateUserFastInfo.
                SeverAPI.Instance.RequestUserInfo(UpdateUserFastInfo);
                msg = data.code + data.msg;
            }
            else
            {
                msg = data.code + data.msg;
            }
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, msg);
        }
        pressDownOnClickWithDraw = false;
    }

    /// <summary>
    /// Time of the last accepted record click; it starts at 0, so the first click always passes.
    /// </summary>
    private int lastClickRecord;
    private void OnClickRecordBtn()
    {
        // Example: after a click at 100, a click at 101 gives a difference of 1 and is ignored,
        // while a click at 102 is accepted.
        if (TimeManager.GetNowTimeInt() - lastClickRecord < 2)
            return;
        lastClickRecord = TimeManager.GetNowTimeInt();

        if (curRecordData == null)
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "暂无提现记录！");
            return;
        }
        GTUIManager.Instance.OpenWindow(typeof(WithDrawRecordWin), "Prefabs/UI/WithDrawRecordsWin", false, null, curRecordData);
    }

    /// <summary>
    /// Splits the balance into a whole part and a decimal part. Example: for 1234 the main text is
    /// "12." and f is 12.34, so the value text is "34". For 1200, f prints as "12" with no dot, so
    /// "00" is shown.
    /// </summary>
    public void UpdateBalanceMoneyShow()
    {
        balanceMoney.text = GameManager.GetInstance().curPersonCenterUserInfo.amount / 100 + ".";
        float f = GameManager.GetInstance().curPersonCenterUserInfo.amount / 100.0f;
        balanceMoney.transform.Find("value").GetComponent<Text>().text = f.ToString().Contains(".") ? f.ToString().Substring(f.ToString().IndexOf('.') + 1) : "00";
        
    }
}
