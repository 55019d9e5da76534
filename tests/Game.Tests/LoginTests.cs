// Issue 5: the start and the login screen's jobs, through the start's scenes and typed commands;
// then the rules they rest on: the saves (issue 3) and SeverAPI's requests against the server (issue 4).
using Tools;
using UnityEngine;
using UnityEngine.UI;

public class LoginTests
{
    /// <summary>
    /// Presses OK on the agreement window; tests send it before clicking WeChat, which otherwise
    /// only shows a prompt.
    /// </summary>
    const string Agree = "click UI/tooltip/AgreementWin(Clone)/bg/bg/okBtn";

    /// <summary>
    /// Colour of the WeChat button's image; the tests expect gray before the agreement and another
    /// colour after it.
    /// </summary>
    static Color WeChatColor() => GameObject.Find("login").transform.Find("bg/wxbtn").GetComponent<Image>().color;

    /// <summary>
    /// Polls the main tree until the text appears; the result says whether it did.
    /// </summary>
    static bool Shown(string text) => Play.Until(() => Play.Tree("main").Contains(text));

    /// <summary>
    /// Each line must be found in the log after the end of the previous match. With lines "A", "B"
    /// and the log "B-A-B", A is found at 2, the search for B starts at 3 and finds it at 4, so the
    /// check passes; the B before A would not have counted.
    /// </summary>
    static void AssertInOrder(params string[] lines)
    {
        int at = 0;
        foreach (var l in lines)
        {
            int i = Play.Output.IndexOf(l, at);
            Assert.True(i >= 0, "missing or out of order: " + l);
            at = i + l.Length;
        }
    }

    [Fact]
    public void FirstStartAgreementEnablesWeChatAndIsKept()
    {
        Play.Start();
        Play.Wait(0.2f);
        Assert.Contains("AgreementWin(Clone) [AgreeWin]", Play.Tree("UI/tooltip"));
        Assert.Equal(Color.gray, WeChatColor());
        Assert.DoesNotContain("tab1", Play.Tree("login"));
        Assert.DoesNotContain("show", Play.Tree("login")); // the busy mark waits for a request
        Play.Do(Agree);
        Assert.DoesNotContain("AgreementWin", Play.Tree("UI/tooltip"));
        Assert.NotEqual(Color.gray, WeChatColor());
        Assert.Contains("tab1", Play.Tree("login"));

        // Restarts the game but keeps the saves on disk, so the agreement given above is read
        // back.
        Play.Start(keepSaves: true);
        Play.Wait(0.2f);
        Assert.DoesNotContain("AgreementWin", Play.Tree("UI/tooltip"));
        Assert.NotEqual(Color.gray, WeChatColor());
        Assert.DoesNotContain("weiLogin", Play.Output); // agreed, but no token yet: no automatic login
    }

    [Fact]
    public void AgreementAndPrivacyPagesOpenAndCloseOnTheLoginScreen()
    {
        Play.Start();
        Play.Wait(0.2f);
        Play.Do(Agree);
        // Each pair is a button under the login text and the page it opens, checked as a
        // PlayingWin under the tooltip.
        foreach (var (btn, page) in new[] { ("btn1", "SuggestTxt(Clone)"), ("btn2", "PrivacyTxt(Clone)") })
        {
            Play.Do("click login/bg/des/des/" + btn);
            Play.Wait(0.3f); // past PlayingWin's banner delay
            Assert.Contains(page + " [PlayingWin]", Play.Tree("UI/tooltip"));
            Play.Do("click UI/tooltip/" + page + "/tabBg/returnBtn/btn");
            Assert.DoesNotContain(page, Play.Tree("UI/tooltip"));
        }
        Assert.DoesNotContain("[exception]", Play.Output);
        // No exception and no advert are logged while these pages open and close.
        Assert.DoesNotContain("[ad]", Play.Output);
    }

    [Fact]
    public void WeChatLoginLoadsTheGameWithGoldAndLevel()
    {
        // Plays a WeChat login whose grant code is the given text; the code shows in the log after
        // WXAuthCallback, and each test uses its own.
        Play.Login("h5-first");
        // The steps of a login, in order: the native WeChat call, the grant callback, the app
        // login reply, the game config, the user data, then the loginSuccess event.
        AssertInOrder("[native] weiLogin", "WXAuthCallback.h5-first", "AppLoginCallBack is  true!",
            "RequestGameConfigBack ___data.result=True", "RequestUserDataBack ___data.result=True", "[event] loginSuccess");
        Assert.Equal("game", GTSceneManager.Instance.currentScene);
        string main = Play.Tree("main");
        Assert.Contains("lv [Text \"Lv.1\"]", main);
        // A new player: level 1, with 0 gold of the 150 needed to level up.
        Assert.Contains("levelUpShowMoney [Text \"0/150\"]", main);
        Assert.Null(GameObject.Find("login"));
        Assert.DoesNotContain("[exception]", Play.Output);
    }

    [Fact]
    public void NextStartLogsInByRefreshWithoutWeChat()
    {
        Play.Login("h5-again");
        bool sold = false;
        SeverAPI.Instance.RequestSellData(ok => sold = ok); // 50 gold at level 1, kept by the server
        Assert.True(Play.Until(() => sold));

        Play.Start(keepSaves: true);
        // The 50 gold from the sale before the restart comes back from the server, so the refresh
        // logged in as the same player.
        Assert.True(Shown("levelUpShowMoney [Text \"50/150\"]"));
        AssertInOrder("请求刷新", "refesh=True", "[event] loginSuccess");
        Assert.DoesNotContain("weiLogin", Play.Output);
        Assert.DoesNotContain("AgreementWin", Play.Output);

        // Near the token's end its refresh is refused (the refresh token expired): later requests still go.
        SeverAPI.Instance.refesh_token = "expired";
        // refesh_time is private, so reflection sets it; 600 is the value the comment above calls
        // near the token's end.
        typeof(SeverAPI).GetField("refesh_time", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(SeverAPI.Instance, 600);
        Assert.True(Play.Saw("status:False"));
        RequestCallBackData info = null;
        SeverAPI.Instance.RequestUserInfo(d => info = d);
        Assert.True(Play.Until(() => info != null));
        // The access token still in use keeps working after the refused refresh.
        Assert.True(info.result);
    }

    [Fact]
    public void WeChatAsksToAgreeFirstAndVersionFailureRetriesOnOk()
    {
        Play.Start();
        Play.Wait(0.2f);
        Play.Do("click login/bg/wxbtn");
        // Before the agreement, the WeChat button only shows the prompt under the tooltip and
        // makes no native call.
        Assert.Contains("请同意闪金大亨《用户协议》《隐私协议》！", Play.Tree("UI/tooltip"));
        Assert.DoesNotContain("weiLogin", Play.Output);

        // Kept so the finally block can restore it and the later steps reach the server again.
        string server = Environment.GetEnvironmentVariable("GAME_SERVER");
        try
        {
            // SeverAPI now posts to an address nothing answers at, so the request fails with
            // Cannot connect.
            Environment.SetEnvironmentVariable("GAME_SERVER", Play.FreeAddress());
            Play.Do(Agree, "click login/bg/wxbtn");
            Assert.True(Play.Saw("Error:Cannot connect"));
            Play.Wait(0.1f);
            Assert.Contains("DialogOK(Clone) [GTDialog]", Play.Tree("UI/tooltip"));
            // While the failure dialog is up, the WeChat button is gone from the login screen.
            Assert.DoesNotContain("wxbtn", Play.Tree("login"));
        }
        finally { Environment.SetEnvironmentVariable("GAME_SERVER", server); }
        // The server is back: pressing OK on the dialog retries and reaches the native WeChat
        // call.
        Play.Do("click UI/tooltip/DialogOK(Clone)/show/ok");
        Assert.True(Play.Saw("[native] weiLogin"));
    }

    [Fact]
    public void AFailedWeChatGrantLetsTheNextClickAskAgain()
    {
        Play.Start();
        Play.Wait(0.2f);
        Play.Do(Agree, "click login/bg/wxbtn");
        Assert.True(Play.Saw("[native] weiLogin"));
        Play.Do("send Social LoginCallback"); // the grant failed: no code
        Play.Wait(11); // past the login's 10 s: no "server busy" for a login that already failed
        Assert.DoesNotContain("服务器繁忙", Play.Tree("UI/tooltip"));
        Play.Do("click login/bg/wxbtn");
        // Splitting on the marker gives one more part than there are matches: 3 parts means two
        // native calls, one per click.
        Assert.True(Play.Until(() => Play.Output.Split("[native] weiLogin").Length == 3));

        string server = Environment.GetEnvironmentVariable("GAME_SERVER");
        Environment.SetEnvironmentVariable("GAME_SERVER", Play.FreeAddress()); // the login request fails
        try
        {
            Play.Do("send Social LoginCallback h12-retry");
            // A grant code that reaches a failing login request shows the login failure text in
            // the tooltip.
            Assert.True(Play.Until(() => Play.Tree("UI/tooltip").Contains("登录失败!")));
        }
        finally { Environment.SetEnvironmentVariable("GAME_SERVER", server); }
        // As after the failed grant, no busy message follows the failed request once its 10 s have
        // passed.
        Play.Wait(11);
        Assert.DoesNotContain("服务器繁忙", Play.Tree("UI/tooltip"));
        Play.Do("click login/bg/wxbtn");
        Assert.True(Play.Until(() => Play.Output.Split("[native] weiLogin").Length == 4));
        Play.Do("send Social LoginCallback h12-retry");
        // With the server back, the same grant code logs in and the game shows level 1.
        Assert.True(Shown("Lv.1"));
    }

    // Loading the login scene again (as logging out does) keeps one of each object kept across
    // scenes, starts the SDKs once and reports the load once; a scene manager asked for before
    // any Start still loads and reports.
    [Fact]
    public void ReloadingTheLoginSceneKeepsOneOfEachKeptObjectAndReportsTheLoadOnce()
    {
        Play.Start();
        // Clears GTSceneManager's private static _instance by reflection, so the next Instance
        // call makes a manager that no Start has run on yet.
        typeof(GTSceneManager).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        var loaded = new List<string>();
        GTSceneManager.Instance.loadSceneComlete += loaded.Add;
        Play.Wait(0.2f);
        Assert.Empty(loaded);
        GTSceneManager.Instance.EnterScene("loginScene");
        Play.Wait(0.5f);
        Assert.Equal(new[] { "loginScene" }, loaded);
        // The whole tree, one object per line; each kept object's name must begin exactly one
        // line, followed by its bracketed components.
        var roots = Play.Tree().Split('\n');
        foreach (var kept in new[] { "UI", "SeverAPI", "Social", "UmengGame", "EmployeeManager" })
            Assert.Single(roots, l => l.StartsWith(kept + " ["));
        // Each SDK's start line appears once in the log, even though the login scene has loaded
        // twice.
        Assert.Single(Play.Output.Split('\n'), l => l.Contains("start init UMeng"));
        Assert.Single(Play.Output.Split('\n'), l => l.Contains("appsflyer init"));
        Assert.Contains("AgreementWin(Clone)", Play.Tree("UI/tooltip"));
    }

    // Issue 3: a reply's text fills its record and flag; "null" leaves the record and lowers the flag.
    [Fact]
    public void ConsverUserDataFillsRecordAndFlag()
    {
        Play.Start();
        var gm = GameManager.GetInstance();
        gm.ConsverUserData("{\"level\":3,\"gold\":120,\"amount\":45,\"autoSellCode\":\"a1\"}");
        Assert.True(gm.userDataComple);
        Assert.Equal((3, 120, 45, "a1"), (gm.userData.level, gm.userData.gold, gm.userData.amount, gm.userData.autoSellCode));
        gm.ConsverUserData("null");
        Assert.False(gm.userDataComple);
        Assert.Equal(3, gm.userData.level);
    }

    // Issue 3: saves go through FileManager encrypted, and read back; a missing save reads as null.
    [Fact]
    public void SavesAreEncryptedOnDiskAndReadBack()
    {
        Play.Start();
        UserDataPrefs.SaveSingData(new LoginData { token = "tok-h5", nickName = "矿工", defaultAgree = true }, "h5save.txt");
        // The raw file at UserDataPath plus the name holds neither the value nor the key name, so
        // the whole JSON text is encrypted, not just its values.
        string raw = File.ReadAllText(GamePath.Instance.UserDataPath + "h5save.txt");
        Assert.DoesNotContain("tok-h5", raw);
        Assert.DoesNotContain("token", raw);
        var back = UserDataPrefs.ReadSingleData<LoginData>("h5save.txt");
        Assert.Equal(("tok-h5", "矿工", true), (back.token, back.nickName, back.defaultAgree));
        Assert.Null(UserDataPrefs.ReadSingleData<LoginData>("none.txt"));
    }

    // Issue 4: refusals from the server reach the callbacks with status false.
    [Fact]
    public void BadTokenAndWithdrawWithoutBalanceAreRefused()
    {
        Play.Login("h5-refused");
        string token = SeverAPI.Instance.token;
        RequestCallBackData info = null, draw = null;
        // A bad token is used for three requests; the real one goes back before the withdrawal.
        SeverAPI.Instance.token = "not-a-token";
        SeverAPI.Instance.RequestUserInfo(d => info = d);
        Assert.True(Play.Until(() => info != null));
        Assert.False(info.result);
        Assert.Equal("token错误！", info.msg);
        bool? adverts = null;
        RequestCallBackData autoSell = null;
        SeverAPI.Instance.RequestChannelAdvert("channel_1", ok => adverts = ok);
        SeverAPI.Instance.RequestAutoSellTimes(d => autoSell = d);
        Assert.True(Play.Until(() => adverts != null && autoSell != null));
        // RequestChannelAdvert reports only success or failure; RequestAutoSellTimes passes the
        // whole reply, whose msg is checked.
        Assert.False(adverts);
        Assert.False(autoSell.result);
        Assert.Equal("token", autoSell.msg);

        SeverAPI.Instance.token = token;
        // A player without balance is refused the 2000 withdrawal with code 7010.
        SeverAPI.Instance.RequestWithDraw(2000, "Payment", d => draw = d);
        Assert.True(Play.Until(() => draw != null));
        Assert.False(draw.result);
        Assert.Equal("7010", draw.code);
    }

    // Issue 4: a crit sale and a normal one pay for the level-up; GameManager keeps each reply.
    [Fact]
    public void SellThenLevelUpFillGameManagerRecords()
    {
        Play.Login("h5-levelup");
        var gm = GameManager.GetInstance();
        bool? sold = null, up = null;
        SeverAPI.Instance.RequestLevelUp(ok => up = ok);
        Assert.True(Play.Until(() => up != null));
        Assert.False(up); // 0 gold, 150 needed

        // The second argument "true" asks for a crit sale: the ratio lies between 2 and 5, and the
        // income is 50 times the ratio.
        SeverAPI.Instance.RequestSellData(ok => sold = ok, "true");
        Assert.True(Play.Until(() => sold != null));
        Assert.True(sold);
        Assert.InRange(gm.curSellData.ratio, 2, 5);
        Assert.Equal(50 * gm.curSellData.ratio, gm.curSellData.income);
        int gold = gm.curSellData.gold;
        Thread.Sleep(1050); // the server's gap between sales
        sold = null;
        SeverAPI.Instance.RequestSellData(ok => sold = ok);
        Assert.True(Play.Until(() => sold != null));
        // A normal sale has ratio 1 and adds 50 to the gold.
        Assert.Equal((1, gold + 50), (gm.curSellData.ratio, gm.curSellData.gold));

        up = null;
        SeverAPI.Instance.RequestLevelUp(ok => up = ok);
        Assert.True(Play.Until(() => up != null));
        Assert.True(up);
        // For example, a crit ratio of 3 gives 150 gold and the normal sale makes it 200; the
        // level-up to 2 costs 150, leaving 50.
        Assert.Equal((2, gold + 50 - 150), (gm.curLevelUpData.level, gm.curLevelUpData.gold));
        Assert.False(string.IsNullOrEmpty(gm.curLevelUpData.RedPacketCode));
    }
}
