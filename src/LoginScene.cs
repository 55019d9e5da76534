/*
 * Drives the login screen. Start loads the saved login record, wires the buttons and, if the
 * agreement was accepted and a full saved session exists, starts login at once. A login click runs
 * a version check. It then either asks for native WeChat authorization and a server login, or
 * refreshes the saved tokens. Either success path sends three requests at once: game config, user
 * data and channel adverts. The callbacks share the requesting and startTime flags and restore the
 * button and loading indicator on failure. Update enters the game scene once all three data sets
 * are complete, and shows a timeout dialog after ten counted seconds while canLoad is still false.
 */
using DG.Tweening;
using KiiCorp.Cloud.Storage;
using TelnoTec;
using System.Collections.Generic;
using Tools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class LoginScene : MonoBehaviour {

    /// <summary>
    /// Original tint of the WeChat button, captured in InitUI so ShowBtn can restore it after
    /// greying the button while the agreement is not accepted.
    /// </summary>
    private Color curColor;
    private Button wechatBtn;
    private Button suggestBtn;
    private Button privacyBtn;

    /// <summary>
    /// Checked and unchecked agreement marks; ShowBtn keeps exactly one of these two active
    /// according to defaultAgree.
    /// </summary>
    private Transform agreeBtn;
    private Transform disAgreeBtn;
    /// <summary>
    /// Loading indicator shown in place of the WeChat button while a login is in flight.
    /// </summary>
    private Transform showTra;

    private bool defaultAgree = false;//是否已经同意

    /// <summary>
    /// Set when a login starts. It blocks repeated login clicks and the suggestion and privacy
    /// buttons until a failure path or the timeout dialog clears it.
    /// </summary>
    private bool requesting = false;
    /// <summary>
    /// True when nothing was read back or any of the five session fields is empty; it selects
    /// WeChat authorization over token refresh.
    /// </summary>
    private bool isFirstLogin;
    /// <summary>
    /// Enables the timeout counter in Update; set once the version check reports a current version
    /// and cleared by the failure callbacks.
    /// </summary>
    private bool startTime;
    /// <summary>
    /// Set when user data arrives complete; Update needs it together with the manager's completion
    /// flags before it changes scene.
    /// </summary>
    private bool canLoad;
    /// <summary>
    /// Whole seconds counted while startTime is set; reaching 10 raises the timeout dialog.
    /// </summary>
    private int cumulativeTime = 0;
    /// <summary>
    /// Fractional-second accumulator that feeds cumulativeTime.
    /// </summary>
    private float frameDuration;
    void Awake()
    {
    }

    private void InitData()
    {
        // Loads the saved record into the game manager and derives isFirstLogin and defaultAgree
        // from it. A null result forces both the agreement window and a fresh authorization. A
        // record with an empty token, refresh token, openId, nickname or avatar URL still counts
        // as a first login but keeps its stored agreement choice.
        requesting = false;
        GameManager.GetInstance().curLoginData = UserDataPrefs.ReadSingleData<LoginData>("loginData.txt");
        if (GameManager.GetInstance().curLoginData == null)
        {
            defaultAgree = false;
            isFirstLogin = true;
        }
        else
        {
            if (string.IsNullOrEmpty(GameManager.GetInstance().curLoginData.token) ||
               string.IsNullOrEmpty(GameManager.GetInstance().curLoginData.refesh_token) ||
               string.IsNullOrEmpty(GameManager.GetInstance().curLoginData.openId) ||
               string.IsNullOrEmpty(GameManager.GetInstance().curLoginData.nickName) ||
               string.IsNullOrEmpty(GameManager.GetInstance().curLoginData.headUrl))
            {
                isFirstLogin = true;
            }
            else
            {
                isFirstLogin = false;
            }
            defaultAgree = GameManager.GetInstance().curLoginData.defaultAgree;
        }
    }

    private void InitUI()
    {
        // Children are found by fixed paths under bg, so those names must exist in the prefab.
        // Afterward, an accepted agreement with a complete saved session logs in automatically,
        // and an unaccepted one opens the agreement window.
        showTra = transform.Find("bg/show");
        wechatBtn = transform.Find("bg/wxbtn").GetComponent<Button>();
        // Read before ShowBtn runs, since ShowBtn may tint the button grey and the original colour
        // would then be lost.
        curColor = wechatBtn.GetComponent<Image>().color;
        agreeBtn = transform.Find("bg/des/tab1");
        disAgreeBtn = transform.Find("bg/des/tab");
        wechatBtn.onClick.AddListener(OnClickWeChat);
        suggestBtn = transform.Find("bg/des/des/btn1").GetComponent<Button>();
        suggestBtn.onClick.AddListener(() =>
        {
            if(requesting)
            {
                return;
            }
            AudioManager.GetInstance().PlaySound("ClickBtn");
            GTUIManager.Instance.OpenWindow(typeof(PlayingWin), "Prefabs/UI/SuggestTxt");
           
        });
        privacyBtn = transform.Find("bg/des/des/btn2").GetComponent<Button>();
        privacyBtn.onClick.AddListener(() =>
        {
            if (requesting)
            {
                return;
            }
            AudioManager.GetInstance().PlaySound("ClickBtn");
            GTUIManager.Instance.OpenWindow(typeof(PlayingWin), "Prefabs/UI/PrivacyTxt");
        });
        ShowBtn();
        if (defaultAgree)
        {
            if (!isFirstLogin)
                OnClickWeChat();
        }
        else
        {
            GTUIManager.Instance.OpenWindow(typeof(AgreeWin), "Prefabs/UI/AgreementWin");
            // CloseAgreeCallBack removes this listener, so only the first close of the agreement
            // window is handled.
            GTUIManager.Instance.RegisterWindowCloseListener(typeof(AgreeWin).Name, CloseAgreeCallBack);
        }

    }

    //同意回调
    void CloseAgreeCallBack(GTWindow win)
    {
        // Any close of the agreement window counts as acceptance. The choice is saved into the
        // existing record. With no record, ClearLoginData writes an empty one with defaultAgree
        // true, so the next start skips the window but still counts as a first login.
        GTUIManager.Instance.UnRegisterWindowCloseListener(typeof(AgreeWin).Name, CloseAgreeCallBack);
        defaultAgree = true;
        ShowBtn();
        if (GameManager.GetInstance().curLoginData != null)
        {
            GameManager.GetInstance().curLoginData.defaultAgree = defaultAgree;
            GameManager.GetInstance().SaveLoginData();//游戏中记录登录信息调用该方法保存
        }
        else
        {
            ClearLoginData();
        }
    }
 

    private void ShowBtn()
    {
        // The WeChat button is only greyed, not disabled, so a click still reaches OnClickWeChat,
        // which then shows the agreement reminder.
        agreeBtn.gameObject.SetActive(defaultAgree);
        disAgreeBtn.gameObject.SetActive(!defaultAgree);
        wechatBtn.GetComponent<Image>().color = defaultAgree ? curColor : Color.gray;
    }

    private void OnClickAgreeBtn()
    {
        // Toggles the flag in memory only; nothing here saves it.
        defaultAgree = !defaultAgree;
        ShowBtn();
    }

    void Start()
    {
        Umeng.Analytics.Event("startGames");
        // Order matters: InitUI reads defaultAgree and isFirstLogin, which InitData sets, and may
        // start a login immediately.
        InitData();
        InitUI();
        TelnoTec.Social.OpenSplash();
    }

    /// <summary>
    /// 点击微信
    /// </summary>
    void OnClickWeChat()
    {
        Umeng.Analytics.Event("WechatLogin");
        AudioManager.GetInstance().PlaySound("ClickBtn");
        // The agreement check comes before the requesting guard, so a click without agreement
        // always gets the reminder dialog.
        if (!defaultAgree)
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "请同意闪金大亨《用户协议》《隐私协议》！", null);
            return;
        }
        if (requesting)
        {
            return;
        }
        // Marks the login as in flight and swaps the button for the loading indicator before the
        // asynchronous version check; the failure callbacks undo these changes.
        requesting = true;
        wechatBtn.gameObject.SetActive(false);
        showTra.gameObject.SetActive(true);
        SeverAPI.Instance.CheckVersion(CheckVersionCallBack);
    }

    private void AppLoginCallBack(RequestCallBackData data)
    {
        // Result of the server login that follows a fresh WeChat grant. On success the three data
        // requests go out together; their callbacks finish independently and Update waits for all
        // of them. On failure the UI is restored and clearing startTime resets the timeout
        // counter.
        if (data.result)
        {
            Umeng.Analytics.Event("WechatLoginSuccess");
            Dictionary<string, string> eventValue = new Dictionary<string, string>();
            AppsFlyer.trackRichEvent("WechatGrantSuccess", eventValue);
            Debug.LogError("AppLoginCallBack is  true!");
            SeverAPI.Instance.RequestGameConfigAPI(RequestGameConfigBack);
            SeverAPI.Instance.RequestUserData(RequestUserDataBack);
            SeverAPI.Instance.RequestChannelAdvert(ConfigParameters.instance.CurChannel, AdDataCallBack);
        }
        else
        {
            requesting = false;
            startTime = false;
            wechatBtn.gameObject.SetActive(true);
            showTra.gameObject.SetActive(false);
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "登录失败!", null);
        }
    }

    private void AuthLoginCallback(bool loginSucess)
    {
        // Same success and failure handling as AppLoginCallBack, driven by a bool instead of a
        // result object.
        if (loginSucess)
        {
            Debug.Log("AuthLoginCallback loginSucess true");
            SeverAPI.Instance.RequestGameConfigAPI(RequestGameConfigBack);
            SeverAPI.Instance.RequestUserData(RequestUserDataBack);
            SeverAPI.Instance.RequestChannelAdvert(ConfigParameters.instance.CurChannel, AdDataCallBack);
        }
        else
        {
            requesting = false;
            startTime = false;

            wechatBtn.gameObject.SetActive(true);
            showTra.gameObject.SetActive(false);
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "登录失败!", null);
        }
    }

    private void WXAuthCallback(string code, string appid)
    {
        Debug.Log("WXAuthCallback." + code);
        // Only a non-null, non-empty code and app id are forwarded to the server login; anything
        // else restores the UI without an error dialog.
        if (code != null && appid != null && code.Length > 0 && appid.Length > 0)
        {
            UmengGame.Event("WechatGrantSuccess");
            SeverAPI.Instance.WXLoginRequest(code, appid, AppLoginCallBack);
        }
        else
        {
            requesting = false;
            startTime = false;
            wechatBtn.gameObject.SetActive(true);
            showTra.gameObject.SetActive(false);
            Umeng.Analytics.Event("WechatGrantFail");
        }
    }

    

    /// <summary>
    /// 微信刷新token回调
    /// </summary>
    /// <param name="refesh">If set to <c>true</c> refesh.</param>
    private void WXCallBack(bool refesh)
    {
        Debug.LogError("refesh=" + refesh+"___-dev");
        // A successful refresh goes straight to the three data requests. A failed one falls back
        // to a full WeChat authorization, so an expired saved session can still log in through a
        // new grant.
        if (refesh)
        {
            Dictionary<string, string> eventValue = new Dictionary<string, string>();
            AppsFlyer.trackRichEvent("loginSuccess", eventValue);
            SeverAPI.Instance.RequestGameConfigAPI(RequestGameConfigBack);
            SeverAPI.Instance.RequestUserData(RequestUserDataBack);
            SeverAPI.Instance.RequestChannelAdvert(ConfigParameters.instance.CurChannel, AdDataCallBack);
        }
        else
        {
            TelnoTec.Social.Authorize(Platform.WEIXIN, WXAuthCallback);//调用原生微信授权
        }
    }

    private void CheckVersionCallBack(RequestCallBackData callBackData)
    {
        // Branches on version data written into the game manager by the check request. A current
        // version starts the timeout and logs in by authorization or token refresh. A forced
        // update opens the download URL, resets login data and quits. An optional update offers
        // the same, and on cancel runs the same login branch without starting the timeout.
        if (callBackData.result)
        {
            if (GameManager.GetInstance().curVersionData.isVersions)
            {
                startTime = true;
                if (isFirstLogin)
                {
                    TelnoTec.Social.Authorize(Platform.WEIXIN, WXAuthCallback);//调用原生微信授权
                }
                else
                {
                    // The refresh request uses the tokens copied into the API here from the saved
                    // record.
                    SeverAPI.Instance.token = GameManager.GetInstance().curLoginData.token;
                    SeverAPI.Instance.refesh_token = GameManager.GetInstance().curLoginData.refesh_token;
                    Debug.LogError("请求刷新！！————dev");
                    SeverAPI.Instance.RequestRefeshToken(WXCallBack);
                }
            }
            else
            {
                if (GameManager.GetInstance().curVersionData.isForcedUpdating)
                {
                    GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "请先下载更新至最新版本！", (btn) =>
                    {
                        if (btn == GTUIManager.DialogButton.OK)
                        {
                            Application.OpenURL(GameManager.GetInstance().curVersionData.resource);
                            // Resets the session while keeping agreement true, so the next start
                            // shows no agreement window and waits for a click that does a fresh
                            // authorization.
                            ClearLoginData();
                            Application.Quit();
                        }
                    });
                }
                else
                {
                    GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OKCancel, "发现新版本，是否下载更新？", (btn) =>
                    {
                        switch (btn)
                        {
                            case GTUIManager.DialogButton.OK://升级
                                            Application.OpenURL(GameManager.GetInstance().curVersionData.resource);
                                ClearLoginData();
                                Application.Quit();
                                break;
                            case GTUIManager.DialogButton.Cancel://跳过
                                                   if (isFirstLogin)
                                {
                                    TelnoTec.Social.Authorize(Platform.WEIXIN, WXAuthCallback);//调用原生微信授权
                                }
                                else
                                {
                                    SeverAPI.Instance.token = GameManager.GetInstance().curLoginData.token;
                                    SeverAPI.Instance.refesh_token = GameManager.GetInstance().curLoginData.refesh_token;
                                    SeverAPI.Instance.RequestRefeshToken(WXCallBack);

                                }
                                break;
                        }
                    });
                }
            }
        }
        else
        {
            // A failed check shows the server message and retries each time OK is pressed;
            // requesting stays true meanwhile, so login clicks are ignored.
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, callBackData.msg,(btn)=>{
                if(btn == GTUIManager.DialogButton.OK){
                    SeverAPI.Instance.CheckVersion(CheckVersionCallBack);
                }
            });
        }

    }

    private void RequestGameConfigBack(RequestCallBackData data)
    {
        Debug.LogError("RequestGameConfigBack ___data.result=" + data.result);
        // Handles failure only: either the request failed and the server message is shown, or it
        // succeeded but the manager did not mark the config complete. Success needs nothing here
        // because Update polls dataComple.
        if(!data.result)
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, data.msg, null);
            wechatBtn.gameObject.SetActive(true);
            showTra.gameObject.SetActive(false);
            requesting = false;
            startTime = false;
        }
        else
        {
            if (!GameManager.GetInstance().dataComple)
            {
                GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "游戏配置参数表导入失败！", null);
                wechatBtn.gameObject.SetActive(true);
                showTra.gameObject.SetActive(false);
                requesting = false;
                startTime = false;
            }
        }
    }

    private void AdDataCallBack(bool _sucess)
    {
        // Failure only; success is picked up in Update through adDataComple.
        if (!_sucess)
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "广告参数请求失败！", null);
            wechatBtn.gameObject.SetActive(true);
            showTra.gameObject.SetActive(false);
            requesting = false;
            startTime = false;
        }
    }

    private void CloseGame()
    {
        // Freezes game time by setting the time scale to zero; the application keeps running.
        Time.timeScale = 0;
    }

    private void RequestUserDataBack(RequestCallBackData data)
    {
        Debug.LogError("RequestUserDataBack ___data.result=" + data.result);
        // Like RequestGameConfigBack, but a complete result also sets canLoad, which lets Update
        // change scene and keeps the timeout from firing.
        if (!data.result)
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, data.msg, null);
            wechatBtn.gameObject.SetActive(true);
            showTra.gameObject.SetActive(false);
            requesting = false;
            startTime = false;
        }
        else
        {
            if (!GameManager.GetInstance().userDataComple)
            {
                GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "游戏配置参数表导入失败！", null);
                wechatBtn.gameObject.SetActive(true);
                showTra.gameObject.SetActive(false);
                requesting = false;
                startTime = false;
            }
            else
            {
                canLoad = true;

            }
        }
    }

    void Update() 
    {
        // All three manager flags plus canLoad must be set, so the scene changes only after
        // config, user data and adverts have all completed.
        if (GameManager.GetInstance().dataComple && GameManager.GetInstance().userDataComple && canLoad
            &&GameManager.GetInstance().adDataComple)
        {
            // Cleared first so the scene change is requested only once, even if Update runs again
            // before the scene unloads.
            canLoad = false;
            UmengGame.Event("loginSuccess");
            GTSceneManager.Instance.EnterScene("game");
        }
        if (startTime)
        {
            // At 60 fps each frame adds about 0.0167. On the frame the sum reaches 1.0, one second
            // is subtracted and cumulativeTime rises by one, keeping the leftover fraction.
            frameDuration += Time.deltaTime;
            //时间大于等于1秒
            if (frameDuration >= 1.0f)
            {
                frameDuration -= 1.0f;
                cumulativeTime++;
            }

        }
        else 
        {
            // Clearing startTime anywhere resets the counter, so each attempt gets a fresh ten
            // seconds.
            frameDuration = 0.0f;
            cumulativeTime = 0;
        }
        // The dialog fires once per timeout, because startTime and the count are reset at once.
        // The login UI is restored only when OK is pressed. A complete user-data reply sets
        // canLoad and suppresses the dialog.
        if (cumulativeTime >= 10&&!canLoad) 
        {
            startTime = false;
            cumulativeTime = 0;
            Umeng.Analytics.Event("loginTimeout");
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "服务器繁忙，请重新登录",(btn)=> {
                if (btn == GTUIManager.DialogButton.OK)
                {
                    wechatBtn.gameObject.SetActive(true);
                    showTra.gameObject.SetActive(false);
                    requesting = false;
                };
            });
        }
    }

    /// <summary>
    /// 清空登陆数据
    /// </summary>
    void ClearLoginData()
    {
        // Replaces the record with one whose session strings are empty, so InitData treats the
        // next start as a first login, while defaultAgree true keeps the agreement window closed.
        // SaveLoginData writes it immediately.
        GameManager.GetInstance().curLoginData = new LoginData();
        GameManager.GetInstance().curLoginData.token =string.Empty;
        GameManager.GetInstance().curLoginData.refesh_token = string.Empty;
        GameManager.GetInstance().curLoginData.openId = string.Empty;
        GameManager.GetInstance().curLoginData.nickName = string.Empty;
        GameManager.GetInstance().curLoginData.headUrl = string.Empty;
        GameManager.GetInstance().curLoginData.defaultAgree = true;
        GameManager.GetInstance().SaveLoginData();
    }
}
