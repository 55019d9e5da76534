/*
 * Drives the profile center. Start mutes the single-track audio, sends three server requests,
 * wires every button and the sound toggle, and opens the banner after a short delay. The user-info
 * callback fills the header, wallet, invite code, verification state and dividend bar from
 * GameManager.curPersonCenterUserInfo; the same callback runs again after the withdrawal window
 * closes or a dividend claim returns. Each menu entry closes the banner, opens a child window and
 * registers a close listener that removes itself and reopens the banner. Closing the window or
 * logging out calls OpenSingleAudio to undo the muting done in Start.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Gt;

public class personCenterWin : GTWindow 
{

    private Image head;

    private Text nickName;


    private Text IDText;

    private Image progress;
    private Text progressText;

    private Button weixinBtn;

    private Transform mesg;
    private Transform wallet;
    private Transform code;
    private Transform help;
    private Transform sound;

    private Transform about;

    private Button exitBtn;
    /// <summary>
    /// Set only from user_verified in InitHead. It stays false until user info has loaded, so
    /// before that the help entry takes the unverified path.
    /// </summary>
    private bool hasVerified;
    private Button getDiVidendBtn;
    private Button closeBtn;
    /// <summary>
    /// Clock value of the last accepted share click, starting at 0. Clicks less than 2 after it are
    /// dropped.
    /// </summary>
    private int clickShareBtnTimes;
    
    
    public personCenterWin()
    {
    }
    
    void Start()
    {
        AudioManager.GetInstance().ShieldSingleAudio();
        InitData();
        InitUI();
        LoadCompelet();
        StartCoroutine(StartOpenBanner());
    }

    private IEnumerator StartOpenBanner()
    {
        // The banner opens 0.1 seconds after the call. Every child window's close listener reuses
        // this same delayed opening.
        yield return new WaitForSeconds(0.1f);
        UIbtnManager.instance.OpenBanner();
    }
    
    public void InitData()
    {
        // UserInfoCallBack leads to InitHead, which writes to the text, image and transform fields
        // that InitUI assigns.
        SeverAPI.Instance.RequestUserInfo(UserInfoCallBack);
        SeverAPI.Instance.RequestPersonCenterMsg(UserMsgCallBack);
        SeverAPI.Instance.RequestPersonCenterCode(UsersCodeCallBack);
    }

    private void InitUI()
    {
        // Stretches the background to the screen size held by UItoolTip.
        transform.Find("BG").GetComponent<RectTransform>().sizeDelta = new Vector2(UItoolTip.Instance.curSceenWidth, UItoolTip.Instance.curScreenHeight);
        head = transform.Find("BG/TopBG/Head").GetComponent<Image>();

        nickName = transform.Find("BG/TopBG/Name").GetComponent<Text>();
        IDText = transform.Find("BG/TopBG/ID").GetComponent<Text>();
        
        progress = transform.Find("BG/TopBG/HardBG/progress/bg/bg").GetComponent<Image>();
        progressText = transform.Find("BG/TopBG/HardBG/progress/bg/per").GetComponent<Text>();

        weixinBtn = transform.Find("BG/TopBG/HardBG/weixinBtn").GetComponent<Button>();
        weixinBtn.onClick.AddListener(OnClickShareBtn);
        
        mesg = transform.Find("BG/MenuBG/mesg");
        mesg.GetComponent<Button>().onClick.AddListener(OnClickMsg);
        
        wallet = transform.Find("BG/MenuBG/wallet");
        wallet.GetComponent<Button>().onClick.AddListener(OnClickWallet);
        
        code = transform.Find("BG/MenuBG/code");
        code.GetComponent<Button>().onClick.AddListener(OnClickCode);

        help = transform.Find("BG/MenuBG/help");
        help.GetComponent<Button>().onClick.AddListener(OnClickHelp);


        sound = transform.Find("BG/MenuBG/sound/Toggle");
        // isOn is set before the listener is added, so loading the saved value neither plays the
        // click sound nor rewrites the file.
        sound.GetComponent<Toggle>().isOn = UIbtnManager.instance.localData.audioOnOff;
        sound.GetComponent<Toggle>().onValueChanged.AddListener(
            (isOn) =>
            {
                AudioManager.GetInstance().ChangeMainAudio(isOn);
                AudioManager.GetInstance().PlaySound("ClickBtn");
                UIbtnManager.instance.localData.audioOnOff = isOn;
                // Each change saves the whole localData object to localData.txt, so the stored
                // setting always matches the toggle.
                UserDataPrefs.SaveSingData(UIbtnManager.instance.localData, "localData.txt");
            });

        about = transform.Find("BG/MenuBG/about");
        about.GetComponent<Button>().onClick.AddListener(OnClickAbout);

        exitBtn = transform.Find("BG/ExitButton").GetComponent<Button>();
        exitBtn.onClick.AddListener(OnClickExit);

        getDiVidendBtn = transform.Find("BG/TopBG/HardBG/progress/getDiVidendBtn").GetComponent<Button>();
        getDiVidendBtn.onClick.AddListener(OnClickGetDividend);

        closeBtn = transform.Find("BG/TopBG/close/btn").GetComponent<Button>();
        closeBtn.onClick.AddListener(() =>
        {
            AudioManager.GetInstance().PlaySound("ClickBtn");
            // Closing undoes Start: the banner is closed, and OpenSingleAudio pairs with the
            // ShieldSingleAudio call in Start.
            UIbtnManager.instance.CloseBanner();
            UIbtnManager.instance.UpdataPcBtnShow();
            AudioManager.GetInstance().OpenSingleAudio();
            Close();
        });
    }

  
    private void OnClickShareBtn()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");
        // A click less than 2 clock units after the last accepted one is ignored. For example, if
        // a click is accepted at 100, a click at 101 is dropped and a click at 102 goes through.
        // The time is stored before the null check, so a click made while user info is missing
        // still starts the wait.
        if (TimeManager.GetNowTimeInt() - clickShareBtnTimes < 2)
            return;
        clickShareBtnTimes = TimeManager.GetNowTimeInt();
        if (GameManager.GetInstance().curPersonCenterUserInfo == null)
        {
            return;
        }
        // The invite link is share_url with the player's share_app_id appended as invitorid.
        // Nothing is shared when share_url is empty.
        if (!string.IsNullOrEmpty(GameManager.GetInstance().curVersionData.share_url))
        {
            string url = GameManager.GetInstance().curVersionData.share_url + "?invitorid=" + GameManager.GetInstance().curPersonCenterUserInfo.share_app_id;
            TelnoTec.Social.DirectShare(TelnoTec.Platform.WEIXIN, "闪金大亨邀你来拿红包哦!!", string.Empty, "闪金大亨",url, WXShareCallback);
        }
    }
    
    void WXShareCallback(string code, string msg)
    {
        Debug.Log("WXShareCallback.");
        // A non-empty code means failure and is appended to the failure text. A null or empty code
        // means success.
        if (code != null && code.Length > 0)
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "分享失败!" + code, null);
        else
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "分享成功!", null);
    }

    private void InitHead()
    {
        if (GameManager.GetInstance().curPersonCenterUserInfo == null)
        {
            return;
        }
        code.Find("value").GetComponent<Text>().text = GameManager.GetInstance().curPersonCenterUserInfo.share_app_id;
        // Any non-zero user_verified value counts as verified.
        hasVerified = GameManager.GetInstance().curPersonCenterUserInfo.user_verified == 0 ? false : true;
        help.Find("des").GetComponent<Text>().text = hasVerified ? "已实名" : "未实名";
        nickName.text = GameManager.GetInstance().curPersonCenterUserInfo.game_nickname;
        IDText.text = "ID: " + GameManager.GetInstance().curPersonCenterUserInfo.id;
        // amount is divided by 100, so 1234 shows in the wallet as ￥12.34.
        float moneyF = GameManager.GetInstance().curPersonCenterUserInfo.amount / 100f;
        UpdateWallet(moneyF.ToString());
        UpdateDvdShow();
        
        StartCoroutine(GetImage(GameManager.GetInstance().curPersonCenterUserInfo.user_headimgurl));

    }

    private void UpdateDvdShow()
    {
        // RPPersonalRate is read per thousand. 450 gives 0.45, a fill of 0.45 and "45%". 1000 or
        // more caps the bar at 1, shows "100%" and reveals the claim button.
        float curData = GameManager.GetInstance().curPersonCenterUserInfo.RPPersonalRate/1000f;
        getDiVidendBtn.gameObject.SetActive(curData >= 1);
        progress.fillAmount = curData>=1?1:curData;
        progressText.text = curData >= 1 ? "100%": (curData*100).ToString() + "%";
    }
    /// <summary>
    /// An empty URL or a download error leaves the current head sprite unchanged. On success, the
    /// sprite covers the whole texture with a bottom-left pivot.
    /// </summary>
    IEnumerator GetImage(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            yield break;
        }
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            Texture2D texture = www.texture;
            Sprite sp = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
            head.sprite = sp;
        }
        www.Dispose();
    }
    private void UpdateWallet(string money)
    {
        wallet.Find("value").GetComponent<Text>().text = "￥" + money;
    }


    void RedPackDataBack(RequestCallBackData callBackData)
    {
        if (callBackData.result)
        {

        }
    }
    
    void UserInfoCallBack(RequestCallBackData callBackData)
    {
        // On success, the whole header is redrawn from GameManager.curPersonCenterUserInfo, which
        // is why later refreshes only need to request user info again. On failure, the server
        // message appears in an auto-closing dialog.
        if (callBackData.result)
        {
           InitHead();
        }
        else
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, callBackData.msg,null);
        }
    }
    
    void UserMsgCallBack(RequestCallBackData callBackData)
    {
        // On success this callback does nothing; only a failure message is shown.
        if (callBackData.result)
        {
        }
        else
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, callBackData.msg,null);
        }
    }
    void UsersCodeCallBack(RequestCallBackData callBackData)
    {
        if (callBackData.result)
        {
        }
        else
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, callBackData.msg,null);
        }
    }

    private void OnClickMsg()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");
        // A null or empty message list only shows a dialog. Otherwise the list itself is passed to
        // PersonMsgWin as its OnInit parameter.
        if (GameManager.GetInstance().curPersonCenterMsgs == null || GameManager.GetInstance().curPersonCenterMsgs.Count <= 0)
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "暂无任何消息！",null);
            return;
        }
        
          UIbtnManager.instance.CloseBanner();

        GTUIManager.Instance.OpenWindow(typeof(PersonMsgWin), "Prefabs/UI/PersonCenterMsg", false, null, GameManager.GetInstance().curPersonCenterMsgs);
        GTUIManager.Instance.RegisterWindowCloseListener(typeof(PersonMsgWin).Name, CloseMsgWin);
    }
    void CloseMsgWin(GTWindow win)
    {
        // Each close listener unregisters itself first, so the next opening of the same window
        // starts with only its own registration.
        GTUIManager.Instance.UnRegisterWindowCloseListener(typeof(PersonMsgWin).Name, CloseMsgWin);
        StartCoroutine(StartOpenBanner());
    }
    
    private void OnClickWallet()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");
        UIbtnManager.instance.CloseBanner();

        GTUIManager.Instance.OpenWindow(typeof(WithDrawRedPackWin), "Prefabs/UI/WithdrawRedPack", false);
        GTUIManager.Instance.RegisterWindowCloseListener(typeof(WithDrawRedPackWin).Name, UpdateMyInfoShow);
    }

    void UpdateMyInfoShow(GTWindow win)
    {
        // Shared by the wallet and help entries. After the withdrawal window closes, user info and
        // messages are fetched again, so the balance, verification state and message list reflect
        // any withdrawal.
        GTUIManager.Instance.UnRegisterWindowCloseListener(typeof(WithDrawRedPackWin).Name, UpdateMyInfoShow);
        StartCoroutine(StartOpenBanner());
        SeverAPI.Instance.RequestUserInfo(UserInfoCallBack);
        SeverAPI.Instance.RequestPersonCenterMsg(UserMsgCallBack);
    }
    private void OnClickCode()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");
        UIbtnManager.instance.CloseBanner();

        GTUIManager.Instance.OpenWindow(typeof(InvitationWin), "Prefabs/UI/Invitation", false);
        GTUIManager.Instance.RegisterWindowCloseListener(typeof(InvitationWin).Name, CloseCodeWin);
    }
    void CloseCodeWin(GTWindow win)
    {
        GTUIManager.Instance.UnRegisterWindowCloseListener(typeof(InvitationWin).Name, CloseCodeWin);
        StartCoroutine(StartOpenBanner());
    }

    private void OnClickHelp()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");
        if (this.hasVerified)
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "你已完成实名认证",null);
        }
        else
        {
            UIbtnManager.instance.CloseBanner();
            GTUIManager.Instance.OpenWindow(typeof(WithDrawRedPackWin), "Prefabs/UI/WithdrawRedPack", false);
            GTUIManager.Instance.RegisterWindowCloseListener(typeof(WithDrawRedPackWin).Name, UpdateMyInfoShow);
            // Unverified players are sent to the withdrawal window, together with a dialog saying
            // that the first withdrawal completes verification.
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "完成首次提现即可实名认证",null);
        }
    }
    

    private void OnClickAbout()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");
        UIbtnManager.instance.CloseBanner();

        GTUIManager.Instance.OpenWindow(typeof(AboutApkWin), "Prefabs/UI/AboutApkWin", false);
        GTUIManager.Instance.RegisterWindowCloseListener(typeof(AboutApkWin).Name, CloseAboutWin);
    }
    
    private void CloseAboutWin(GTWindow win)
    {
        GTUIManager.Instance.UnRegisterWindowCloseListener(typeof(AboutApkWin).Name, CloseAboutWin);
        StartCoroutine(StartOpenBanner());
    }

    private void OnClickExit()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");
        // Only the OK button logs out; Cancel leaves the window as it is.
        GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OKCancel, "是否退出？", (btn) =>
        {
            if (btn == GTUIManager.DialogButton.OK)
            {
                ClearLoginData();
                GameManager.GetInstance().curPersonCenterUserInfo = null;
                AudioManager.GetInstance().OpenSingleAudio();
                Close();

                // The login scene is entered after the blank login data has been saved and this
                // window has closed.
                GTSceneManager.Instance.EnterScene("loginScene");

            }
        });
    }

    private void ClearLoginData()
    {
        // The login record is replaced with a fresh LoginData. Tokens, openId, nickname and avatar
        // URL are blanked, defaultAgree stays true, and GameManager saves the result.
        GameManager.GetInstance().curLoginData = new LoginData();
        GameManager.GetInstance().curLoginData.token = string.Empty;
        GameManager.GetInstance().curLoginData.refesh_token = string.Empty;
        GameManager.GetInstance().curLoginData.openId = string.Empty;
        GameManager.GetInstance().curLoginData.nickName = string.Empty;
        GameManager.GetInstance().curLoginData.headUrl = string.Empty;
        GameManager.GetInstance().curLoginData.defaultAgree = true;
        GameManager.GetInstance().SaveLoginData();
    }

    private void OnClickGetDividend()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");
        // The button is hidden before the request, so it can't be pressed twice. GetDvdCallBack
        // requests user info again on both outcomes, and UpdateDvdShow shows the button again only
        // if the rate is still 1000 or more.
        getDiVidendBtn.gameObject.SetActive(false);
        SeverAPI.Instance.RequestGetDiVidend(GetDvdCallBack);
    }

    void GetDvdCallBack( RequestCallBackData data)
    {
        if (data.result)
        {
            
            // On success, the reward window opens with the parameter 2.
            GTUIManager.Instance.OpenWindow(typeof(GetRedMineWin), "Prefabs/UI/GetRedMine", false, null, 2);

        }
        else
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, data.msg, null);
        }
        SeverAPI.Instance.RequestUserInfo(UserInfoCallBack);
    }
}
