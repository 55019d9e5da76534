/*
 * Sends the game's HTTP requests to its backend from one MonoBehaviour that is kept across scene
 * loads. Each public Request method starts a coroutine that posts a WWWForm and reads the JSON
 * reply through deserializeToDictionary. The reply's status field decides success. On success the
 * data is usually handed, as re-serialized JSON text, to GameManager, UIbtnManager or the caller's
 * callback. The two login paths store an access token, a refresh token and its lifetime, and most
 * other coroutines wait while refeshing is set and then send the token as a Bearer header. Update
 * counts the lifetime down once per second and calls RequestRefeshToken when 600 seconds or fewer
 * remain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common;
using LitJson;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Instance is assigned only in Start, so SeverAPI.Instance is null until this object's first Start
/// has run; scripts that reach for it in an earlier Awake or Start of the same frame get null.
/// </summary>
public class SeverAPI : MonoBehaviour {
    /// <summary>
    /// Turns the per-second countdown in Update on. A login or a successful refresh sets it, and
    /// RequestRefeshToken clears it when a refresh begins, so a failed refresh leaves the countdown
    /// stopped.
    /// </summary>
    private bool timerSwitch = false; // token时间减少标记
    /// <summary>
    /// Each endpoint field below is built once, when the component is created, by joining this base
    /// with a path.
    /// </summary>
    private const string DoMainName = "https://api.mining-game.example"; // 域名
    private const string NetworkDoMainName = "http://api.mining-network.example"; // 网络域名
    /// <summary>
    /// Holds the first instance to run Start; any later copy destroys its own GameObject there and
    /// never replaces this reference.
    /// </summary>
    public static SeverAPI Instance;
    // Token
    #region Token

    private string _token = string.Empty;
    /// <summary>
    /// Public so other scripts can read it but hidden in the Inspector. Each login and each
    /// successful refresh replace it, and CallPostRefeshToken posts it as the refresh_token field.
    /// </summary>
    [HideInInspector]
    public string refesh_token  = string.Empty;
    /// <summary>
    /// Remaining lifetime of the access token in whole seconds, parsed from expires_in. Update
    /// lowers it by one per elapsed second and asks for a refresh once it is 600 or less.
    /// </summary>
    private int refesh_time;    //token时间
    /// <summary>
    /// Shared guard for all coroutines. RequestRefeshToken returns at once while it is set, and
    /// most data requests yield a frame at a time until it clears, so they do not post with a token
    /// that is about to be replaced.
    /// </summary>
    private bool refeshing = false; //是否正在刷新token，防止频繁请求token
    /// <summary>
    /// Collects Time.deltaTime between ticks of the countdown; Update puts it back to 0 each time
    /// it reaches one second.
    /// </summary>
    private float times; // token时间

    /// <summary>
    /// Plain wrapper over _token. The coroutines read it to build the Bearer header and to decide
    /// whether a request may be sent at all.
    /// </summary>
    public string token
    {
        get
        {
            return _token;
        }
        set
        {
            _token = value;
        }
    }
    #endregion
    // url构造
    #region Url

    private string LoginURL = DoMainName + "/api/login";
    /// <summary>
    /// Posted with only a platform field and no Authorization header, so the version check can run
    /// before any login.
    /// </summary>
    private string CheckVersionUrl = DoMainName + "/api/mining/service";
    private string GetChannelAdvertUrl = DoMainName + "/api/user/channel_advert";
    private string WXLoginURL = DoMainName + "/api/wxApp/login";
    /// <summary>
    /// Used only by CallPostRefeshToken, which sends the stored refresh token in the body and the
    /// current access token as Bearer.
    /// </summary>
    private string RefeshURL = DoMainName + "/api/refresh";
    private string GameConfigURL = DoMainName + "/api/mining/config";
    private string UserDataURL = DoMainName + "/api/mining/dig/status";
    /// <summary>
    /// Takes the optional lucky_crit value passed to RequestSellData, posted even when it is empty.
    /// </summary>
    private string SellURL = DoMainName + "/api/mining/dig/exchange";
    private string LevelUpURL = DoMainName + "/api/mining/dig/upgrade";
    /// <summary>
    /// Collecting takes a RedPacketCode, while InquireRedPackUrl returns the list of packets still
    /// waiting; CallPostInquire stores that list.
    /// </summary>
    private string GetRedPackURL = DoMainName + "/api/redpacket/collect";
    private string InquireRedPackUrl = DoMainName + "/api/redpacket/remain";
    /// <summary>
    /// Posted with CollectCoinsCode and type from RequestGetGold; the reply goes to
    /// GameManager.ConsverGetGoldData.
    /// </summary>
    private string GetGoldPackURL = DoMainName + "/api/gold/collect";
    private string DayGetGoldURL = DoMainName + "/api/gold/create";
    private string ShakeURL = DoMainName + "/api/shake";
    private string BonusUrl = DoMainName + "/api/addition";

    // 用户个人信息
    private string PersonCenterUserInfo = DoMainName + "/api/user/userinfo";
    //个人中心界面->签到信息
   private string SignInInfoUrl = DoMainName + "/api/user/my_video_sign";
    //个人中心界面->请求签到
   private string RequestSignInUrl = DoMainName + "/api/user/video_sign";
    // 个人中心界面->提现功能
   private string WithDrawUrl = DoMainName + "/api/user/CorporatePayment"; 
    // 个人中心 流水
   private string PersonCenerUrl = DoMainName + "/api/redpacket/detail";
    // 个人中心 邀请码
   private string PersonCenterInviteUrl = DoMainName + "/api/user/invite_code";
    // 个人中心 消息推送
   private string PersonCenterUserMsg = DoMainName + "/api/user/tidings";
    //个人中心 邀请 查询自己的邀请人
   private string PersonCenterInquireInviterUrl = DoMainName + "/api/user/getuser";
    //个人中心 邀请 绑定自己的邀请人
   private string PersonCenterBindInviter = DoMainName + "/api/group/bind";
    //团队界面数据信息
   private string GroupWinUrl = DoMainName + "/api/group/info";
    //朋友界面团队数据
   private string GroupFriendsUrl = DoMainName + "/api/group/friends";
    //激励视频广告创建
   private string ExpressRewardAdUrl = DoMainName + "/api/advert/create";
    //广告视频激励点击了（观看了广告）回调
   private string CheckADUrl = DoMainName + "/api/advert/check";
    //获取分红点击接口
   private string GetDiVidendUrl = DoMainName + "/api/dividend/exchange_bonus_by_integral";
    //校验分红页面信息接口，得到明细
   private string DiVidendDetailsUrl = DoMainName + "/api/dividend/red_packet_mine";
    //获取自动卖出的次数
   private string AutoSellTimesUrl = DoMainName + "/api/advert/auto_mines";
    //提现记录
   private string WithDrawRecordUrl = DoMainName + "/api/user/CorporatePaymentRecords";

    /// <summary>
    /// 每日任务
    /// 任务进度列表
    /// </summary>
   private string TaskProgressListUrl = DoMainName + "/api/v2/DailyTask/index";
    /// <summary>
    /// 每日任务
    /// 完成任务领取奖励
    /// </summary>
   private string TaskRewardReceiveUrl = DoMainName + "/api/v2/DailyTask/collect";
    // 加速(免费)
    /// <summary>
    /// 加速(免费)
    /// 创建
    /// </summary>
   private string CreatFreeAccelerateUrl = DoMainName + "/api/v2/Accelerate/start";
    /// <summary>
    /// 加速(免费)
    /// 领取
    /// </summary>
   private string ReceiveFreeAccelerateUrl = DoMainName + "/api/v2/Accelerate/collect";

    /// <summary>
    /// 看视频领取金币更新
    /// </summary>
    private string VideosMoneyUrl = DoMainName + "/api/v2/VideosMoney/collect";

    /// <summary>
    /// 幸运转盘
    ///开始接口
    /// </summary>
   private string TurntableStartUrl = DoMainName + "/api/v2/LuckyTurntable/start";
    /// <summary>
    /// 幸运转盘
    /// 抽奖接口
    /// </summary>
   private string TurntableLotteryUrl = DoMainName + "/api/v2/LuckyTurntable/draw";
    /// <summary>
    /// 幸运转盘
    /// 快速挖矿
    /// </summary>
   private string TurntableAccelerateUrl = DoMainName + "/api/v2/LuckyTurntable/collect";



    #endregion



    /// <summary>
    /// Gets true only after a reply whose status was true and whose data object was present. A
    /// network error, a false status or a missing data object gives false.
    /// </summary>
    public delegate void LoginCallBack(bool loginSucess);

    /// <summary>
    /// Gets the outcome of a token refresh. Update starts refreshes with a null delegate, so timed
    /// refreshes notify no one.
    /// </summary>
    public delegate void RefeshTokenCallBack(bool refesh);

    /// <summary>
    /// Despite its name it serves many endpoints as a bare success flag: true once the reply has
    /// been parsed and, where the method does so, handed to GameManager.
    /// </summary>
    public delegate void RequestConfigCallBack(bool request);
    /// <summary>
    /// Gets a RequestCallBackData. result marks success, msg carries an error text or a server
    /// code, and some methods also fill code or param.
    /// </summary>
    public delegate void RequestDataCallback(RequestCallBackData callBackData);
    void Start()
    {
        // A later load of the scene that holds this object brings a copy: the kept one stays.
        if (Instance != null && Instance != this)
        {
            // Destroying the whole GameObject also removes every other component on that
            // duplicate, not just this script.
            Destroy(gameObject);
            return;
        }
        // Only the first instance reaches this line; from here on all other scripts talk to the
        // backend through this object.
        Instance = this;
        // Keeps the object through scene changes so the stored tokens, the countdown and the
        // running request coroutines survive; Unity stops a coroutine when its MonoBehaviour is
        // destroyed.
        DontDestroyOnLoad(this);
    }

    //登录请求
    #region Login

    /// <summary>
    /// 登陆接口
    /// </summary>
    /// <param name="name"></param>
    /// <param name="password"></param>
    /// <param name="loginCallBack"></param>
    public void LoginRequest(string name, string password, LoginCallBack loginCallBack)
    {
        // Returns at once; the outcome arrives later through loginCallBack, on a later frame, when
        // the coroutine finishes.
        StartCoroutine(CallPostLogin(name, password,loginCallBack));
    }
    /// <summary>
    /// Unlike the data requests this neither waits on refeshing nor sends an Authorization header,
    /// because it is the call that yields the first token.
    /// </summary>
    IEnumerator CallPostLogin(string name, string password,LoginCallBack loginCallBack)
    {
        // Name and password travel as fields of the POST form body.
        WWWForm form = new WWWForm();
        form.AddField("name", name);
        form.AddField("password", password);

        UnityWebRequest www = UnityWebRequest.Post(LoginURL, form);
        // Suspends the coroutine until the request completes or fails; execution resumes here on a
        // later frame with www filled in.
        yield return www.SendWebRequest();

        // A non-null error means the request itself failed, and the reply body is not read on this
        // path.
        if (www.error != null)
        {
            Debug.Log("Error:" + www.error);
            if (loginCallBack != null)
                loginCallBack(false);
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> data = deserializeToDictionary(json);
            // status may arrive as a JSON boolean or as a string. A boolean true prints as "True"
            // through ToString, so the lowercase compare treats both forms alike.
            string status = data["status"].ToString();
            if (status.ToLower() == "false")
            {
                loginCallBack(false);
                yield break;
            }

            // The as-cast gives null when data was JSON null, because deserializeToDictionary
            // turned that into an empty string, and also when data is an array, since only JSON
            // objects become dictionaries.
            Dictionary<string, object> dataData = data["data"] as Dictionary<string, object>;
            if (dataData == null)
            {
                loginCallBack(false);
                yield break;
            }
            // These three keys must all be present; a missing key throws KeyNotFoundException and
            // the exception ends the coroutine without any callback.
            _token = dataData["access_token"].ToString();
            refesh_token = dataData["refresh_token"].ToString();
            // expires_in must print as an integer. A JSON number 7200 is held as a long and prints
            // as "7200"; a value such as 7200.5 or an empty string makes int.Parse throw.
            refesh_time = int.Parse(dataData["expires_in"].ToString());
            Debug.LogError("有效时间："+refesh_time);
            // With expires_in 7200 the countdown starts at 7200 and Update asks for a refresh
            // about 6600 seconds later, when 600 remain. Any value from 0 to 600 asks for a
            // refresh on the next frame.
            if (refesh_time >= 0)
                timerSwitch = true;
            if (loginCallBack != null)
                loginCallBack(true);
        }
    }

    /// <summary>
    /// 微信登陆
    /// </summary>
    /// <param name="code"></param>
    /// <param name="appid"></param>
    /// <param name="requestDataCallback"></param>
    public void WXLoginRequest(string code, string appid, RequestDataCallback requestDataCallback)
    {
        Debug.Log("WXLoginRequest");
        // Returns at once; requestDataCallback is called later with a filled RequestCallBackData.
        StartCoroutine(PostWXLogin(code, appid, requestDataCallback));
    }
    /// <summary>
    /// WeChat login: posts the authorization code and app id, stores the returned token pair, and
    /// builds and saves a LoginData from the WeChat profile in the reply.
    /// </summary>
    IEnumerator PostWXLogin(string code, string appid, RequestDataCallback requestDataCallback)
    {
        WWWForm form = new WWWForm();
        form.AddField("code", code);
        form.AddField("appid", appid);
        // Both values are read at the moment the request is built, so the MobLink invitor and the
        // current channel must already be set when this runs.
        string inviteId = com.moblink.unity3d.MobLink.invitor;
        string source = ConfigParameters.instance.CurChannel;
        //邀请码
        form.AddField("invite_id", inviteId);
        //登陆途径
        form.AddField("source", source);

        UnityWebRequest www = UnityWebRequest.Post(WXLoginURL, form);
        yield return www.SendWebRequest();
        // A single result object is filled and passed to the callback on every exit path after the
        // response arrives.
        RequestCallBackData backData = new RequestCallBackData();
        if (www.error != null)
        {
            Debug.Log("Error:" + www.error);
            backData.result = false;
            backData.msg = www.error;
            if (requestDataCallback != null)
                requestDataCallback(backData);
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> data = deserializeToDictionary(json);
            string status = data["status"].ToString();
            if (status.ToLower() == "false")
            {
                backData.result = false;
                // On a false status msg carries the server's code field rather than a readable
                // message, so callers compare it as a code.
                backData.msg = data["code"].ToString();
                if (requestDataCallback != null)
                    requestDataCallback(backData);

                yield break;
            }

            Dictionary<string, object> dataData = data["data"] as Dictionary<string, object>;
            if (dataData == null)
            {
                backData.result = false;
                backData.msg = "服务器DATA数据格式错误！";
                if (requestDataCallback != null)
                    requestDataCallback(backData);

                yield break;
            }

            // The reply nests two objects under data: token with the credentials and wechatData
            // with the profile; both must be present or the login fails with an explanatory msg.
            Dictionary<string, object> tokenData = dataData["token"] as Dictionary<string, object>;
            Dictionary<string, object> wechatData = dataData["wechatData"] as Dictionary<string, object>;
            if (tokenData == null || wechatData == null)
            {
                backData.result = false;
                backData.msg = "jsonToken或者wechatData 包数据没有发送";
                if (requestDataCallback != null)
                    requestDataCallback(backData);

                yield break;
            }
            _token = tokenData["access_token"].ToString();
            refesh_token = tokenData["refresh_token"].ToString();
            // Same expires_in rule as the password login: it must print as an integer or int.Parse
            // throws and no callback is made.
            refesh_time = int.Parse(tokenData["expires_in"].ToString());
            // Clearing refeshing releases any coroutine waiting on it, and they read the token
            // stored just above.
            refeshing = false;
            // A reply that parsed but carried an empty access_token still counts as a failed
            // login.
            if (_token == null || _token.Length == 0)
            {
                backData.result = false;
                backData.msg = "_token错误";
                if (requestDataCallback != null)
                    requestDataCallback(backData);
                yield break;
            }
            // The fresh credentials and profile replace GameManager's login record and are written
            // out through SaveLoginData; CallPostRefeshToken later writes new tokens into this
            // same object.
            LoginData curLoginData = new LoginData();
            curLoginData.token = _token;
            curLoginData.refesh_token = refesh_token;
            curLoginData.openId = wechatData["openid"].ToString();
            curLoginData.nickName = wechatData["nickname"].ToString();
            curLoginData.headUrl = wechatData["headimgurl"].ToString();
            curLoginData.defaultAgree = true;
            GameManager.GetInstance().curLoginData = curLoginData;
            GameManager.GetInstance().SaveLoginData();
            // Same rule as the password login: the countdown only starts when the lifetime is not
            // negative.
            if (refesh_time >= 0)
                timerSwitch = true;
            backData.result = true;
            if (requestDataCallback != null)
                requestDataCallback(backData);

        }
    }
    #endregion

    //检测版本更新
    #region CheckVersion

    /// <summary>
    /// 检测版本号
    /// </summary>
    /// <param name="requestDataCallback"></param>
    public void CheckVersion(RequestDataCallback requestDataCallback)
    {
        // The channel is lowercased before being sent as platform, so "ABC" and "abc" reach the
        // server the same way.
        string channel = ConfigParameters.instance.CurChannel;
        StartCoroutine(CallPostCheckVersion(channel.ToLower(), requestDataCallback));
    }
    /// <summary>
    /// Unauthenticated version check; on success it replaces GameManager.curVersionData with values
    /// read from the reply.
    /// </summary>
    IEnumerator CallPostCheckVersion(string platform, RequestDataCallback requestDataCallback)
    {
        WWWForm form = new WWWForm();
        form.AddField("platform", platform);

        UnityWebRequest www = UnityWebRequest.Post(CheckVersionUrl, form);
        yield return www.SendWebRequest();
        RequestCallBackData backData = new RequestCallBackData();
        // An empty error string counts as success here as well as null.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("Error:" + www.error);
            backData.result = false;
            backData.msg = www.error;
            if (requestDataCallback != null)
                requestDataCallback(backData);
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> data = deserializeToDictionary(json);
            string status = data["status"].ToString();
            if (status.ToLower() == "false")
            {
                backData.result = false;
                backData.msg = "检测版本号请求失败！status=false!";
                if (requestDataCallback != null)
                    requestDataCallback(backData);

                yield break;
            }
            Dictionary<string, object> dataData = data["data"] as Dictionary<string, object>;
            // A missing data object still reaches the callback with result false, because the
            // callback call sits after this if/else and runs for both branches.
            if (dataData == null)
            {
                backData.result = false;
                backData.msg = "服务器DATA数据格式错误！";
            }
            else
            {
                backData.result = true;
                // A new VersionData replaces the previous one on each successful check, so stale
                // flags from an earlier check are dropped.
                GameManager.GetInstance().curVersionData = new VersionData();
                // True only on an exact text match with the app's own version, so "1.2" against
                // "1.2.0" counts as different.
                GameManager.GetInstance().curVersionData.isVersions = dataData["version"].ToString() == ConfigParameters.instance.CurAppVersion;
                // Only the text "1" sets a forced update; a JSON number 1 also prints as "1".
                // Anything else, including the empty string a JSON null turns into, gives false.
                GameManager.GetInstance().curVersionData.isForcedUpdating = dataData["force_update"].ToString() == "1";
                GameManager.GetInstance().curVersionData.resource = dataData["resource"].ToString();
                GameManager.GetInstance().curVersionData.share_url = dataData["share_url"].ToString();
            }
            if (requestDataCallback != null)
                requestDataCallback(backData);
        }
    }
    #endregion

    //功能性函数
    #region Function

    static Dictionary<string, object> deserializeToDictionary(string jo)
    {
        // Newtonsoft leaves nested JSON objects as JObject and arrays as JArray inside an object
        // dictionary. The loop below rebuilds each JObject as a nested Dictionary so callers can
        // use as Dictionary<string, object>. A reply whose top level is not a JSON object cannot
        // be read into the dictionary, and the exception ends the calling coroutine.
        Dictionary<string, object> parsed = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(jo);
        Dictionary<string, object> values = new Dictionary<string, object>();
        foreach (KeyValuePair<string, object> d in parsed)
        {
            // The type is matched by name, so JArray values fall through to the else branch and
            // stay arrays; callers later turn them back into text with
            // JsonConvert.SerializeObject.
            if (d.Value != null && d.Value.GetType().FullName.Contains("Newtonsoft.Json.Linq.JObject"))
            {
                // Each nested object goes through ToString and a fresh parse, so an object three
                // levels deep is printed and parsed again at each level on the way down.
                values.Add(d.Key, deserializeToDictionary(d.Value.ToString()));
            }
            else
            {
                if (d.Value != null)
                {
                    // Numbers, strings, booleans and arrays are kept as Newtonsoft produced them:
                    // whole numbers as long, decimals as double.
                    values.Add(d.Key, d.Value);
                }
                else
                {
                    // JSON null becomes an empty string, so a later ToString on that key gives ""
                    // rather than throwing, and an as-cast to a dictionary gives null.
                    values.Add(d.Key, string.Empty);
                }
            }
        }
        // Keys keep their order and spelling from the reply; lookups later in this class are
        // case-sensitive.
        return values;
    }
    #endregion

    //广告API
    #region Advert

    /// <summary>
    /// 请求广告
    /// </summary>
    /// <param name="channel"></param>
    /// <param name="requestConfigCallBack"></param>
    public void RequestChannelAdvert(string channel, RequestConfigCallBack requestConfigCallBack)
    {
        // Returns at once; requestConfigCallBack is called later, or not at all if no token is
        // held.
        StartCoroutine(CallPostChannelAdvert(channel, requestConfigCallBack));
    }
    IEnumerator CallPostChannelAdvert(string channel, RequestConfigCallBack requestConfigCallBack)
    {
        // Yields one frame at a time while a token refresh runs. There is no timeout, so it waits
        // for as long as refeshing stays true.
        while (refeshing)
        {
            yield return null;
        }
        // With no token the user sees a dialog and the coroutine ends without calling the
        // callback, so a caller waiting on it hears nothing back.
        if (string.IsNullOrEmpty(token))
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "token IS Null!!!");
            yield break;
        }
        WWWForm form = new WWWForm();
        form.AddField("user_channel", channel);
        UnityWebRequest www = UnityWebRequest.Post(GetChannelAdvertUrl, form);
        // The access token goes in a Bearer Authorization header, built the same way by every
        // authenticated request in this class.
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.SendWebRequest();
        if (!string.IsNullOrEmpty(www.error))
        {
            if (requestConfigCallBack != null)
                requestConfigCallBack(false);
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> data = deserializeToDictionary(json);
            string status = data["status"].ToString();
            if (status.ToLower() == "true")
            {
                // data is printed back to JSON text because GameManager's converters take strings;
                // a nested dictionary prints back as the same JSON object shape.
                GameManager.GetInstance().ConseverADdata(JsonConvert.SerializeObject(data["data"]));
                if (requestConfigCallBack != null)
                    requestConfigCallBack(true);
            }
            else if (requestConfigCallBack != null)
                requestConfigCallBack(false);
        }
    }
    #endregion

    //游戏配置
    #region GameConfig

    public void RequestGameConfigAPI(RequestDataCallback requestDataCallback)
    {
        // Returns at once; the configuration arrives in GameManager and the outcome in
        // requestDataCallback.
        StartCoroutine(CallPostGameConfigParameters(requestDataCallback));
    }
    IEnumerator CallPostGameConfigParameters(RequestDataCallback requestDataCallback)
    {
        while (refeshing)
        {
            yield return null;
        }
        if (string.IsNullOrEmpty(token))
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "token IS Null!!!");
            yield break;
        }
        // The dictionary only carries the Authorization value that is copied into the request a
        // few lines below.
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers["Authorization"] = "Bearer " + token;
        WWWForm form = new WWWForm();
        // An empty form still makes this a POST; the endpoint needs nothing but the header.
        UnityWebRequest www = UnityWebRequest.Post(GameConfigURL, form);
        www.SetRequestHeader("Authorization", headers["Authorization"]);
        yield return www.SendWebRequest();
        RequestCallBackData data = new RequestCallBackData();
        if (www.error != null)
        {
            data.result = false;
            data.msg = www.error;
            if (requestDataCallback != null)
                requestDataCallback(data);
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> dataJson = deserializeToDictionary(json);
            string status = dataJson["status"].ToString();
            if (status.ToLower() == "false")
            {
                data.result = false;
                // A false status is reported with a fixed token-error text, whatever reason the
                // server gave.
                data.msg = "token错误！..Status=false...";
            }
            else
            {
                Dictionary<string, object> dataData = dataJson["data"] as Dictionary<string, object>;
                if (dataData != null)
                {
                    // Only a proper data object is passed on; its JSON text goes to
                    // ConsverGameConfigData and the result is marked true.
                    GameManager.GetInstance().ConsverGameConfigData(JsonConvert.SerializeObject(dataData));
                    data.result = true;
                }
                else
                {
                    data.result = false;
                    data.msg = "配置表转换错误！";
                }
            }

            // Runs after both the false-status branch and the parse branch, so exactly one
            // callback fires once a response has arrived.
            if (requestDataCallback != null)
                requestDataCallback(data);
        }
    }

    #endregion

    //请求用户刷新数据
    #region UserData

    public void RequestUserData(RequestDataCallback requestDataCallback)
    {
        // Returns at once; the user state reaches GameManager through ConsverUserData.
        StartCoroutine(CallPostUserData(requestDataCallback));
    }
    IEnumerator CallPostUserData(RequestDataCallback requestDataCallback)
    {
        while (refeshing)
        {
            yield return null;
        }

        if (string.IsNullOrEmpty(token))
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "token IS Null!!!");
            yield break;
        }
        WWWForm form = new WWWForm();
        UnityWebRequest www = UnityWebRequest.Post(UserDataURL, form);
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.SendWebRequest();
        RequestCallBackData data = new RequestCallBackData();
        if (www.error != null)
        {
            data.result = false;
            data.msg = www.error;
            if (requestDataCallback != null)
                requestDataCallback(data);
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> dataJson = deserializeToDictionary(json);
            string status = dataJson["status"].ToString();
            if (status.ToLower() == "false")
            {
                data.result = false;
                data.msg = "token错误！";
            }
            else
            {
                Debug.Log("请求用户数据");
                Dictionary<string, object> dataData = dataJson["data"] as Dictionary<string, object>;
                // The data section is printed back to JSON text and handed to
                // GameManager.ConsverUserData, which does the actual reading.
                string userData = JsonConvert.SerializeObject(dataData);
                if (!string.IsNullOrEmpty(userData))
                {
                    GameManager.GetInstance().ConsverUserData(userData);
                    data.result = true;
                }
            }

            if (requestDataCallback != null)
                requestDataCallback(data);

        }
    }

    #endregion

    //请求产量和售价
    #region ProducationAndSellPrice

    public void RequestSellData(RequestConfigCallBack requestConfigCallBack, string lucky_crit = "")
    {
        // lucky_crit defaults to an empty string, which is still posted as an empty form field.
        StartCoroutine(CallPostSellData(requestConfigCallBack, lucky_crit));
    }
    IEnumerator CallPostSellData(RequestConfigCallBack requestConfigCallBack, string lucky_crit = "")
    {
        while (refeshing)
        {
            yield return null;
        }
        if (string.IsNullOrEmpty(token))
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "token IS Null!!!");
            yield break;
        }

        WWWForm form = new WWWForm();
        // The lucky_crit value is forwarded unchanged, whatever the caller supplied.
        form.AddField("lucky_crit", lucky_crit);
        UnityWebRequest www = UnityWebRequest.Post(SellURL, form);
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.SendWebRequest();
        if (www.error != null)
        {
            Debug.Log("Error:" + www.error);
            if (requestConfigCallBack != null)
                requestConfigCallBack(false);
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> dataJson = deserializeToDictionary(json);
            string status = dataJson["status"].ToString();
            if (status.ToLower() == "false")
            {
                Debug.Log("CallPostSellData:" + json);
                Debug.LogError("UserData表请求失败！！！！");
                if (requestConfigCallBack != null)
                    requestConfigCallBack(false);
            }
            else
            {
                Dictionary<string, object> dataData = dataJson["data"] as Dictionary<string, object>;
                if (dataData == null)
                    Debug.LogError("配表出现错！");
                // The reply's data section, as JSON text, goes to ConseverSellData before the
                // callback reports success.
                GameManager.GetInstance().ConseverSellData(JsonConvert.SerializeObject(dataData));
                if (requestConfigCallBack != null)
                    requestConfigCallBack(true);
            }
        }
    }
    #endregion

    //升级
    #region LevelUp

    public void RequestLevelUp(RequestConfigCallBack requestConfigCallBack)
    {
        // Returns at once; the upgrade result reaches GameManager through ConseverLevelUpData.
        StartCoroutine(CallPostLevelUp(requestConfigCallBack));
    }
    IEnumerator CallPostLevelUp(RequestConfigCallBack requestConfigCallBack)
    {
        while (refeshing)
        {
            yield return null;
        }

        if (string.IsNullOrEmpty(token))
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "token IS Null!!!");
            yield break;
        }

        WWWForm form = new WWWForm();
        UnityWebRequest www = UnityWebRequest.Post(LevelUpURL, form);
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.SendWebRequest();
        if (www.error != null)
        {
            Debug.Log("Error:" + www.error);
            if (requestConfigCallBack != null)
                requestConfigCallBack(false);
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> dataJson = deserializeToDictionary(json);
            string status = dataJson["status"].ToString();
            if (status.ToLower() == "false")
            {
                Debug.LogError("UserData表请求失败！！！！");
                if (requestConfigCallBack != null)
                    requestConfigCallBack(false);
            }
            else
            {
                Dictionary<string, object> dataData = dataJson["data"] as Dictionary<string, object>;
                if (dataData == null)
                    Debug.LogError("配表出现错！");
                // The level-up reply is printed back to JSON text for ConseverLevelUpData before
                // the callback fires.
                GameManager.GetInstance().ConseverLevelUpData(JsonConvert.SerializeObject(dataData));

                if (requestConfigCallBack != null)
                    requestConfigCallBack(true);
            }
        }
    }
    #endregion

    //红包
    #region RedPack

    public void RequestGetRedPack(RequestConfigCallBack requestConfigCallBack,string RedPacketCode)
    {
        // Returns at once; the collected packet data reaches GameManager only when a callback was
        // given.
        StartCoroutine(CallPostGetRedPack(requestConfigCallBack,RedPacketCode));
    }
    IEnumerator CallPostGetRedPack(RequestConfigCallBack requestConfigCallBack, string RedPacketCode)
    {
        // Waits on refeshing but has no empty-token check, so the request is posted with whatever
        // token is held once any refresh ends.
        while (refeshing)
        {
            yield return null;
        }

        WWWForm form = new WWWForm();
        // The packet code passed in by the caller is sent as RedPacketCode.
        form.AddField("RedPacketCode", RedPacketCode);
        UnityWebRequest www = UnityWebRequest.Post(GetRedPackURL, form);
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.SendWebRequest();
        if (www.error != null)
        {
            Debug.Log("error:" + www.error);
            if (requestConfigCallBack != null)
                requestConfigCallBack(false);
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> dataJson = deserializeToDictionary(json);
            string status = dataJson["status"].ToString();
            if (status.ToLower() == "false")
            {
                // The code and the raw reply are logged on a false status before the failure is
                // reported.
                Debug.Log("RedPacketCode:" + RedPacketCode);
                Debug.Log("CallPostGetRedPack:" + json);
                Debug.LogError("红包领取请求失败！！！！");

                if (requestConfigCallBack != null)
                    requestConfigCallBack(false);
            }
            else
            {
                // GameManager is updated only inside this check, so a call with a null callback
                // collects on the server but stores nothing locally.
                if (requestConfigCallBack != null)
                {
                    Dictionary<string, object> dataData = dataJson["data"] as Dictionary<string, object>;
                    if (dataData == null)
                        Debug.LogError("配表出现错！");
                    GameManager.GetInstance().ConsverGetRedPackData(JsonConvert.SerializeObject(dataData));
                    requestConfigCallBack(true);
                }
            }
        }

    }

    /// <summary>
    /// Fills GameManager.curUnreceivedRedPackDatas; the callback is true only when at least one
    /// uncollected packet came back.
    /// </summary>
    public void RequestInquireRedPackCode(RequestConfigCallBack requestConfigCallBack)
    {
        StartCoroutine(CallPostInquire(requestConfigCallBack));
    }

    IEnumerator CallPostInquire(RequestConfigCallBack requestConfigCallBack)
    {
        while (refeshing)
        {
            yield return null;
        }

        WWWForm form = new WWWForm();
        UnityWebRequest www = UnityWebRequest.Post(InquireRedPackUrl, form);
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.SendWebRequest();
        if (www.error != null)
        {
            if (requestConfigCallBack != null)
                requestConfigCallBack(false);
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> dataJson = deserializeToDictionary(json);
            string status = dataJson["status"].ToString();
            if (status.ToLower() == "false")
            {
                if (requestConfigCallBack != null)
                    requestConfigCallBack(false);
            }
            // The two status checks are independent, so a status that is neither true nor false
            // calls no callback at all.
            if (status.ToLower() == "true")
            {
                // data is an array here and stays a JArray through deserializeToDictionary;
                // printing it back gives JSON text that LitJson's JsonMapper reads into the list.
                GameManager.GetInstance().curUnreceivedRedPackDatas = JsonMapper.ToObject<List<UnreceivedRedPackData>>(JsonConvert.SerializeObject(dataJson["data"]));
                // An empty list counts as failure: a reply of [] gives Count 0 and a false
                // callback, while the empty list is still stored on GameManager.
                if (GameManager.GetInstance().curUnreceivedRedPackDatas == null || GameManager.GetInstance().curUnreceivedRedPackDatas.Count < 1)
                {
                    if (requestConfigCallBack != null)
                        requestConfigCallBack(false);
                }
                else
                {
                    if (requestConfigCallBack != null)
                        requestConfigCallBack(true);
                }
            }
        }

    }
    #endregion

    //金币
    #region GoldPack

    public void RequestGetGold(string CollectCoinsCode, string type, RequestConfigCallBack requestConfigCallBack)
    {
        // Returns at once; the gold data reaches GameManager only when a callback was given.
        StartCoroutine(CallPostGetGold(CollectCoinsCode,type, requestConfigCallBack));
    }
    IEnumerator CallPostGetGold(string CollectCoinsCode,string type, RequestConfigCallBack requestConfigCallBack)
    {
        // Waits on refeshing but, like the red-packet collect, posts without checking for an empty
        // token.
        while (refeshing)
        {
            yield return null;
        }
        WWWForm form = new WWWForm();
        form.AddField("CollectCoinsCode", CollectCoinsCode);
        // type is passed through unchanged alongside the collect code.
        form.AddField("type", type);
        UnityWebRequest www = UnityWebRequest.Post(GetGoldPackURL, form);
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.SendWebRequest();
        if (www.error != null)
        {
            Debug.Log("error:" + www.error);
            if (requestConfigCallBack != null)
                requestConfigCallBack(false);
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> dataJson = deserializeToDictionary(json);
            string status = dataJson["status"].ToString();
            if (status.ToLower() == "false")
            {
                if (requestConfigCallBack != null)
                    requestConfigCallBack(false);
            }
            else
            {
                // As in the red-packet collect, GameManager is updated only when a callback
                // exists.
                if (requestConfigCallBack != null)
                {
                    Dictionary<string, object> dataData = dataJson["data"] as Dictionary<string, object>;
                    if (dataData == null)
                        Debug.LogError("配表出现错！");
                    GameManager.GetInstance().ConsverGetGoldData(JsonConvert.SerializeObject(dataData));
                    requestConfigCallBack(true);
                }
            }
        }
    }

    #endregion

    //每日送金币
    #region DayGetGold

    public void RequestDayGetGold(RequestConfigCallBack requestConfigCallBack)
    {
        // Returns at once; the daily gold data reaches GameManager through ConseverDayGetGoldData.
        StartCoroutine(CallPostDayGetGold(requestConfigCallBack));
    }
    IEnumerator CallPostDayGetGold(RequestConfigCallBack requestConfigCallBack)
    {
        // The order is reversed from most requests: the token is checked first and the refresh
        // awaited afterwards. The header below still reads the token after the wait, so it carries
        // any refreshed value.
        if (string.IsNullOrEmpty(token))
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "token IS Null!!!");
            yield break;
        }
        while (refeshing)
        {
            yield return null;
        }
        WWWForm form = new WWWForm();
        UnityWebRequest www = UnityWebRequest.Post(DayGetGoldURL, form);
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.SendWebRequest();
        if (www.error != null)
        {
            Debug.Log("Error:" + www.error);
            if (requestConfigCallBack != null)
                requestConfigCallBack(false);
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> dataJson = deserializeToDictionary(json);
            string status = dataJson["status"].ToString();
            if (status.ToLower() == "false")
            {
                if (requestConfigCallBack != null)
                    requestConfigCallBack(false);
            }
            else
            {
                Dictionary<string, object> dataData = dataJson["data"] as Dictionary<string, object>;
                if (dataData == null)
                    Debug.LogError("配表出现错！");
                // The reply's data section, as JSON text, goes to ConseverDayGetGoldData.
                GameManager.GetInstance().ConseverDayGetGoldData(JsonConvert.SerializeObject(dataData));
                if (requestConfigCallBack != null)
                    requestConfigCallBack(true);
            }
        }
    }

    #endregion

    //摇一摇
    #region Shake
    public void RequestShake(RequestConfigCallBack requestConfigCallBack)
    {
        // Returns at once; the shake result reaches GameManager through ConseverShakeData.
        StartCoroutine(CallPostShake(requestConfigCallBack));
    }
    IEnumerator CallPostShake(RequestConfigCallBack requestConfigCallBack)
    {
        while (refeshing)
        {
            yield return null;
        }
        if (string.IsNullOrEmpty(token))
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "token IS Null!!!");
            yield break;
        }
        WWWForm form = new WWWForm();
        UnityWebRequest www = UnityWebRequest.Post(ShakeURL, form);
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.SendWebRequest();
        if (www.error != null)
        {
            Debug.Log("Error:" + www.error);
            if (requestConfigCallBack != null)
                requestConfigCallBack(false);
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> dataJson = deserializeToDictionary(json);
            string status = dataJson["status"].ToString();
            if (status.ToLower() == "false")
            {
                if (requestConfigCallBack != null)
                    requestConfigCallBack(false);
            }
            else
            {
                Dictionary<string, object> dataData = dataJson["data"] as Dictionary<string, object>;
                if (dataData == null)
                    Debug.LogError("配表出现错！");
                // The shake reply's data section goes to ConseverShakeData before success is
                // reported.
                GameManager.GetInstance().ConseverShakeData(JsonConvert.SerializeObject(dataData));
                if (requestConfigCallBack != null)
                    requestConfigCallBack(true);
            }
        }
    }
    #endregion

    // 加成
    #region Bonus
    public void RequestBonus(RequestConfigCallBack requestConfigCallBack)
    {
        // Returns at once; the bonus data reaches GameManager through ConseverBonusData.
        StartCoroutine(CallPostBonus(requestConfigCallBack));
    }
    IEnumerator CallPostBonus(RequestConfigCallBack requestConfigCallBack)
    {
        while (refeshing)
        {
            yield return null;
        }
        if (string.IsNullOrEmpty(token))
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "token IS Null!!!");
            yield break;
        }
        WWWForm form = new WWWForm();
        UnityWebRequest www = UnityWebRequest.Post(BonusUrl, form);
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.SendWebRequest();
        if (www.error != null)
        {
            Debug.Log("Error:" + www.error);
            if (requestConfigCallBack != null)
                requestConfigCallBack(false);
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> dataJson = deserializeToDictionary(json);
            string status = dataJson["status"].ToString();
            if (status.ToLower() == "false")
            {
                if (requestConfigCallBack != null)
                    requestConfigCallBack(false);
            }
            else
            {
                Dictionary<string, object> dataData = dataJson["data"] as Dictionary<string, object>;
                if (dataData == null)
                    Debug.LogError("配表出现错！");
                // The bonus reply's data section goes to ConseverBonusData before success is
                // reported.
                GameManager.GetInstance().ConseverBonusData(JsonConvert.SerializeObject(dataData));
                if (requestConfigCallBack != null)
                    requestConfigCallBack(true);
            }
        }
    }
    #endregion

    //请求刷新token
    #region Token

    public void RequestRefeshToken(RefeshTokenCallBack refesh)
    {
        // Re-entry guard: while one refresh runs, further calls return without starting another
        // and without calling refesh.
        if (refeshing)
            return;

        Debug.LogError("refeshing=" + refeshing+"_______dev");
       
        // Update already skips while refeshing is set; turning the countdown off as well keeps it
        // stopped after a failed refresh, since only success turns it back on.
        timerSwitch = false;
        // Set before the coroutine starts, so requests issued later in the same frame already wait
        // for the new token.
        refeshing = true;
        StartCoroutine(CallPostRefeshToken(refesh));
    }
    IEnumerator CallPostRefeshToken(RefeshTokenCallBack refesh)
    {
        Debug.LogError("dev_____开始刷新");
        // With no access token there is nothing to refresh; the flag is cleared but refesh is not
        // called and the countdown stays off.
        if (string.IsNullOrEmpty(token))
        {
            Debug.Log("TokenId IS NULL!!");
            refeshing = false;
            yield break;
        }
        WWWForm form = new WWWForm();
        // The refresh token goes in the body while the current access token still goes in the
        // header.
        form.AddField("refresh_token", refesh_token);
        Debug.LogError("refesh_token sent____dev");
        UnityWebRequest www = UnityWebRequest.Post(RefeshURL, form);
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.SendWebRequest();
        if (www.error != null)
        {
            Debug.LogError("dev_____www.error"+ www.error);
            // On failure refeshing is cleared so waiting requests go ahead with the old token;
            // timerSwitch stays false, so Update will not try again by itself.
            refeshing = false;
            if (refesh != null)
                refesh(false);
        }
        else
        {
            string json = www.downloadHandler.text;
            Debug.LogError("refresh response received____dev");
            Dictionary<string, object> dataJson = deserializeToDictionary(json);
            string status = dataJson["status"].ToString();
            Debug.LogError("status:" + status + "____dev");
            if (status.ToLower() == "false")
            {
                // A false status ends the refresh the same way as a network error: flag cleared,
                // countdown left off, refesh told false.
                refeshing = false;
                if (refesh != null)
                    refesh(false);
                yield break;
            }

            Dictionary<string, object> dataData = dataJson["data"] as Dictionary<string, object>;
            // This exit clears refeshing but neither restarts the countdown nor calls refesh.
            if (dataData == null)
            {
                Debug.LogError("解析json错误！");
                refeshing = false;
                yield break;
            }
            _token = dataData["access_token"].ToString();
            refesh_token = dataData["refresh_token"].ToString();
            // Same rule as at login: expires_in must print as an integer, or int.Parse throws and
            // refeshing stays set.
            refesh_time = int.Parse(dataData["expires_in"].ToString());
            // refeshing is cleared only after both tokens are stored, so coroutines released by it
            // read the new token.
            refeshing = false;
            // Restarts the countdown from the new lifetime; with expires_in 7200 the next refresh
            // comes about 6600 seconds later.
            timerSwitch = true;
            // GameManager.curLoginData must already exist, as the WeChat login leaves it; the new
            // token pair is written into it and saved over the old one.
            GameManager.GetInstance().curLoginData.token = _token;
            GameManager.GetInstance().curLoginData.refesh_token = refesh_token;
            GameManager.GetInstance().SaveLoginData();
            if (refesh != null)
                refesh(true);
        }
    }
    #endregion

    //Person
    #region PersonCenter

    //PersonCenter
    #region UserData

    public void RequestUserInfo(RequestDataCallback requestDataCallback)
    {
        // Returns at once; the profile reaches GameManager.curPersonCenterUserInfo and its amount
        // is copied into userData.
        StartCoroutine(CallPostPersonUserInfo(requestDataCallback));
    }
    IEnumerator CallPostPersonUserInfo(RequestDataCallback requestDataCallback)
    {
        while (refeshing)
        {
            yield return null;
        }

        if (string.IsNullOrEmpty(token))
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "token IS Null!!!");
            yield break;
        }
        WWWForm form = new WWWForm();
        UnityWebRequest www = UnityWebRequest.Post(PersonCenterUserInfo, form);
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.SendWebRequest();
        RequestCallBackData data = new RequestCallBackData();
        if (www.error != null)
        {
            Debug.LogError("error:" + www.error);
            data.result = false;
            // The network error text is appended to a fixed prefix in msg.
            data.msg = "网络出小差！:::" + www.error;

            if (requestDataCallback != null)
                requestDataCallback(data);
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> dataJson = deserializeToDictionary(json);
            string status = dataJson["status"].ToString();
            if (status.ToLower() == "false")
            {
                data.result = false;
                data.msg = "token错误！";
                if (requestDataCallback != null)
                    requestDataCallback(data);
            }
            if (status.ToLower() == "true")
            {
                data.result = true;
                // The whole data object is mapped onto PersonCenterUserInfo by LitJson, and its
                // amount is copied into userData so both hold the same balance.
                GameManager.GetInstance().curPersonCenterUserInfo = JsonMapper.ToObject<PersonCenterUserInfo>(JsonConvert.SerializeObject(dataJson["data"]));
                GameManager.GetInstance().userData.amount = GameManager.GetInstance().curPersonCenterUserInfo.amount;
                if (requestDataCallback != null)
                    requestDataCallback(data);
            }
        }
    }

    public void RequestPersonCenterData(RequestDataCallback requestConfigCallBack)
    {

        // Returns at once; only the balance from the reply is kept.
        StartCoroutine(CallPostPersonCenter(requestConfigCallBack));
    }
    IEnumerator CallPostPersonCenter(RequestDataCallback requestConfigCallBack)
    {
        while (refeshing)
        {
            yield return null;
        }
        if (string.IsNullOrEmpty(token))
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "token IS Null!!!");
            yield break;
        }
        WWWForm form = new WWWForm();
        // Only the first page is requested.
        form.AddField("page", 1);
        UnityWebRequest www = UnityWebRequest.Post(PersonCenerUrl, form);
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.SendWebRequest();
        RequestCallBackData data = new RequestCallBackData();
        if (www.error != null)
        {
            Debug.LogError("error:" + www.error);
            data.result = false;
            data.msg = "网络出小差！:::" + www.error;
            requestConfigCallBack(data);
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> dataJson = deserializeToDictionary(json);
            string status = dataJson["status"].ToString();
            if (status.ToLower() == "false")
            {
                data.result = false;
                data.msg = "token错误！";
                if (requestConfigCallBack != null)
                    requestConfigCallBack(data);
            }
            if (status.ToLower() == "true")
            {
                data.result = true;
                Dictionary<string, object> dataData = dataJson["data"] as Dictionary<string, object>;
                // Only amount is used from this reply, and curPersonCenterUserInfo must already
                // exist, as RequestUserInfo leaves it. It must print as an integer: 150 parses,
                // while 1.5 makes int.Parse throw.
                string amount = dataData["amount"].ToString();
                GameManager.GetInstance().curPersonCenterUserInfo.amount = int.Parse(amount);

                if (requestConfigCallBack != null)
                    requestConfigCallBack(data);
            }
        }
    }

    #endregion

    #region PersonCenter 签到

    public void RequestMySignInInfo(RequestConfigCallBack requestConfigCallBack)
    {
        // Returns at once; the sign-in state reaches GameManager.curSignInData.
        StartCoroutine(CallPostMySignInfo(requestConfigCallBack));
    }
    IEnumerator CallPostMySignInfo(RequestConfigCallBack requestConfigCallBack)
    {
        while (refeshing)
        {
            yield return null;
        }
        if (string.IsNullOrEmpty(token))
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "token IS Null!!!");
            yield break;
        }
        WWWForm form = new WWWForm();
        UnityWebRequest www = UnityWebRequest.Post(SignInInfoUrl, form);
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.SendWebRequest();
        if (!string.IsNullOrEmpty(www.error))
        {
            if (requestConfigCallBack != null)
                requestConfigCallBack(false);
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> data = deserializeToDictionary(json);
            string status = data["status"].ToString();
            // data is read before status is checked, and days is parsed on both branches, so even
            // a false reply must carry data.days.
            Dictionary<string, object> dataData = data["data"] as Dictionary<string, object>;
            SignInData curSignInData = new SignInData();
            if (status.ToLower() == "true")
            {
                curSignInData.hasSignIn = true;
                // The value is printed back to text rather than cast: a JSON integer 3 is held as
                // a long and prints as "3", which int.Parse reads. A quoted "3" would print with
                // quotes and not parse.
                string type = JsonConvert.SerializeObject(dataData["type"]);
                curSignInData.type = int.Parse(type);
            }
            if (status.ToLower() == "false")
                curSignInData.hasSignIn = false;
            string days = JsonConvert.SerializeObject(dataData["days"]);
            curSignInData.days = int.Parse(days);
            // A new SignInData replaces the previous one on every parsed reply.
            GameManager.GetInstance().curSignInData = curSignInData;
            // The callback reports true whenever a reply was parsed; whether the user has signed
            // in is read from curSignInData.hasSignIn.
            if (requestConfigCallBack != null)
                requestConfigCallBack(true);
        }
    }

    /// <summary>
    /// 获得按钮签到/视频签本身签到
    /// </summary>
    /// <param name="requestDataCallback"></param>
    public void RequestSingIn(RequestDataCallback requestDataCallback, string videoCode)
    {
        // Returns at once; videoCode is sent with the sign-in request.
        StartCoroutine(CallPostSignIn(requestDataCallback, videoCode));
    }
    IEnumerator CallPostSignIn(RequestDataCallback requestDataCallback, string videoCode)
    {
        while (refeshing)
        {
            yield return null;
        }
        if (string.IsNullOrEmpty(token))
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "token IS Null!!!");
            yield break;
        }
        WWWForm form = new WWWForm();
        form.AddField("videoCode", videoCode);
        UnityWebRequest www = UnityWebRequest.Post(RequestSignInUrl, form);
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.SendWebRequest();
        RequestCallBackData data = new RequestCallBackData();
        if (!string.IsNullOrEmpty(www.error))
        {
            data.result = false;
            data.msg = "网络出小差！:::" + www.error;

            if (requestDataCallback != null)
                requestDataCallback(data);
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> dataJson = deserializeToDictionary(json);
            string status = dataJson["status"].ToString();
            if (status.ToLower() == "true")
            {
                data.result = true;
                // The stored sign-in state is updated only if RequestMySignInInfo has already
                // created curSignInData; otherwise the success is reported but nothing is
                // recorded.
                if (GameManager.GetInstance().curSignInData != null)
                {
                    GameManager.GetInstance().curSignInData.hasSignIn = true;
                    Dictionary<string, object> dataData = dataJson["data"] as Dictionary<string, object>;
                    string days = JsonConvert.SerializeObject(dataData["days"]);
                    GameManager.GetInstance().curSignInData.days = int.Parse(days);
                    // type is printed back to text and parsed the same way as days, so it must be
                    // a JSON integer.
                    GameManager.GetInstance().curSignInData.type = int.Parse(JsonConvert.SerializeObject(dataData["type"]));
                }
            }
            if (status.ToLower() == "false")
            {
                data.result = false;
                data.msg = "token错误！";
            }
            if (requestDataCallback != null)
                requestDataCallback(data);
        }
    }
    #endregion

    #region withDraw 提现功能

    /// <summary>
    /// userRealName defaults to empty and sourceType to "APP"; both are posted on every call.
    /// </summary>
    public void RequestWithDraw(int amount, string payType, RequestDataCallback requestDataCallback,string userRealName="", string sourceType = "APP")
    {
        StartCoroutine(CallPostWithDraw(amount, payType, requestDataCallback, userRealName,sourceType));
    }
    IEnumerator CallPostWithDraw(int amount, string payType, RequestDataCallback requestDataCallback,string name,string sourceType)
    {
        while (refeshing)
        {
            yield return null;
        }
        if (string.IsNullOrEmpty(token))
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "token IS Null!!!");
            yield break;
        }

        WWWForm form = new WWWForm();
        form.AddField("sourceType", sourceType);
        // The integer amount is sent as its decimal text, e.g. 100 as "100".
        form.AddField("amount", amount);
        form.AddField("payType", payType);
        form.AddField("userRealName", name);
        UnityWebRequest www = UnityWebRequest.Post(WithDrawUrl, form);
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.SendWebRequest();
        RequestCallBackData data = new RequestCallBackData();
        if (www.error != null)
        {
            Debug.LogError("error:" + www.error);
            data.result = false;
            data.msg = "网络出小差！:::" + www.error;
            requestDataCallback(data);
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> dataJson = deserializeToDictionary(json);
            string status = dataJson["status"].ToString();
            if (status.ToLower() == "false")
            {
                data.result = false;
                // A false status reports the server's own code and msg, unlike most requests here,
                // which put in a fixed text.
                data.code = dataJson["code"].ToString();
                data.msg = dataJson["msg"].ToString();
            }

            if (status.ToLower() == "true")
            {
                Dictionary<string, object> dataData = dataJson["data"] as Dictionary<string, object>;
                // The reply's amount becomes the new balance in curPersonCenterUserInfo, which
                // RequestUserInfo must have filled, and it must print as an integer.
                GameManager.GetInstance().curPersonCenterUserInfo.amount = int.Parse(JsonConvert.SerializeObject(dataData["amount"]));
                data.result = true;
            }

            if (requestDataCallback != null)
                requestDataCallback(data);
        }
    }

    #endregion

    //提现记录
    #region WithDrawRecord

    public void RequestWithDrawRecord(RequestDataCallback requestDataCallback)
    {
        // Returns at once; the records come back through data.param rather than through
        // GameManager.
        StartCoroutine(CallPostGetRecord(requestDataCallback));
    }
    IEnumerator CallPostGetRecord(RequestDataCallback requestDataCallback)
    {
        while (refeshing)
        {
            yield return null;
        }
        if (string.IsNullOrEmpty(token))
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "token IS Null!!!");
            yield break;
        }
        WWWForm form = new WWWForm();
        UnityWebRequest www = UnityWebRequest.Post(WithDrawRecordUrl, form);
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.SendWebRequest();
        RequestCallBackData data = new RequestCallBackData();
        // The branches are in the opposite order from the rest of the class: a null or empty error
        // is handled first as a reply.
        if (string.IsNullOrEmpty(www.error))
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> dataJson = deserializeToDictionary(json);
            string status = dataJson["status"].ToString();
            if (status.ToLower() == "true")
            {
                // data is an array, printed back to JSON text and read by LitJson into the record
                // list.
                List<WithDrawRecordData> recorded = JsonMapper.ToObject<List<WithDrawRecordData>>(JsonConvert.SerializeObject(dataJson["data"]));
                data.result = true;
                // Callers cast param back to List<WithDrawRecordData>; on failure param is left
                // unset.
                data.param = recorded;
            }
            else
            {
                data.result = false;
            }
            if (requestDataCallback != null)
                requestDataCallback(data);
        }
        else
        {
            data.result = false;
            if (requestDataCallback != null)
                requestDataCallback(data);
        }
    }


    #endregion

    //邀请码功能
    #region InvivateCode

    public void RequestPersonCenterCode(RequestDataCallback requestDataCallback)
    {
        // Returns at once; the invite data reaches GameManager.curInvitationWinData.
        StartCoroutine(CallPostCode(requestDataCallback));
    }
    IEnumerator CallPostCode(RequestDataCallback requestDataCallback)
    {
        while (refeshing)
        {
            yield return null;
        }

        if (string.IsNullOrEmpty(token))
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "token IS Null!!!");
            yield break;
        }
        WWWForm form = new WWWForm();
        UnityWebRequest www = UnityWebRequest.Post(PersonCenterInviteUrl, form);
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.SendWebRequest();
        RequestCallBackData data = new RequestCallBackData();
        if (www.error != null)
        {
            Debug.LogError("error:" + www.error);
            data.result = false;
            data.msg = "网络出小差！:::" + www.error;
            if (requestDataCallback != null)
                requestDataCallback(data);
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> dataJson = deserializeToDictionary(json);
            string status = dataJson["status"].ToString();
            if (status.ToLower() == "false")
            {
                data.result = false;
                data.msg = "token错误！";
            }
            if (status.ToLower() == "true")
            {
                data.result = true;
                // data is printed back to JSON text for LitJson to map onto InvitationWinData.
                string datas = JsonConvert.SerializeObject(dataJson["data"]);
                if (string.IsNullOrEmpty(datas))
                {
                    data.result = false;
                    data.msg = "服务器DATA数据格式错误！";
                }
                else
                {
                    InvitationWinData ivDatas = JsonMapper.ToObject<InvitationWinData>(datas);
                    if (ivDatas != null)
                    {
                        // inviterdata sits beside data at the top level of the reply, not inside
                        // it, and must be present for this branch to work.
                        Dictionary<string, object> inviterData = dataJson["inviterdata"] as Dictionary<string, object>;
                        // isbind may be a boolean or a string; both give "true" after ToString and
                        // ToLower.
                        ivDatas.isBind = inviterData["isbind"].ToString().ToLower() == "true";
                        if (ivDatas.isBind)
                        {
                            ivDatas.user_nickname = inviterData["user_nickname"].ToString();
                            ivDatas.user_headimgurl = inviterData["user_headimgurl"].ToString();
                            // friend_profit_total and level must print as integers; a JSON null
                            // would have become an empty string and make int.Parse throw.
                            ivDatas.friend_profit_total = int.Parse(inviterData["friend_profit_total"].ToString());
                            ivDatas.lv = int.Parse(inviterData["level"].ToString());
                        }
                        // Stored even when no inviter is bound, in which case the inviter fields
                        // keep whatever LitJson set.
                        GameManager.GetInstance().curInvitationWinData = ivDatas;
                    }
                }
            }
            if (requestDataCallback != null)
                requestDataCallback(data);
        }
    }

    public void RequestInquireInviter(string id, RequestDataCallback requestDataCallback)
    {
        // Returns at once; the inviter found is stored in GameManager.curMyInviterData.
        StartCoroutine(CallPostInquireInviter(id, requestDataCallback));
    }
    IEnumerator CallPostInquireInviter(string id, RequestDataCallback requestDataCallback)
    {
        while (refeshing)
        {
            yield return null;
        }
        if (string.IsNullOrEmpty(token))
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "token IS Null!!!");
            yield break;
        }
        WWWForm form = new WWWForm();
        form.AddField("share_app_id", id);
        UnityWebRequest www = UnityWebRequest.Post(PersonCenterInquireInviterUrl, form);
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.SendWebRequest();
        RequestCallBackData data = new RequestCallBackData();
        if (www.error != null)
        {
            Debug.LogError("error:" + www.error);
            data.result = false;
            data.msg = "网络出小差！:::" + www.error;
            if (requestDataCallback != null)
                requestDataCallback(data);
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> dataJson = deserializeToDictionary(json);
            string status = dataJson["status"].ToString();
            if (status.ToLower() == "false")
            {
                data.result = false;
                // On a false status msg carries the server's code, as in the WeChat login.
                data.msg = dataJson["code"].ToString();
            }
            if (status.ToLower() == "true")
            {
                // The data object is printed back to JSON text and mapped onto MyInviterData.
                GameManager.GetInstance().curMyInviterData = JsonMapper.ToObject<MyInviterData>(JsonConvert.SerializeObject(dataJson["data"]));
                data.result = true;
            }
            if (requestDataCallback != null)
                requestDataCallback(data);
        }
    }

    public void RequestBindInviter(string id, RequestDataCallback requestDataCallback)
    {
        // Returns at once; id is sent as inviter_key.
        StartCoroutine(CallPostBindInviter(id, requestDataCallback));
    }
    IEnumerator CallPostBindInviter(string id, RequestDataCallback requestDataCallback)
    {
        while (refeshing)
        {
            yield return null;
        }
        if (string.IsNullOrEmpty(token))
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "token IS Null!!!");
            yield break;
        }
        WWWForm form = new WWWForm();
        form.AddField("inviter_key", id);
        UnityWebRequest www = UnityWebRequest.Post(PersonCenterBindInviter, form);
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.SendWebRequest();
        RequestCallBackData data = new RequestCallBackData();
        if (www.error != null)
        {
            Debug.LogError("error:" + www.error);
            data.result = false;
            data.msg = "网络出小差！:::" + www.error;
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> dataJson = deserializeToDictionary(json);
            string status = dataJson["status"].ToString();
            if (status.ToLower() == "false")
            {
                data.result = false;
                // Message and code are joined with nothing between them, e.g. msg "bound" and code
                // 409 give "bound409".
                data.msg = dataJson["msg"].ToString() + dataJson["code"].ToString();
            }
            if (status.ToLower() == "true")
            {
                data.result = true;
                data.msg = dataJson["msg"].ToString();
            }
        }
        // This method calls the callback once after both branches, so the network-error path is
        // reported through the same line.
        if (requestDataCallback != null)
            requestDataCallback(data);
    }

    #endregion

    //Message
    #region Message

    //个人信息推送
    public void RequestPersonCenterMsg(RequestDataCallback requestDataCallback)
    {
        // Returns at once; the message list is stored in GameManager.curPersonCenterMsgs.
        StartCoroutine(CallPostPersonCenterMsg(requestDataCallback));
    }

    IEnumerator CallPostPersonCenterMsg(RequestDataCallback requestDataCallback)
    {
        while (refeshing)
        {
            yield return null;
        }
        if (string.IsNullOrEmpty(token))
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "token IS Null!!!");
            yield break;
        }
        WWWForm form = new WWWForm();
        UnityWebRequest www = UnityWebRequest.Post(PersonCenterUserMsg, form);
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.SendWebRequest();
        RequestCallBackData data = new RequestCallBackData();
        if (www.error != null)
        {
            Debug.LogError("error:" + www.error);
            data.result = false;
            data.msg = "网络出小差！:::" + www.error;
            requestDataCallback(data);
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> dataJson = deserializeToDictionary(json);
            string status = dataJson["status"].ToString();
            if (status.ToLower() == "false")
            {
                data.result = false;
                data.msg = "token错误！";
                if (requestDataCallback != null)
                    requestDataCallback(data);
            }
            if (status.ToLower() == "true")
            {
                data.result = true;
                Dictionary<string, object> dataData = dataJson["data"] as Dictionary<string, object>;
                // The message list sits one level down, at data.data, and is printed back to JSON
                // text for LitJson to read into PersonCenterMsg entries.
                string pushData = JsonConvert.SerializeObject(dataData["data"]);
                if (string.IsNullOrEmpty(pushData))
                    GameManager.GetInstance().curPersonCenterMsgs = null;
                else
                    GameManager.GetInstance().curPersonCenterMsgs = JsonMapper.ToObject<List<PersonCenterMsg>>(pushData);
                if (requestDataCallback != null)
                    requestDataCallback(data);
            }
        }
    }

    #endregion

    #endregion

    // Home 页面的 请求
    #region Home

    //团队
    #region Group

    public void RequestGroupWinData(RequestDataCallback requestDataCallback)
    {
        // Returns at once; the team summary reaches GameManager.curGroupWinData.
        StartCoroutine(CallPostGroupWinData(requestDataCallback));
    }
    IEnumerator CallPostGroupWinData(RequestDataCallback requestDataCallback)
    {
        while (refeshing)
        {
            yield return null;
        }
        if (string.IsNullOrEmpty(token))
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "token IS Null!!!");
            yield break;
        }

        WWWForm form = new WWWForm();
        UnityWebRequest www = UnityWebRequest.Post(GroupWinUrl, form);
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.SendWebRequest();
        RequestCallBackData data = new RequestCallBackData();
        if (www.error != null)
        {
            Debug.LogError("error:" + www.error);
            data.result = false;
            data.msg = "网络出小差！:::" + www.error;
            requestDataCallback(data);
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> dataJson = deserializeToDictionary(json);
            string status = dataJson["status"].ToString();
            if (status.ToLower() == "false")
            {
                data.result = false;
                data.msg = "token错误！";
                if (requestDataCallback != null)
                    requestDataCallback(data);
            }
            if (status.ToLower() == "true")
            {
                GameManager.GetInstance().curGroupWinData = JsonMapper.ToObject<GroupWinData>(JsonConvert.SerializeObject(dataJson["data"]));
                // The result follows whether LitJson produced an object; only then is inviterdata
                // read.
                data.result = GameManager.GetInstance().curGroupWinData != null;
                if (!data.result)
                {
                    data.msg = "服务器DATA数据格式错误！";
                }
                else
                {
                    Dictionary<string, object> dataData = dataJson["inviterdata"] as Dictionary<string, object>;
                    // inviterdata.isbind, a boolean or a string, chooses between marking the team
                    // unbound and copying the inviter's avatar, name, friend count and profit.
                    if (dataData["isbind"].ToString().ToLower() == "false")
                    {
                        GameManager.GetInstance().curGroupWinData.isBind = false;
                    }
                    if (dataData["isbind"].ToString().ToLower() == "true")
                    {
                        GameManager.GetInstance().curGroupWinData.isBind = true;
                        GameManager.GetInstance().curGroupWinData.headUrl = dataData["user_headimgurl"].ToString();
                        GameManager.GetInstance().curGroupWinData.name = dataData["user_nickname"].ToString();
                        // friends and friend_profit_total must print as integers or int.Parse
                        // throws.
                        GameManager.GetInstance().curGroupWinData.friendNum = int.Parse(dataData["friends"].ToString());
                        GameManager.GetInstance().curGroupWinData.totalProfit = int.Parse(dataData["friend_profit_total"].ToString());
                    }
                }
                if (requestDataCallback != null)
                    requestDataCallback(data);
            }
        }
    }

    public void RequestGroupFriendsData(RequestDataCallback requestDataCallback)
    {
        // Returns at once; both friend lists reach GameManager.
        StartCoroutine(CallPostGroupFriends(requestDataCallback));
    }
    IEnumerator CallPostGroupFriends(RequestDataCallback requestDataCallback)
    {
        while (refeshing)
        {
            yield return null;
        }
        if (string.IsNullOrEmpty(token))
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "token IS Null!!!");
            yield break;
        }

        WWWForm form = new WWWForm();
        UnityWebRequest www = UnityWebRequest.Post(GroupFriendsUrl, form);
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.SendWebRequest();
        RequestCallBackData data = new RequestCallBackData();
        if (www.error != null)
        {
            Debug.LogError("error:" + www.error);
            data.result = false;
            data.msg = "网络出小差！:::" + www.error;
            requestDataCallback(data);
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> dataJson = deserializeToDictionary(json);
            string status = dataJson["status"].ToString();
            if (status.ToLower() == "false")
            {
                data.result = false;
                data.msg = "token错误！";
                if (requestDataCallback != null)
                    requestDataCallback(data);
            }
            if (status.ToLower() == "true")
            {
                data.result = true;
                Dictionary<string, object> dataData = dataJson["data"] as Dictionary<string, object>;
                // parents fills the direct friends list and grandpa the diffuse one; each is
                // printed back to JSON text and read by LitJson into a list that replaces the
                // previous one.
                string directFriends = JsonConvert.SerializeObject(dataData["parents"]);
                string diffuseFriends = JsonConvert.SerializeObject(dataData["grandpa"]);
                if (!string.IsNullOrEmpty(directFriends))
                    GameManager.GetInstance().curDirectFriends = JsonMapper.ToObject<List<GroupFriendsData>>(directFriends);
                if (!string.IsNullOrEmpty(diffuseFriends))
                    GameManager.GetInstance().curDiffuseFriends = JsonMapper.ToObject<List<GroupFriendsData>>(diffuseFriends);
                if (requestDataCallback != null)
                    requestDataCallback(data);
            }
        }
    }

    // 广告视屏
    public void RequestExpressRewardAd(int type, string code, RequestDataCallback requestConfigCallBack)
    {
        // Returns at once; type and code are sent to create the rewarded video ad.
        StartCoroutine(CallPostExpressRewardAd(type, code, requestConfigCallBack));
    }

    IEnumerator CallPostExpressRewardAd(int type, string code, RequestDataCallback requestConfigCallBack)
    {
        while (refeshing)
        {
            yield return null;
        }
        // Here an empty token only logs, with no dialog and no callback.
        if (string.IsNullOrEmpty(token))
        {
            Debug.LogError(token);
            yield break;
        }

        WWWForm form = new WWWForm();
        form.AddField("type", type);
        form.AddField("code", code);
        UnityWebRequest www = UnityWebRequest.Post(ExpressRewardAdUrl, form);
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.SendWebRequest();
        RequestCallBackData data = new RequestCallBackData();
        if (www.error != null)
        {
            Debug.LogError("error:" + www.error);
            data.result = false;
            data.msg = "网络出小差！:::" + www.error;
            requestConfigCallBack(data);
        }
        else
        {
            string json = www.downloadHandler.text;
            Debug.LogError("激励视屏广告创建返回数据" + json);
            Dictionary<string, object> dataJson = deserializeToDictionary(json);
            string status = dataJson["status"].ToString();
            if (status.ToLower() == "false")
            {
                data.result = false;
                // A false status takes the server's msg text.
                data.msg = dataJson["msg"].ToString();
                if (requestConfigCallBack != null)
                    requestConfigCallBack(data);
            }
            if (status.ToLower() == "true")
            {
                data.result = true;
                Dictionary<string, object> dataData = dataJson["data"] as Dictionary<string, object>;
                if (dataData == null)
                {
                    data.result = false;
                    data.msg = "服务器DATA数据格式错误！";
                }
                else
                {
                    // ConsverExpressRewardAdData reports whether it could read the data; its false
                    // becomes a failure with a conversion message.
                    bool expressReward = GameManager.GetInstance().ConsverExpressRewardAdData(JsonConvert.SerializeObject(dataData));
                    if (expressReward)
                    {
                        data.result = expressReward;
                    }
                    else
                    {
                        data.result = false;
                        data.msg = "配置表转换错误！";
                    }
                }
                if (requestConfigCallBack != null)
                    requestConfigCallBack(data);
            }
        }
    }

    /// <summary>
    /// 请求广告成功回调
    /// </summary>
    /// <param name="code"></param>
    /// <param name="requestConfigCallBack"></param>
    public void RequestCheckAD(string code, RequestDataCallback requestConfigCallBack)
    {
        // Returns at once; code is the one sent when the ad was created.
        StartCoroutine(CallPostCheckAD(code, requestConfigCallBack));
    }
    IEnumerator CallPostCheckAD(string code,RequestDataCallback requestConfigCallBack)
    {
        while (refeshing)
        {
            yield return null;
        }
        if (string.IsNullOrEmpty(token))
        {
            // As in ad creation, an empty token only logs and ends the coroutine without a
            // callback.
            Debug.LogError(token);
            yield break;
        }
        WWWForm form = new WWWForm();
        form.AddField("code", code);
        UnityWebRequest www = UnityWebRequest.Post(CheckADUrl, form);
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.SendWebRequest();
        RequestCallBackData data = new RequestCallBackData();
        if (www.error != null)
        {
            Debug.Log("error:" + www.error);
            data.result = false;
            data.msg = "网络出小差！:::" + www.error;
            requestConfigCallBack(data);
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> dataJson = deserializeToDictionary(json);
            string status = dataJson["status"].ToString();
            if (status.ToLower() == "false")
            {
                data.result = false;
                data.msg = dataJson["msg"].ToString();
                if (requestConfigCallBack != null)
                    requestConfigCallBack(data);
            }
            if (status.ToLower() == "true")
            {
                // Success carries no data; only result is set.
                data.result = true;
                if (requestConfigCallBack != null)
                    requestConfigCallBack(data);
            }
        }
    }
    #endregion

    #region Dividend

    /// <summary>
    /// 获得分红
    /// </summary>
    /// <param name="requestDataCallback"></param>
    public void RequestGetDiVidend(RequestDataCallback requestDataCallback)
    {
        // Returns at once; only the status of the reply is used.
        StartCoroutine(CallPostGetDiVidend(requestDataCallback));
    }
    IEnumerator CallPostGetDiVidend(RequestDataCallback requestDataCallback)
    {
        while (refeshing)
        {
            yield return null;
        }
        if (string.IsNullOrEmpty(token))
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "token IS Null!!!");
            yield break;
        }

        WWWForm form = new WWWForm();
        UnityWebRequest www = UnityWebRequest.Post(GetDiVidendUrl, form);
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.SendWebRequest();
        RequestCallBackData data = new RequestCallBackData();
        if (www.error != null)
        {
            Debug.LogError("error:" + www.error);
            data.result = false;
            data.msg = "网络出小差！:::" + www.error;
            if (requestDataCallback != null)
                requestDataCallback(data);
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> dataJson = deserializeToDictionary(json);
            string status = dataJson["status"].ToString();
            if (status.ToLower() == "false")
            {
                data.result = false;
                data.msg = "token错误！";
            }
            // Nothing from the reply is stored; the callback only learns whether the exchange
            // succeeded.
            if (status.ToLower() == "true")
            {
                data.result = true;
            }
            if (requestDataCallback != null)
                requestDataCallback(data);
        }
    }

    /// <summary>
    /// 获得分红详情
    /// </summary>
    /// <param name="requestDataCallback"></param>
    public void RequestDividendDetails(RequestDataCallback requestDataCallback)
    {
        // Returns at once; the dividend details reach GameManager.curRedMineData.
        StartCoroutine(CallPostDvdDetails(requestDataCallback));
    }
    IEnumerator CallPostDvdDetails(RequestDataCallback requestDataCallback)
    {
        while (refeshing)
        {
            yield return null;
        }
        if (string.IsNullOrEmpty(token))
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "token IS Null!!!");
            yield break;
        }

        WWWForm form = new WWWForm();
        UnityWebRequest www = UnityWebRequest.Post(DiVidendDetailsUrl, form);
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.SendWebRequest();
        RequestCallBackData data = new RequestCallBackData();
        if (www.error != null)
        {
            Debug.LogError("error:" + www.error);
            data.result = false;
            data.msg = "网络出小差！:::" + www.error;
            if (requestDataCallback != null)
                requestDataCallback(data);
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> dataJson = deserializeToDictionary(json);
            string status = dataJson["status"].ToString();
            if (status.ToLower() == "false")
            {
                data.result = false;
                data.msg = "token错误！";
            }
            if (status.ToLower() == "true")
            {
                data.result = true;
                Dictionary<string, object> dataData = dataJson["data"] as Dictionary<string, object>;
                // The data section holds three parts: RedPackeMine mapped onto the main object,
                // MyRedPackeMine an integer set on it, and Users a list of UserRedMineInfo.
                RedPackeMineData redMDatas = JsonMapper.ToObject<RedPackeMineData>(JsonConvert.SerializeObject(dataData["RedPackeMine"]));
                if (redMDatas == null)
                {
                    data.result = false;
                    data.msg = "服务器DATA数据格式错误！";
                }
                else
                {
                    // MyRedPackeMine is printed back to text and parsed, so it must be a JSON
                    // integer.
                    redMDatas.MyRedPackeMine = int.Parse(JsonConvert.SerializeObject(dataData["MyRedPackeMine"]));
                    string users = JsonConvert.SerializeObject(dataData["Users"]);
                    if (!string.IsNullOrEmpty(users))
                    {
                        redMDatas.redMineUserInfos = JsonMapper.ToObject<List<UserRedMineInfo>>(users);
                    }
                    GameManager.GetInstance().curRedMineData = redMDatas;
                }
            }
            if (requestDataCallback != null)
                requestDataCallback(data);
        }
    }

    #endregion
    #endregion

    //自动卖出相关的请求
    #region AutoSell

    /// <summary>
    /// 获得自动卖出次数
    /// </summary>
    /// <param name="requestDataCallback"></param>
    public void RequestAutoSellTimes(RequestDataCallback requestDataCallback)
    {
        // Returns at once; the count and code are stored on GameManager.userData.
        StartCoroutine(CallPostAutoSellTimes(requestDataCallback));
    }
    IEnumerator CallPostAutoSellTimes(RequestDataCallback requestDataCallback)
    {
        while (refeshing)
        {
            yield return null;
        }
        if (string.IsNullOrEmpty(token))
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "token IS Null!!!");
            yield break;
        }

        WWWForm form = new WWWForm();
        UnityWebRequest www = UnityWebRequest.Post(AutoSellTimesUrl, form);
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.SendWebRequest();
        RequestCallBackData data = new RequestCallBackData();
        if (www.error != null)
        {
            data.result = false;
            data.msg = "网络出小差！:::" + www.error;
            if (requestDataCallback != null)
                requestDataCallback(data);
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> dataJson = deserializeToDictionary(json);
            // data is taken before status, so a false status and a missing data object can be told
            // apart below; a false status takes the server's msg.
            Dictionary<string, object> dataData = dataJson["data"] as Dictionary<string, object>;
            if (dataJson["status"].ToString().ToLower() == "false")
            {
                data.result = false;
                data.msg = dataJson["msg"].ToString();
            }
            else if (dataData == null)
            {
                data.result = false;
                data.msg = "服务器DATA数据格式错误！";
            }
            else
            {
                // AutomaticSale must print as an integer; it and code are stored on userData.
                GameManager.GetInstance().userData.AutomaticSale = int.Parse(dataData["AutomaticSale"].ToString());
                GameManager.GetInstance().userData.autoSellCode = dataData["code"].ToString();
                data.result = true;
            }

            if (requestDataCallback != null)
                requestDataCallback(data);
        }
    }

    #endregion

    //每日任务相关的请求
    #region DailyTask

    #region 加速(免费)

    /// <summary>
    /// 加速
    /// </summary>
    /// <param name="requestDataCallback"></param>
    public void RequestCreatFreeAccelerate(RequestDataCallback requestDataCallback)
    {
        // Returns at once; the reply's code, free flag and ttl are written onto
        // UIbtnManager.instance.
        StartCoroutine(CallCreatFreeAccelerate(requestDataCallback));
    }
    IEnumerator CallCreatFreeAccelerate(RequestDataCallback requestDataCallback)
    {
        while (refeshing)
        {
            yield return null;
        }
        if (string.IsNullOrEmpty(token))
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "token IS Null!!!");
            yield break;
        }

        WWWForm form = new WWWForm();
        UnityWebRequest www = UnityWebRequest.Post(CreatFreeAccelerateUrl, form);
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.SendWebRequest();
        RequestCallBackData data = new RequestCallBackData();
        if (www.error != null)
        {
            Debug.LogError("error:" + www.error);
            data.result = false;
            data.msg = "网络出小差！:::" + www.error;
            requestDataCallback(data);
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> dataJson = deserializeToDictionary(json);
            string status = dataJson["status"].ToString();
            if (status.ToLower() == "false")
            {
                data.result = false;
                data.msg = "token错误！";
                if (requestDataCallback != null)
                    requestDataCallback(data);
            }
            if (status.ToLower() == "true")
            {
                data.result = true;
                Dictionary<string, object> dataData = dataJson["data"] as Dictionary<string, object>;
                // Sets three fields on UIbtnManager.instance: the code that
                // RequestReceiveFreeAccelerate later sends, whether this one is free (any nonzero
                // isFree, e.g. 1, gives true) and the ttl value.
                UIbtnManager.instance.freeAccelerateCode = dataData["code"].ToString();
                UIbtnManager.instance.isFirstFree = int.Parse(dataData["isFree"].ToString()) != 0;
                // ttl must print as an integer or int.Parse throws before the callback.
                UIbtnManager.instance.freeAccelerateTime = int.Parse(dataData["ttl"].ToString());
                if (requestDataCallback != null)
                    requestDataCallback(data);
            }
        }
    }

    /// <summary>
    /// 获取加速奖励CreatFreeAccelerate
    /// </summary>
    /// <param name="code"></param>
    /// <param name="requestDataCallback"></param>
    public void RequestReceiveFreeAccelerate(string code,RequestDataCallback requestDataCallback)
    {
        // Takes the code stored by RequestCreatFreeAccelerate.
        StartCoroutine(CallReceiveFreeAccelerate(code,requestDataCallback));
    }
    IEnumerator CallReceiveFreeAccelerate(string code, RequestDataCallback requestDataCallback)
    {
        while (refeshing)
        {
            yield return null;
        }
        if (string.IsNullOrEmpty(token))
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "token IS Null!!!");
            yield break;
        }

        WWWForm form = new WWWForm();
        form.AddField("code", code);
        UnityWebRequest www = UnityWebRequest.Post(ReceiveFreeAccelerateUrl, form);
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.SendWebRequest();
        RequestCallBackData data = new RequestCallBackData();
        if (www.error != null)
        {
            Debug.LogError("error:" + www.error);
            data.result = false;
            data.msg = "网络出小差！:::" + www.error;
            requestDataCallback(data);
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> dataJson = deserializeToDictionary(json);
            string status = dataJson["status"].ToString();
            if (status.ToLower() == "false")
            {
                data.result = false;
                data.msg = "token错误！";
                if (requestDataCallback != null)
                    requestDataCallback(data);
            }
            if (status.ToLower() == "true")
            {
                data.result = true;
                Dictionary<string, object> dataData = dataJson["data"] as Dictionary<string, object>;
                // Only the new ttl is taken from the collect reply and replaces the one set at
                // creation.
                UIbtnManager.instance.freeAccelerateTime = int.Parse(dataData["ttl"].ToString());
                if (requestDataCallback != null)
                    requestDataCallback(data);
            }
        }
    }
    #endregion

    /// <summary>
    /// 更新看视频得到金币的收获
    /// </summary>
    public void RequestVideosMoney(RequestDataCallback requestDataCallback)
    {
        // Returns at once; the reply goes to GameManager.ConsverVideosMoney.
        StartCoroutine(CallVideosMoney(requestDataCallback));
    }
    IEnumerator CallVideosMoney(RequestDataCallback requestDataCallback)
    {
        while (refeshing)
        {
            yield return null;
        }
        if (string.IsNullOrEmpty(token))
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "token IS Null!!!");
            yield break;
        }

        WWWForm form = new WWWForm();
        UnityWebRequest www = UnityWebRequest.Post(VideosMoneyUrl, form);
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.SendWebRequest();
        RequestCallBackData data = new RequestCallBackData();
        if (www.error != null)
        {
            Debug.LogError("error:" + www.error);
            data.result = false;
            data.msg = "网络出小差！:::" + www.error;
            requestDataCallback(data);
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> dataJson = deserializeToDictionary(json);
            string status = dataJson["status"].ToString();
            if(status.ToLower() == "false")
            {
                data.result = false;
                data.msg = dataJson["msg"].ToString();
                if (requestDataCallback != null)
                    requestDataCallback(data);
            }
            if (status.ToLower() == "true")
            {
                data.result = true;
                Dictionary<string, object> dataData = dataJson["data"] as Dictionary<string, object>;
                // The data section, as JSON text, goes to ConsverVideosMoney before the callback
                // reports success.
                GameManager.GetInstance().ConsverVideosMoney(JsonConvert.SerializeObject(dataData));
                if (requestDataCallback != null)
                    requestDataCallback(data);
            }
        }
    }

    /// <summary>
    /// 更新任务进度列表
    /// </summary>
    public void RequestTaskProgressList(RequestDataCallback requestDataCallback)
    {
        // Returns at once; the reply goes to GameManager.ConsverTaskProgress.
        StartCoroutine(CallTaskProgressList(requestDataCallback));
    }
    IEnumerator CallTaskProgressList(RequestDataCallback requestDataCallback)
    {
        while (refeshing)
        {
            yield return null;
        }
        if (string.IsNullOrEmpty(token))
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "token IS Null!!!");
            yield break;
        }

        WWWForm form = new WWWForm();
        UnityWebRequest www = UnityWebRequest.Post(TaskProgressListUrl, form);
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.SendWebRequest();
        RequestCallBackData data = new RequestCallBackData();
        if (www.error != null)
        {
            Debug.LogError("error:" + www.error);
            data.result = false;
            data.msg = "网络出小差！:::" + www.error;
            requestDataCallback(data);
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> dataJson = deserializeToDictionary(json);
            string status = dataJson["status"].ToString();
            if (status.ToLower() == "false")
            {
                data.result = false;
                data.msg = dataJson["msg"].ToString();
                if (requestDataCallback != null)
                    requestDataCallback(data);
            }
            if (status.ToLower() == "true")
            {
                data.result = true;
                Dictionary<string, object> dataData = dataJson["data"] as Dictionary<string, object>;
                // The task list data, as JSON text, goes to ConsverTaskProgress before the
                // callback.
                GameManager.GetInstance().ConsverTaskProgress(JsonConvert.SerializeObject(dataData));
                if (requestDataCallback != null)
                    requestDataCallback(data);
            }
        }
    }
    #endregion
    
    //幸运转盘
    #region TurntableLuck

    /// <summary>
    /// 开始
    /// </summary>
    public void RequestTurntableStart(RequestDataCallback requestDataCallback)
    {
        // Returns at once; the wheel data reaches GameManager.curStartTurntableDatas.
        StartCoroutine(CallTurntableStart(requestDataCallback));
    }
    IEnumerator CallTurntableStart(RequestDataCallback requestDataCallback)
    {
        while (refeshing)
        {
            yield return null;
        }
        if (string.IsNullOrEmpty(token))
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "token IS Null!!!");
            yield break;
        }

        WWWForm form = new WWWForm();
        UnityWebRequest www = UnityWebRequest.Post(TurntableStartUrl, form);
        www.SetRequestHeader("Authorization", "Bearer " + token);
        yield return www.SendWebRequest();
        RequestCallBackData data = new RequestCallBackData();
        if (www.error != null)
        {
            Debug.LogError("error:" + www.error);
            data.result = false;
            data.msg = "网络出小差！:::" + www.error;
            requestDataCallback(data);
        }
        else
        {
            string json = www.downloadHandler.text;
            Dictionary<string, object> dataJson = deserializeToDictionary(json);
            string status = dataJson["status"].ToString();
            if (status.ToLower() == "false")
            {
                data.result = false;
                data.msg = dataJson["msg"].ToString();
                if (requestDataCallback != null)
                    requestDataCallback(data);
            }
            if (status.ToLower() == "true")
            {
                data.result = true;
                string list = JsonConvert.SerializeObject(dataJson["data"]);
                // data is printed back to JSON text and mapped by LitJson onto StartTurntableData,
                // replacing the previous value.
                GameManager.GetInstance().curStartTurntableDatas = JsonMapper.ToObject<StartTurntableData>(list);
                if (requestDataCallback != null)
                    requestDataCallback(data);
            }
        }
    }
    private void RequestTurntableLottery(RequestDataCallback requestDataCallback)
    {
        
    }

    private void RequestTurntableAccelerate(RequestDataCallback requestDataCallback)
    {

    }
    #endregion

    void Update()
    {
        // The countdown runs only after a login or a successful refresh, and pauses while a
        // refresh is in flight.
        if (timerSwitch && !refeshing)
        {
            times += Time.deltaTime;
            // Once a full second has built up, times goes back to zero and the lifetime drops by
            // one. The part above one second is lost, e.g. 1.02 becomes 0, so the count runs a
            // little slower than real time.
            if (times >= 1)
            {
                times = 0;
                refesh_time--;
            }
            // Checked on every frame, not only on a tick. The first call sets refeshing, which
            // turns this block off until the refresh ends, so only one refresh starts at a time.
            if (refesh_time <= 600)
            {
                RequestRefeshToken(null);
            }
        }
    }
}
