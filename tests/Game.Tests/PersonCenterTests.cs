// Issue 7: the person center, cash-out, invitations, the club and logging out, through the start's
// scenes and typed commands; then the rules they rest on (cash-out amounts, the share result).
// These tests talk to their own stand-in server so that they can reach its World where driving
// the game would be too slow (a balance of yuan, a full dividend bar, the next days' clock).
using UnityEngine;
using Srv = StandInServer;

public class PersonCenterTests : IDisposable
{
    /// <summary>
    /// Paths of the windows these tests open, each one a clone placed under UI/tooltip.
    /// </summary>
    const string PC = "UI/tooltip/PersonCenter(Clone)", W = "UI/tooltip/WithdrawRedPack(Clone)",
        Inv = "UI/tooltip/Invitation(Clone)", Fill = "UI/tooltip/FillInviter(Clone)", Club = "UI/tooltip/DigClub(Clone)",
        Cert = "UI/tooltip/Certification(Clone)", Friends = "UI/tooltip/DigClubFriendsWin(Clone)";
    /// <summary>
    /// Static, so it outlives the per-test instances that xUnit creates. This class's server is
    /// started only once, and every later test reuses it.
    /// </summary>
    static Srv.World world;
    /// <summary>
    /// `shared` keeps the harness's server address so that Dispose can restore it. `own` is the
    /// address of this class's server.
    /// </summary>
    static string shared, own;

    /// <summary>
    /// xUnit runs this constructor before each test. Only the first run starts anything.
    /// </summary>
    public PersonCenterTests()
    {
        if (world == null)
        {
            // Play.Start sets GAME_SERVER on its first call only. Running it before reading the
            // variable means the harness address is captured here and cannot later overwrite
            // `own`.
            Play.Start(); // the harness's server and scenes first
            shared = Environment.GetEnvironmentVariable("GAME_SERVER");
            world = Play.StartServer(out own);
        }
        // This is set again before every test, because Dispose resets it after each one. Later
        // Play.Start calls leave it alone once the harness has its address.
        Environment.SetEnvironmentVariable("GAME_SERVER", own);
    }

    public void Dispose()
    {
        // Some tests move the server clock forward by minutes or days. Resetting it here keeps
        // that shift from leaking into the next test.
        world.Clock = () => DateTimeOffset.Now;
        // Other test classes then reach the harness's own server again.
        Environment.SetEnvironmentVariable("GAME_SERVER", shared);
    }

    /// <summary>
    /// Finds the server-side record of the logged-in player by the game's current bearer token.
    /// Tests can then read or change its balance, rate and flags directly.
    /// </summary>
    static Srv.Player Me() => world.Authorize("Bearer " + SeverAPI.Instance.token);
    static string Ui() => Play.Tree("UI/tooltip");
    /// <summary>
    /// Polls the tooltip tree for up to Until's default of ten seconds before failing with the
    /// missing text.
    /// </summary>
    static void Shows(string text) => Assert.True(Play.Until(() => Ui().Contains(text)), "not shown: " + text);

    // An auto-closing dialog: seen, then let it close (two at once close each other's windows).
    static void Says(string text) { Shows(text); Play.Wait(1.2f); Assert.DoesNotContain(text, Ui()); }

    /// <summary>
    /// Waiting for the ID line with this player's Id proves the user info has arrived.
    /// </summary>
    static void OpenPersonCenter(Srv.Player p)
    {
        Play.Do("click main/personCenterBtn");
        Shows("ID [Text \"ID: " + p.Id + "\"]");
        // Its other request, the invitation data, which the invitation window reads when it starts.
        Assert.True(Play.Until(() => GameManager.GetInstance().curInvitationWinData != null));
    }

    /// <summary>
    /// The green sign icon only appears once the sign-in info has arrived. Clicks made before that
    /// would act on incomplete data.
    /// </summary>
    static void OpenWallet()
    {
        Play.Do("click " + PC + "/BG/MenuBG/wallet");
        Shows("WithdrawRedPack(Clone)");
        Assert.True(Play.Until(() => Ui().Contains("sprite=Icon/sign/green")));
    }

    // Closing the wallet makes the person center fetch the user info again; the next wallet starts from it.
    static void ReopenWallet()
    {
        // Reference inequality is enough: any newly assigned info object counts, even if its
        // contents are the same.
        var before = GameManager.GetInstance().curPersonCenterUserInfo;
        Play.Do("click " + W + "/bg/Top/closeBtn/btn");
        Assert.True(Play.Until(() => GameManager.GetInstance().curPersonCenterUserInfo != before));
        OpenWallet();
    }

    /// <summary>
    /// Claims a red packet through the main screen. This gives the player a balance and a message
    /// to test against.
    /// </summary>
    static void CollectRedPacket()
    {
        Assert.True(Play.Until(() => Play.Tree("main/unReciveRedPackBtn").Contains("num [Text"))); // the list has come
        Play.Do("click main/unReciveRedPackBtn", "click UI/tooltip/GetRedPack(Clone)/bg/bg/getBtn");
        Shows("GetRedPackReturn(Clone)");
        Play.Do("click UI/tooltip/GetRedPackReturn(Clone)/bg/bg/getBtn/btn");
    }

    /// <summary>
    /// Expects the certification window to be already open. An accepted name both certifies and
    /// sends the pending withdrawal, which is why the success dialog follows.
    /// </summary>
    static void Certify(string name)
    {
        Shows("putName [InputField");
        Play.Do("type " + Cert + "/bg/content/putName " + name, "click " + Cert + "/bg/okBtn");
        Says("申请成功，请注意查看微信到账情况！");
        Assert.DoesNotContain("Certification(Clone)", Ui());
    }

    static void OpenFillInviter(Srv.Player p)
    {
        OpenPersonCenter(p);
        Play.Do("click " + PC + "/BG/MenuBG/code", "click " + Inv + "/bg/top/inviterBtn/btn");
        Shows("FillInviter(Clone)");
    }

    /// <summary>
    /// Binds `me` to the inviter with `code`. The "LV." description appearing shows the lookup
    /// answered before submitting.
    /// </summary>
    static void Bind(Srv.Player me, string code)
    {
        OpenFillInviter(me);
        Play.Do("type " + Fill + "/bg/bg/codeText " + code, "click " + Fill + "/bg/bg/inquireBtn");
        Shows("des [Text \"LV.");
        Play.Do("click " + Fill + "/bg/bg1/subBtn");
        Says("绑定成功");
    }

    /// <summary>
    /// `at` is an offset into Play.Output, so only share calls made after it count. Callers pass
    /// Output.Length taken just before their click.
    /// </summary>
    static void Shared(string code, int at)
    {
        Assert.True(Play.Until(() => Play.Output.IndexOf("[native] wechatShare", at) >= 0));
        // Last takes the most recent share line, so an earlier share with another code cannot
        // satisfy the check.
        Assert.EndsWith("?invitorid=" + code, Play.Output.Split('\n').Last(l => l.StartsWith("[native] wechatShare")).Trim());
    }

    [Fact]
    public void PersonCenterShowsTheServerDataKeepsTheSoundAndClaimsTheDividend()
    {
        Play.Login("h7-center");
        var p = Me();
        CollectRedPacket();
        // A rate of 1000 shows as 100% on the bar and makes the dividend button appear.
        p.RPRate = 1000; // a full bar is 50 sales; too slow to drive
        OpenPersonCenter(p);
        string pc = Play.Tree(PC);
        Assert.Contains("Name [Text \"" + p.Nick + "\"]", pc);
        // Amount is held in hundredths of a yuan and shown as a float. For example, 130 would
        // print as ￥1.3.
        Assert.Contains("value [Text \"￥" + (p.Amount / 100f) + "\"]", pc);
        Assert.Contains("value [Text \"" + p.InviteCode + "\"]", pc);
        Assert.Contains("des [Text \"未实名\"]", pc);
        Assert.Contains("per [Text \"100%\"]", pc);

        // Claiming turns the full bar into one mine on the server. It empties the bar and removes
        // the button.
        Play.Do("click " + PC + "/BG/TopBG/HardBG/progress/getDiVidendBtn");
        Shows("GetRedMine(Clone) [GetRedMineWin]");
        Assert.Equal(1, p.Mines);
        Shows("per [Text \"0%\"]");
        Assert.DoesNotContain("getDiVidendBtn", Play.Tree(PC));
        Play.Do("click UI/tooltip/GetRedMine(Clone)/bg/bg/okBtn");
        Assert.DoesNotContain("GetRedMine(Clone)", Ui());

        Play.Do("click " + PC + "/BG/MenuBG/about");
        Shows("value [Text \"101\"]");
        Play.Do("click UI/tooltip/AboutApkWin(Clone)/bg/tab/close/btn");
        Assert.DoesNotContain("AboutApkWin", Ui());

        // Turning the toggle off must also disable the tooltip audio source, not just change the
        // toggle's look.
        Play.Do("click " + PC + "/BG/MenuBG/sound/Toggle");
        Assert.Contains("Toggle [Toggle isOn=false]", Play.Tree(PC));
        Assert.False(UItoolTip.Instance.audioSource.enabled);

        // The dividend window lists the new mine with my head picture, which goes with the window.
        Play.Do("click main/yestodayBtn");
        Shows("DividendMineWin(Clone)");
        const string Head = "UI/tooltip/DividendMineWin(Clone)/bg/bottomDes/Scroll View/Viewport/Content/0/head";
        Assert.True(Play.Until(() => GameObject.Find(Head) != null));
        var head = GameObject.Find(Head).GetComponent<UnityEngine.UI.Image>();
        Assert.True(Play.Until(() => head.sprite != null && head.sprite.name == p.Head));
        var picture = head.sprite;
        Play.Do("click UI/tooltip/DividendMineWin(Clone)/bg/TopBG/close");
        Play.Wait(0.1f);
        Assert.True(picture == null && picture.texture == null);

        // Restarting while keeping the saves checks that the sound setting was written to local
        // data. It also checks that a new start reads it back.
        Play.Start(keepSaves: true);
        Assert.True(Play.Until(() => GameObject.Find("main/addLevelBtn/lv") != null && Play.Tree("main").Contains("Lv.")));
        Assert.False(UIbtnManager.instance.localData.audioOnOff);
        OpenPersonCenter(p);
        Assert.Contains("Toggle [Toggle isOn=false]", Play.Tree(PC));
        Assert.DoesNotContain("[exception]", Play.Output);
    }

    [Fact]
    public void MessagesSayNoneThenListEachWithDateAndText()
    {
        Play.Login("h7-msg");
        var p = Me();
        OpenPersonCenter(p);
        // Waiting for the messages first makes the "no messages" dialog come from loaded, empty
        // data rather than from data not yet fetched.
        Assert.True(Play.Until(() => GameManager.GetInstance().curPersonCenterMsgs != null));
        Play.Do("click " + PC + "/BG/MenuBG/mesg");
        Says("暂无任何消息！");
        Play.Do("click " + PC + "/BG/TopBG/close/btn");

        CollectRedPacket();
        OpenPersonCenter(p);
        // The red packet collected above is the one message expected.
        Assert.True(Play.Until(() => GameManager.GetInstance().curPersonCenterMsgs?.Count == 1));
        Play.Do("click " + PC + "/BG/MenuBG/mesg");
        string msg = Play.Tree("UI/tooltip/PersonCenterMsg(Clone)");
        // Only the timestamp's shape is checked (four digits, then two-digit fields), because the
        // time itself varies.
        Assert.Matches("Text \\[Text \"\\d{4}-\\d\\d-\\d\\d \\d\\d:\\d\\d:\\d\\d\"\\]", msg);
        Assert.Contains("tips [Text \"获得红包\"]", msg);
        Assert.Contains("des [Text \"恭喜您获得红包￥" + (p.Amount / 100f) + "元\"]", msg);
        Play.Do("click UI/tooltip/PersonCenterMsg(Clone)/bg/tab/close/btn");
        Assert.DoesNotContain("PersonCenterMsg", Ui());
    }

    [Fact]
    public void CashOutAsksTheRealNameOnceThenSendsDirectlyAndListsTheRecords()
    {
        Play.Login("h7-cash");
        var p = Me();
        OpenPersonCenter(p);
        OpenWallet();
        Play.Do("click " + W + "/bg/Top/recordBtn");
        Says("暂无提现记录！");

        // 6500 hundredths is 65 yuan. The first item, 20 yuan, then leaves 45 and 25.
        p.Amount = 6500; // 20 yuan is a hundred red packets
        ReopenWallet();
        Assert.Contains("Money [Text \"65.\"]", Ui());
        Play.Do("click " + W + "/bg/Bottom/Middle/Content/0", "click " + W + "/bg/Bottom/withDrawBtn");
        Shows("putName [InputField");
        // An empty name is refused, and the certification window stays open for the next try.
        Play.Do("click " + Cert + "/bg/okBtn");
        Says("请输入微信实名一致的姓名！");
        Certify("张三");
        Assert.Equal(1, p.Verified);
        Assert.Contains("Money [Text \"45.\"]", Ui());

        ReopenWallet(); // the window still holds "unverified" until it is opened again
        Play.Do("click " + W + "/bg/Bottom/Middle/Content/0", "click " + W + "/bg/Bottom/withDrawBtn");
        // The first order still counts as in progress at the real clock time.
        Says("当前有订单在处理，请等待...:"); // the first one is still being paid
        // One minute later on the server clock, the same button is accepted.
        world.Clock = () => DateTimeOffset.Now.AddMinutes(1);
        Play.Do("click " + W + "/bg/Bottom/withDrawBtn");
        Says("申请成功，请注意查看微信到账情况！");
        Assert.DoesNotContain("Certification(Clone)", Ui());
        Assert.Contains("Money [Text \"25.\"]", Ui());
        Assert.Equal(2500, p.Amount);

        ReopenWallet();
        // curRecordData is private, so reflection reads it. Clicking before the list has loaded
        // would show the empty-records dialog instead.
        var records = typeof(WithDrawRedPackWin).GetField("curRecordData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        Assert.True(Play.Until(() => records.GetValue(GTUIManager.Instance.GetWindow<WithDrawRedPackWin>()) != null)); // the list has come
        Play.Do("click " + W + "/bg/Top/recordBtn");
        string list = Play.Tree("UI/tooltip/WithDrawRecordsWin(Clone)");
        // Row 0 is the order still processing and row 1 the paid one. Both are 20.00 yuan.
        Assert.Matches("0\\s+tab\\s+Text \\[Text \"[-\\d: ]+\"\\]\\s+content\\s+tips \\[Text \"提现处理中\"\\]\\s+des \\[Text \"提现￥20.00元处理中\"\\]", list);
        Assert.Matches("1\\s+tab\\s+Text \\[Text \"[-\\d: ]+\"\\]\\s+content\\s+tips \\[Text \"提现成功\"\\]\\s+des \\[Text \"提现￥20.00元已到账\"\\]", list);
        Assert.DoesNotContain("[exception]", Play.Output);
    }

    [Fact]
    public void FastCashOutNeedsTodaysSignInThenFiveDays()
    {
        Play.Login("h7-fast");
        var p = Me();
        // 130 hundredths covers exactly the 0.3 and 1 yuan fast amounts, so the test ends at zero.
        p.Amount = 130; // 0.3 + 1 yuan
        OpenPersonCenter(p);
        // Clicking withdraw before the sign-in info arrives must not break the window. The test
        // then waits for the info and clicks again.
        Play.Do("click " + PC + "/BG/MenuBG/wallet", "click " + W + "/bg/Bottom/withDrawBtn"); // before the sign-in info has come
        Assert.True(Play.Until(() => Ui().Contains("sprite=Icon/sign/green")));
        Assert.Contains("今日未签到", Ui());
        Play.Do("click " + W + "/bg/Bottom/withDrawBtn");
        Says("请先完成当日签到!");
        // Item 1, the 1 yuan fast amount, is refused until the 0.3 yuan one has been taken.
        Play.Do("click " + W + "/bg/Bottom/Fast/Content/1");
        Says("请先完成0.3元的快速提现！");

        Play.Do("click " + W + "/bg/Bottom/Fast/desBg/0");
        Says("签到成功！");
        Assert.Contains("今日已签到", Ui());
        Play.Do("click " + W + "/bg/Bottom/withDrawBtn");
        Certify("李四");
        Assert.True(p.Fast03);
        Play.Do("click " + W + "/bg/Bottom/withDrawBtn");
        // The 0.3 yuan amount can be taken only once per player.
        Says("提现失败：0.3元快速提现售罄！");

        Shows("已经连续签到<color=#008aff>1</color>天,今日已签到");
        Play.Do("click " + W + "/bg/Bottom/withDrawBtn");
        Says("未完成连续5天签到!");
        // Days 1 to 4 on the shifted clock, plus today's sign-in, make the five consecutive days.
        for (int day = 1; day < 5; day++)
        {
            // The copy is needed because a for loop's variable is shared across iterations.
            // Without it, the clock lambda would read whatever value the variable held later, not
            // this day's.
            int d = day;
            world.Clock = () => DateTimeOffset.Now.AddDays(d);
            Play.Start(keepSaves: true); // the next day's start: logged in again by the saved refresh token
            Assert.True(Play.Until(() => GameObject.Find("main/addLevelBtn/lv") != null));
            UIbtnManager.instance.curRequestExpressRewardAdTimes = 0; // the last video was yesterday, past the cool-down
            OpenPersonCenter(p);
            OpenWallet();
            Play.Do("click " + W + "/bg/Bottom/Fast/desBg/0");
            Says("签到成功！");
        }
        Assert.Contains("已经连续签到<color=#008aff>5</color>天,今日已签到", Ui());
        Play.Do("click " + W + "/bg/Bottom/withDrawBtn");
        Says("申请成功，请注意查看微信到账情况！");
        Assert.True(p.Fast10);
        // 130 − 30 − 100 leaves nothing.
        Assert.Equal(0, p.Amount);
    }

    [Fact]
    public void EachAmountNeedsItsBalance()
    {
        Play.Login("h7-amounts");
        var p = Me();
        // 99.99 yuan covers the 20 and 50 yuan amounts but not 100, 500 or 1000.
        p.Amount = 9999;
        OpenPersonCenter(p);
        OpenWallet();
        for (int i = 0; i < 5; i++) // 20, 50, 100, 500, 1000 yuan
        {
            Play.Do("click " + W + "/bg/Bottom/Middle/Content/" + i, "click " + W + "/bg/Bottom/withDrawBtn");
            if (i < 2)
            {
                Shows("putName [InputField");
                // Closing certification without a name must send nothing, so the balance stays
                // untouched.
                Play.Do("click " + Cert + "/bg/top/close/btn");
            }
            else Says("提现失败：余额不足！");
            Assert.DoesNotContain("Certification(Clone)", Ui());
        }
        Assert.Equal(9999, p.Amount);
    }

    [Fact]
    public void InvitationShowsMyCodeCopiesAndShares()
    {
        Play.Login("h7-invite");
        var p = Me();
        OpenPersonCenter(p);
        Play.Do("click " + PC + "/BG/MenuBG/code");
        string inv = Play.Tree(Inv);
        Assert.Contains("code [Text \"" + p.InviteCode + "\"]", inv);
        Assert.Contains("name [Text \"填写邀请人\"]", inv);
        Play.Do("click " + Inv + "/bg/content/code/copyBtn");
        Assert.Equal(p.InviteCode, AndroidJavaObject.Clipboard);
        Says("复制成功");
        Play.Do("click " + Inv + "/bg/invitFriendBtn");
        // Offset 0 accepts any share since this start; this is the test's only share.
        Shared(p.InviteCode, 0);
    }

    [Fact]
    public void FillInviterRefusesEmptyAndUnknownCodesAndBindsAKnownOne()
    {
        Play.Login("h7-fill");
        var p = Me();
        OpenFillInviter(p);
        // No code typed at all.
        Play.Do("click " + Fill + "/bg/bg/inquireBtn");
        Says("请输入正确的邀请码！");
        Play.Do("type " + Fill + "/bg/bg/codeText 999999", "click " + Fill + "/bg/bg/inquireBtn");
        Says("该用户不存在！");
        Play.Do("type " + Fill + "/bg/bg/codeText 100000", "click " + Fill + "/bg/bg/inquireBtn");
        Shows("des [Text \"LV.30 矿长小助手\"]");
        Play.Do("click " + Fill + "/bg/bg1/subBtn");
        Says("绑定成功");
        Assert.DoesNotContain("FillInviter(Clone)", Ui());
        Assert.Equal("100000", p.Inviter.InviteCode);

        // Once bound, the invitation window's button now opens the inviter's details instead of
        // the fill window.
        Assert.Contains("name [Text \"我的邀请者\"]", Play.Tree(Inv));
        Play.Do("click " + Inv + "/bg/top/inviterBtn/btn");
        Assert.Contains("des [Text \"LV.30 矿长小助手\"]", Play.Tree("UI/tooltip/Inviter(Clone)"));
    }

    [Fact]
    public void ClubShowsTeamIncomeFriendsAndInviter()
    {
        Play.Login("h7-club-a");
        var a = Me();
        Play.Login("h7-club-b");
        var b = Me();
        // a invites b, and b later invites c. a's club therefore holds b directly and c one step
        // further away.
        Bind(b, a.InviteCode);
        Play.Do("click main/sellHouseTra/btn"); // the warehouse is full at the first login
        Assert.True(Play.Until(() => b.Sales == 1));
        Play.Login("h7-club-c");
        var c = Me();
        Bind(c, b.InviteCode);

        Play.Login("h7-club-a");
        Play.Do("click main/groupBtn");
        Shows("num [Text \"2\"]");
        string club = Play.Tree(Club);
        // b's one sale earns a 2/1000 of a yuan today, shown as three digits.
        Assert.Contains("dime [Text \"002\"]", club); // 2/1000 yuan today from b's sale
        // 0.002 yuan of a 10 yuan stage is 0.0002, which shows as 0.02%. The bar's fill value on
        // the next check is the same 0.0002.
        Assert.Contains("已解锁0.02%", club); // 0.002 of the stage's 10 yuan
        Assert.Contains("第1阶段X2.0倍加速", club); // one friend of mine
        Assert.Equal(0.0002f, GameObject.Find(Club + "/bg/midDes/progress/value").GetComponent<UnityEngine.UI.Image>().fillAmount, 6);
        var stage = GameManager.GetInstance().curGroupWinData; // as a server with a 1.5 ratio and a stage of no amount answers
        (stage.AdditionRatio, stage.Amount) = (150, 0);
        // UpdateUI is private, so it is invoked by reflection to redraw from the data changed
        // above without another request.
        typeof(DigClubWin).GetMethod("UpdateUI", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(GTUIManager.Instance.GetWindow<DigClubWin>(), null);
        Assert.Contains("第1阶段X1.5倍加速", Play.Tree(Club));
        Assert.Contains("已解锁0%", Play.Tree(Club));
        Assert.Equal(0f, GameObject.Find(Club + "/bg/midDes/progress/value").GetComponent<UnityEngine.UI.Image>().fillAmount);
        Assert.DoesNotContain("invator", Play.Tree(Club + "/bg/bottomDes")); // no inviter of mine
        Play.Do("click " + Club + "/bg/topDes/tab/btn");
        Assert.Contains("name [Text \"" + b.Nick + "\"]", Play.Tree(Friends));
        // diffBtn switches the list from direct friends (b) to their invitees (c).
        Play.Do("click " + Friends + "/bg/Scroll View/diffBtn");
        Assert.Contains("name [Text \"" + c.Nick + "\"]", Play.Tree(Friends));
        int at = Play.Output.Length;
        Play.Do("click " + Friends + "/bg/tab/close/btn", "click " + Club + "/bg/topDes/invatorBtn");
        Shared(a.InviteCode, at);

        Play.Login("h7-club-b");
        Play.Do("click main/groupBtn");
        // From b's side the club shows a as the inviter, with a's one invitee.
        Shows("name [Text \"" + a.Nick + "\"]");
        Assert.Contains("他邀请了1人", Ui());
    }

    [Fact]
    public void LogOutClearsTheLoginAndTheNextWeChatLoginWorks()
    {
        Play.Login("h7-out-1");
        // Each pass logs out and then logs in as a new player, ending as h7-out-2 and then
        // h7-out-3.
        for (int i = 2; i <= 3; i++)
        {
            OpenPersonCenter(Me());
            Play.Do("click " + PC + "/BG/ExitButton");
            Shows("des [Text \"是否退出？\"]");
            Play.Do("click UI/tooltip/DialogOKCancel(Clone)/show/ok");
            Assert.True(Play.Until(() => GameObject.Find("login") != null && GameObject.Find("main") == null));
            var saved = UserDataPrefs.ReadSingleData<LoginData>(ConstPath.loginData);
            // Both tokens are cleared, but the agreement stays accepted. That is why the next
            // login goes straight to the WeChat button without showing the agreement window.
            Assert.Equal("", saved.token);
            Assert.Equal("", saved.refesh_token);
            Assert.True(saved.defaultAgree);

            int at = Play.Output.Length;
            Play.Do("click login/bg/wxbtn");
            Assert.True(Play.Until(() => Play.Output.IndexOf("[native] weiLogin", at) >= 0));
            Play.Do("send Social LoginCallback h7-out-" + i);
            Assert.True(Play.Until(() => GameObject.Find("main/addLevelBtn/lv") != null && Play.Tree("main").Contains("Lv.")));
            var p = Me();
            Assert.Equal("o-h7-out-" + i, p.OpenId);
            at = Play.Output.Length;
            Play.Do("click main/shareBtn"); // the new player's code, not the last one's
            Shared(p.InviteCode, at);
        }
        Assert.DoesNotContain("[exception]", Play.Output);
    }

    [Fact]
    public void ShareSucceedsOnAnEmptyAnswerAndFailsWithACode()
    {
        Play.Login("h7-share");
        var p = Me();
        OpenPersonCenter(p);
        // Each tuple gives the window to open, its share button and its close button. An empty
        // string skips that step, because the person center is already open.
        foreach (var (open, share, close) in new[] {
            ("", PC + "/BG/TopBG/HardBG/weixinBtn", ""),
            (PC + "/BG/MenuBG/code", Inv + "/bg/invitFriendBtn", Inv + "/bg/top/close/btn"),
            ("main/groupBtn", Club + "/bg/topDes/invatorBtn", Club + "/bg/TopBG/closeBtn/btn") })
        {
            if (open != "") Play.Do("click " + open);
            int at = Play.Output.Length;
            Play.Do("click " + share);
            Shared(p.InviteCode, at);
            // A callback with no argument counts as success. A code such as -2 is a failure, and
            // the code appears after the message.
            Play.Do("send Social ShareCallback");
            Says("des [Text \"分享成功!\"]");
            Play.Do("send Social ShareCallback -2");
            Says("des [Text \"分享失败!-2\"]");
            if (close != "") Play.Do("click " + close);
        }
    }
}
