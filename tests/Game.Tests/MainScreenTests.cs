// Issue 6: the main screen's jobs after login, through the start's scenes and typed commands against
// the stand-in server; the rules they rest on (level-up cost check, tap cool-down, video cool-down);
// the tutorial's steps (issue 3). Game time is stepped with Play.Wait; the game's 2-second debounces
// and the video cool-down run on the wall clock.
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

public class MainScreenTests
{
    const string Tip = "UI/tooltip/";

    static bool On(string path) => GameObject.Find(path) != null;
    static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;
    static string Coins() => Text("main/levelUpShowMoney");
    static float Fill() => GameObject.Find("main/housePress").GetComponent<Image>().fillAmount;
    static int Count(string text) => (Play.Output.Length - Play.Output.Replace(text, "").Length) / text.Length;
    static GameManager Game => GameManager.GetInstance();
    static GuidesModel Guide => GuidesModel.instance;

    // Lets the wall-clock time of the game's 2-second debounce pass since a tap at `since`.
    static void Debounce(int since) => Play.Until(() => TimeManager.GetNowTimeInt() - since >= 2, 3);

    // Lets the stand-in server's least gap between two sales pass since the player's last sale, measured
    // as the server does: its clock against the time it took that sale's request in.
    static void SaleGap()
    {
        StandInServer.Player me;
        lock (Play.Server) me = Play.Server.Authorize("Bearer " + SeverAPI.Instance.token);
        Play.Until(() => Play.Server.Clock().ToUnixTimeMilliseconds() - me.LastSaleMs >= Play.Server.T.Rules.SellMinGapMs, 3);
    }

    static int lastSale;
    // Waits (game time) for the warehouse to fill, then sells as a player would.
    static void Sell()
    {
        for (int i = 0; i < 100 && !On("main/sellHouseTra/btn"); i++) Play.Wait(0.1f);
        Debounce(lastSale);
        SaleGap();
        int sales = Count("[event] mineralSell {");
        lastSale = TimeManager.GetNowTimeInt();
        Play.Do("click main/sellHouseTra/btn");
        Assert.True(Play.Until(() => Count("[event] mineralSell {") > sales));
    }

    // Taps the daily coin button; every CollectCoinsClicks-th counted tap waits for the server's gold.
    static void Tap(int times)
    {
        for (int i = 0; i < times; i++)
        {
            Play.Do("click main/everyDayGoldBtn");
            Assert.True(Play.Until(() => Count("[event] clickGold") == UIbtnManager.instance.localData.everyDayGoldClickTimes / 5));
        }
    }

    // The same player on another phone: posts to the stand-in server with the game's token.
    static void Server(string path, int times)
    {
        using var http = new HttpClient();
        http.DefaultRequestHeaders.Add("Authorization", "Bearer " + SeverAPI.Instance.token);
        for (int i = 0; i < times; i++)
            http.PostAsync(Environment.GetEnvironmentVariable("GAME_SERVER") + path, new FormUrlEncodedContent(new Dictionary<string, string>())).Result.EnsureSuccessStatusCode();
    }

    static void Opens(string window)
    {
        Assert.True(Play.Until(() => On(Tip + window)), window + " did not open");
        Play.Wait(0.1f); // its Start
    }

    [Fact]
    public void MiningFillsTheWarehouseAndSellingAddsTheServersGoldAndACritMultipliesIt()
    {
        Play.Login("h6-sell");
        Assert.True(On("main/sellHouseTra/btn")); // a level-1 player starts with a full warehouse
        Sell();
        Assert.False(On("main/sellHouseTra"));
        Assert.True(Fill() < 0.25f);
        Play.Wait(1.1f); // the coins fly, then the display counts them
        Assert.Equal("50/150", Coins());
        Assert.Equal("+50", Text("main/addLevelBtn/add"));
        Play.Wait(1.6f); // fewer than four animation loops (+25% each): not yet full
        Assert.InRange(Fill(), 0.25f, 0.8f);
        Assert.False(On("main/sellHouseTra"));

        // Speed-up taps at 75-100% may crit (10% a tap): the interstitial shows, the next sale is multiplied.
        for (int f = 0; f < 120 && !Play.Output.Contains("[ad] interstitial shown"); f++)
        {
            if (Fill() >= 0.75f && Fill() < 1f)
                for (int i = 0; i < 5; i++) Player.Command("click main/addSpeedBtn");
            Play.Wait(1 / 30f);
        }
        Assert.Contains("[ad] interstitial shown", Play.Output);
        Sell();
        Opens("CritBonus(Clone)");
        int ratio = Game.curSellData.ratio, income = Game.curSellData.income;
        Assert.InRange(ratio, 2, 5);
        Assert.Equal(50 * ratio, income);
        Assert.Contains("Icon/generalWin/" + ratio + "_m", Play.Tree(Tip + "CritBonus(Clone)/bg/bg/okBtn"));
        Assert.Equal("50", Text(Tip + "CritBonus(Clone)/bg/bg/bg/coinsNum"));
        Play.Wait(1.1f);
        Assert.Equal(income.ToString(), Text(Tip + "CritBonus(Clone)/bg/bg/bg/coinsNum"));
        Play.Do("click " + Tip + "CritBonus(Clone)/bg/bg/okBtn");
        Play.Wait(1.1f);
        Assert.Equal(50 + income + "/150", Coins());

        // A crit of 30000 at x2: the base 15000 shows as 1.5 ten-thousands, the total as 3, each with its unit.
        Game.curSellData = new SellReturnData { gold = Game.curSellData.gold, ratio = 2, income = 30000 };
        GTUIManager.Instance.OpenWindow(typeof(CritBonusWin), "Prefabs/UI/CritBonus", false, null, null);
        Opens("CritBonus(Clone)");
        const string Num = Tip + "CritBonus(Clone)/bg/bg/bg/coinsNum";
        Assert.Equal("1.50", Text(Num));
        Assert.True(On(Num + "/unit"));
        Play.Wait(1.1f);
        Assert.Equal("3", Text(Num));
        Assert.True(On(Num + "/unit"));
        Assert.DoesNotContain("[exception]", Play.Output);
    }

    [Fact]
    public void LevelUpChecksTheCostOffersCoinsForAVideoWithoutThemAndLevelsUpWithThem()
    {
        Play.Login("h6-levelup");
        Play.Do("click main/tg"); // the rewarded-video switch off: the video is skipped
        Assert.Contains("isOn=false", Play.Tree("main/tg"));
        Sell();
        Play.Wait(1.1f);
        int tapped = TimeManager.GetNowTimeInt();
        Play.Do("click main/addLevelBtn"); // 50 < 150: no request, NotEnoughCoinsWin offers NotEnoughCoin
        Opens("NetEnoughCoins(Clone)");
        Assert.Equal("80", Text(Tip + "NetEnoughCoins(Clone)/bg/bg/bg/num"));
        Assert.Contains("[event] lackcoins {level=1}", Play.Output);
        Play.Do("click " + Tip + "NetEnoughCoins(Clone)/bg/bg/getBtn");
        Opens("GetMoneyTab(Clone)");
        Assert.DoesNotContain("[ad] reward video", Play.Output);
        Assert.False(On(Tip + "NetEnoughCoins(Clone)"));
        Assert.Equal("80", Text(Tip + "GetMoneyTab(Clone)/BG/bg/num"));
        Play.Do("click " + Tip + "GetMoneyTab(Clone)/BG/okBtn");
        Play.Wait(1.1f);
        Assert.Equal("130/150", Coins());
        Assert.Equal("+80", Text("main/addLevelBtn/add"));

        Tap(5); // +25: now enough
        Play.Wait(1.1f);
        Assert.Equal("155/150", Coins());
        Debounce(tapped);
        Play.Do("click main/addLevelBtn");
        Assert.True(Play.Until(() => Text("main/addLevelBtn/lv") == "Lv.2"));
        Assert.Equal("5/180", Coins());
        Assert.Equal(2, Game.userData.level);
        Opens("GetRedPack(Clone)"); // the level-up's red packet
        Assert.Contains("[event] Levelload {level=2,dividend=0,upgrades=1}", Play.Output);
    }

    [Fact]
    public void UnreceivedRedPacketsOpenWithAVideoCreditYuanAndCoolDownTheNextVideo()
    {
        Play.Login("h6-redpack");
        Assert.True(Play.Until(() => On("main/unReciveRedPackBtn/times/num")));
        Assert.Equal("2", Text("main/unReciveRedPackBtn/times/num")); // the server's two welcome packets
        Play.Do("click main/unReciveRedPackBtn");
        Opens("GetRedPack(Clone)");
        Assert.Equal("1", Text("main/unReciveRedPackBtn/times/num"));

        Play.Do("click " + Tip + "GetRedPack(Clone)/bg/bg/getBtn");
        Opens("GetRedPackReturn(Clone)");
        Assert.Contains("[ad] reward video watched and closed", Play.Output);
        Assert.False(On(Tip + "GetRedPack(Clone)"));
        int fen = Game.curRedPackData.collect;
        Assert.InRange(fen, 10, 40);
        Assert.Equal((fen / 100f).ToString(), Text(Tip + "GetRedPackReturn(Clone)/bg/bg/num"));
        Play.Do("click " + Tip + "GetRedPackReturn(Clone)/bg/bg/getBtn/btn");
        Assert.Equal((fen / 100f).ToString(), Text("main/personCenterBtn/num"));

        // The second packet within IncentiveVideosInterval: no video yet, the seconds left are shown.
        Play.Do("click main/unReciveRedPackBtn");
        Assert.False(On("main/unReciveRedPackBtn"));
        Play.Do("click " + Tip + "GetRedPack(Clone)/bg/bg/getBtn");
        Assert.Contains("视频冷却中, 剩余时间", Play.Tree(Tip + "DialogAutoClose(Clone)"));
        Assert.Equal(1, Count("[ad] reward video watched"));
        Assert.True(On(Tip + "GetRedPack(Clone)"));

        // Past the cool-down, a packet the server no longer knows is refused; the next tap asks again.
        Play.Wait(1.2f);
        UIbtnManager.instance.curRequestExpressRewardAdTimes = 0;
        GTUIManager.Instance.GetWindow<Gt.GetRedPack>().Close();
        GTUIManager.Instance.OpenWindow(typeof(Gt.GetRedPack), "Prefabs/GetRedPack", false, null, "no-such-packet");
        Opens("GetRedPack(Clone)");
        for (int i = 0; i < 2; i++)
        {
            Play.Do("click " + Tip + "GetRedPack(Clone)/bg/bg/getBtn");
            Assert.True(Play.Until(() => Play.Tree(Tip).Contains("红包码无效")), "tap " + i);
            Play.Wait(1.2f);
        }
    }

    [Fact]
    public void DailyCoinTapsPayEveryFifthTapCoolDownEveryFifteenthAndRunOut()
    {
        Play.Login("h6-taps");
        Tap(4);
        Assert.Equal(0, Count("[event] clickGold"));
        Tap(1);
        Play.Wait(1.1f);
        Assert.Equal("+25", Text("main/everyDayGoldBtn/num"));
        Assert.Equal("25/150", Coins());
        Tap(10);
        Assert.Equal(3, Count("[event] clickGold"));

        // The 16th tap forces the cool-down: ShowCDWin, and taps during it are not counted.
        Tap(1);
        Opens("ShowCDWin(Clone)");
        Play.Do("click " + Tip + "ShowCDWin(Clone)/bg/bg/okBtn");
        Play.Wait(30);
        Tap(1);
        Opens("ShowCDWin(Clone)");
        Play.Do("click " + Tip + "ShowCDWin(Clone)/bg/bg/okBtn");
        Assert.Equal(15, UIbtnManager.instance.localData.everyDayGoldClickTimes);
        Play.Wait(30.5f);
        Tap(1);
        Assert.False(On(Tip + "ShowCDWin(Clone)"));
        Assert.Equal(16, UIbtnManager.instance.localData.everyDayGoldClickTimes);

        // The server pays CollectCoinsTimes (20) times a day; then the taps are used up.
        while (Count("[event] clickGold") < 20)
        {
            Tap(1);
            if (On(Tip + "ShowCDWin(Clone)")) { Play.Do("click " + Tip + "ShowCDWin(Clone)/bg/bg/okBtn"); Play.Wait(61); }
        }
        Tap(1);
        Assert.Contains("今日次数已经用完，明日再来！", Play.Tree(Tip + "DialogOK(Clone)"));
        Assert.DoesNotContain("[exception]", Play.Output);
    }

    [Fact]
    public void ShakeShowsEachOfTheServersOutcomesAndRunsOut()
    {
        Play.Login("h6-shake");
        int at = TimeManager.GetNowTimeInt();
        Play.Do("click main/shakeBtn");
        Opens("LVUPSucess(Clone)"); // coins: GetCoinsWin with the server's income
        Assert.Equal("50", Text(Tip + "LVUPSucess(Clone)/bg/bg/bg/num"));
        Debounce(at);
        at = TimeManager.GetNowTimeInt();
        Play.Do("click main/shakeBtn");
        Opens("GetRedPack(Clone)"); // a red packet
        Debounce(at);
        at = TimeManager.GetNowTimeInt();
        Play.Do("click main/shakeBtn");
        Assert.True(Play.Saw("[event] digReward {rewardType=InsertAD,digTimes=3}")); // an interstitial
        Assert.Contains("[ad] interstitial shown", Play.Output);

        Server("/api/shake", 7); // the rest of today's ten shakes, used elsewhere
        Debounce(at);
        Play.Do("click main/shakeBtn");
        Opens("DialogOK(Clone)");
        Assert.Contains("今日次数已经用完！明日再来", Play.Tree(Tip + "DialogOK(Clone)"));
    }

    [Fact]
    public void FloatingBonusAppearsEveryIntervalAndCreditsGoldOnceOrTwiceForAVideo()
    {
        Play.Login("h6-bonus");
        Play.Wait(28);
        Assert.False(On("main/gold"));
        Play.Wait(2.1f);
        Assert.True(Play.Until(() => On("main/gold"))); // AdditionCoin
        Play.Do("click main/gold/goldCoin");
        Opens("LVUPSucess(Clone)");
        Assert.Equal("50", Text(Tip + "LVUPSucess(Clone)/bg/bg/bg/num"));
        Play.Wait(2.1f); // the ×1 button takes taps after 2 s
        Play.Do("click " + Tip + "LVUPSucess(Clone)/bg/bg/NormalButton");
        Opens("GetMoneyTab(Clone)");
        Play.Do("click " + Tip + "GetMoneyTab(Clone)/BG/okBtn");
        Play.Wait(1.1f);
        Assert.Equal("50/150", Coins());

        Play.Wait(30.5f);
        Assert.True(Play.Until(() => On("main/red"))); // AdditionRed
        Play.Do("click main/red/goldCoin");
        Opens("GetRedPack(Clone)");
        Play.Wait(30.5f); // AdditionEmpty: nothing shows, the timer starts again
        Play.Until(() => Count("[event] miningPacket") == 3);
        Assert.False(On("main/gold") || On("main/red"));
        Play.Wait(30.5f);
        Assert.True(Play.Until(() => On("main/gold")));
        Play.Do("click main/gold/goldCoin", "click " + Tip + "LVUPSucess(Clone)/bg/bg/DoubleButton");
        Opens("GetMoneyTab(Clone)");
        Assert.Contains("[ad] reward video watched and closed", Play.Output);
        Assert.Equal("100", Text(Tip + "GetMoneyTab(Clone)/BG/bg/num"));
        Play.Do("click " + Tip + "GetMoneyTab(Clone)/BG/okBtn");
        Play.Wait(1.1f);
        Assert.Equal("150/150", Coins());
    }

    [Fact]
    public void YesterdaysDividendOpensDvdMineWinWithTheServersFigures()
    {
        Play.Login("h6-dividend");
        Play.Do("click main/yestodayBtn");
        Opens("DividendMineWin(Clone)");
        Assert.Contains("[ad] banner closed", Play.Output);
        var d = Game.curRedMineData;
        const string W = Tip + "DividendMineWin(Clone)/bg/";
        Assert.Equal((d.YesterdayProfit / 100f).ToString(), Text(W + "topDes/yesToday/value"));
        Assert.Equal(d.MyRedPackeMine.ToString(), Text(W + "midDes/topRightDes/unit"));
        Assert.Equal(d.RPMineTotal.ToString(), Text(W + "midDes/bottomDes/total/value"));
        Assert.Equal(d.RPMineToday.ToString(), Text(W + "midDes/bottomDes/today/value"));
        Assert.Equal(d.redMineUserInfos?.Count ?? 0, GameObject.Find(W + "bottomDes/Scroll View/Viewport/Content").transform.childCount);
        int banners = Count("[ad] banner shown");
        Play.Do("click " + W + "TopBG/close");
        Play.Wait(0.2f);
        Assert.False(On(Tip + "DividendMineWin(Clone)"));
        Assert.Equal(banners + 1, Count("[ad] banner shown"));
    }

    [Fact]
    public void ShareSendsTheInviteLinkAndReportsTheCallback()
    {
        Play.Login("h6-share");
        Play.Do("click main/shareBtn");
        Assert.True(Play.Saw("[native] wechatShare 闪金大亨邀你来拿红包哦!!  闪金大亨 https://example.com/share?invitorid="));
        Assert.Contains("invitorid=" + Game.curPersonCenterUserInfo.share_app_id, Play.Output);
        Play.Do("send Social ShareCallback");
        Assert.Contains("分享成功!", Play.Tree(Tip));
        Play.Do("send Social ShareCallback -2");
        Assert.Contains("分享失败!-2", Play.Tree(Tip));
    }

    [Fact]
    public void AutoSellCountsDownWhileSellingAndThenCoolsDown()
    {
        Play.Login("h6-auto");
        Play.Do("click main/autoSellBtn");
        Assert.True(Play.Until(() => Text("main/autoSellBtn/show") != ""));
        Assert.Equal("2", Text("main/autoSellBtn/times/num")); // free uses left
        Assert.True(On("main/autoSellAnim"));
        Assert.True(Play.Until(() => Coins() == "50/150")); // the full warehouse sold at once
        Play.Wait(3);
        Assert.Equal(Text("main/autoSellBtn/show"), UITools.ConversionDisplayTime(UIbtnManager.instance.localData.leftTimes)); // saved for a restart
        Play.Until(() => false, 1); // the server takes a sale a second
        Play.Wait(4.5f);
        Assert.True(Play.Until(() => Coins() == "100/150")); // and again once it filled
        Assert.False(On("main/sellHouseTra"));
        Play.Do("click main/autoSellBtn");
        Assert.Contains("\"自动出售中!\"", Play.Tree(Tip));

        // With no free uses left a video starts the run; after it the button cools down. (Stepped
        // fast, most sales of a run come within the server's second and are refused with a dialog.)
        Play.Wait(121);
        Assert.Equal("", Text("main/autoSellBtn/show"));
        Server("/api/advert/auto_mines", 2);
        Play.Do("click main/autoSellBtn");
        Assert.True(Play.Saw("[ad] reward video 自动出售 1"));
        Assert.True(Play.Until(() => Text("main/autoSellBtn/show") != ""));
        Play.Wait(121);
        Assert.True(On("main/autoSellBtn/mask"));
        Play.Do("click main/autoSellBtn");
        Assert.Contains("\"冷却中!\"", Play.Tree(Tip));
    }

    [Fact]
    public void SpeedUpArchiveAndHowToPlay()
    {
        Play.Login("h6-misc");
        var anim = GameObject.Find("main/mining_0(Clone)").GetComponent<Animator>();
        Play.Do("click main/addSpeedBtn");
        Assert.Equal(2f, anim.speed);
        Play.Wait(1.1f);
        Assert.Equal(1f, anim.speed);

        Play.Do("click main/hlddBtn");
        Opens("ArchiveWin(Clone)");
        Assert.Contains("sprite=Icon/Archive/select", Play.Tree(Tip + "ArchiveWin(Clone)/bg/Scroll View/bg/Viewport/Content/1"));
        Play.Do("click " + Tip + "ArchiveWin(Clone)/bg/tab/close/btn");
        Assert.False(On(Tip + "ArchiveWin(Clone)"));

        for (int i = 0; i < 2; i++)
        {
            Play.Do("click main/playingBtn");
            Opens("PlayingMethod(Clone)");
            Play.Do("click " + Tip + "PlayingMethod(Clone)/tabBg/returnBtn/btn");
            Assert.False(On(Tip + "PlayingMethod(Clone)"));
        }
        // PlayingWin opened again without a close listener (from the dividend window) closes cleanly.
        Play.Do("click main/yestodayBtn");
        Opens("DividendMineWin(Clone)");
        Play.Do("click " + Tip + "DividendMineWin(Clone)/bg/TopBG/more");
        Opens("PlayingMethod(Clone)");
        Play.Do("click " + Tip + "PlayingMethod(Clone)/tabBg/returnBtn/btn");
        Assert.False(On(Tip + "PlayingMethod(Clone)"));
        Assert.DoesNotContain("[exception]", Play.Output);
    }

    [Fact]
    public void TheTutorialAdvancesThroughItsStepsFromTheFirstSaleToTheFirstRedPacket()
    {
        Play.Login("h6-guide");
        Play.Wait(1.2f);
        const string G = Tip + "GuideHollow(Clone)/bg";
        Assert.Equal(0, Guide.curIndex);
        Assert.Contains("点击出售矿物即可获得金币", Play.Tree(Tip + "GuideHollow(Clone)/msg"));
        Play.Do("click " + G);
        Assert.Equal(1, Guide.curIndex); // waits for the sell tap: no dimmed bg to tap
        Assert.False(On(G));
        Sell();
        Assert.Equal(2, Guide.curIndex);
        Play.Do("click " + G);
        Assert.Equal(3, Guide.curIndex); // waits for the level-up tap
        Sell();
        Sell();
        Play.Wait(1.1f);
        Assert.Equal("150/150", Coins());
        Play.Do("click main/addLevelBtn");
        Assert.True(Play.Until(() => Guide.curIndex == 4));
        Play.Wait(0.1f);
        Assert.False(On(Tip + "GetRedPack(Clone)")); // kept hidden while the guide talks
        Play.Do("click " + G);
        Assert.Equal(5, Guide.curIndex);
        Play.Do("click " + G);
        Assert.Equal(6, Guide.curIndex);
        Assert.True(On(Tip + "GuideHollow(Clone)/hollow")); // over the red packet's get button
        Play.Do("click " + Tip + "GetRedPack(Clone)/bg/bg/getBtn");
        Opens("GetRedPackReturn(Clone)");
        Assert.Equal(7, Guide.curIndex);
        Play.Do("click " + G);
        Assert.False(Guide.isInGuide);
        Assert.False(On(Tip + "GuideHollow(Clone)"));
        for (int s = 0; s < 7; s++) Assert.Contains("[event] novice_guide {step=" + s + "}", Play.Output);

        // The rest of the level-up's chain: the red packet's window closes into the treasure box.
        Play.Do("click " + Tip + "GetRedPackReturn(Clone)/bg/bg/getBtn/btn");
        Opens("treasureBox(Clone)");
        for (int i = 0; i < 30 && On(Tip + "treasureBox(Clone)"); i++) Play.Do("click " + Tip + "treasureBox(Clone)/bg/boxBtn");
        Opens("GetMoneyTab(Clone)");
        Assert.Equal("120", Text(Tip + "GetMoneyTab(Clone)/BG/bg/num"));
        Play.Do("click " + Tip + "GetMoneyTab(Clone)/BG/okBtn");
        Play.Wait(1.1f);
        Assert.Equal("120/180", Coins());
    }

    [Fact]
    public void TheGuideShowsTheLevelUpStepAgainWhenTheLevelUpLacksCoinsAndItsRedPacketOpensAfterTheVideoCoolDown()
    {
        Play.Login("h6-guide3");
        Play.Wait(1.2f);
        const string G = Tip + "GuideHollow(Clone)/bg";
        Play.Do("click " + G);
        Sell();
        Play.Do("click " + G);
        Assert.Equal(3, Guide.curIndex);
        int tapped = TimeManager.GetNowTimeInt();
        Play.Do("click main/addLevelBtn"); // 50 coins: NotEnoughCoinsWin instead of a red packet
        Opens("NetEnoughCoins(Clone)");
        Play.Wait(6);
        Assert.False(On(Tip + "GuideHollow(Clone)")); // not while the window is open
        Play.Do("click " + Tip + "NetEnoughCoins(Clone)/bg/bg/closeBtn/btn");
        Play.Wait(0.6f);
        Assert.True(On(Tip + "GuideHollow(Clone)/hollow")); // over the level-up button again
        Assert.Equal(3, Guide.curIndex);
        Assert.True(Guide.isInGuide);

        // Again, taking the video's 80 coins; the red packet's get button is tapped within its cool-down.
        Debounce(tapped);
        Play.Do("click main/addLevelBtn");
        Opens("NetEnoughCoins(Clone)");
        Play.Do("click " + Tip + "NetEnoughCoins(Clone)/bg/bg/getBtn");
        Opens("GetMoneyTab(Clone)");
        Play.Do("click " + Tip + "GetMoneyTab(Clone)/BG/okBtn");
        Assert.True(Play.Until(() => Coins() == "130/150"));
        Sell();
        Assert.True(Play.Until(() => On(Tip + "GuideHollow(Clone)/hollow") && Coins() == "180/150"));
        Play.Do("click main/addLevelBtn");
        Assert.True(Play.Until(() => Guide.curIndex == 4));
        Play.Wait(0.1f);
        Play.Do("click " + G, "click " + G);
        Assert.Equal(6, Guide.curIndex);
        Play.Do("click " + Tip + "GetRedPack(Clone)/bg/bg/getBtn");
        Assert.Contains("视频冷却中", Play.Tree(Tip));
        Assert.True(On(Tip + "GuideHollow(Clone)/hollow"));
        var ui = UIbtnManager.instance;
        Assert.True(Play.Until(() => TimeManager.GetNowTimeInt() - ui.curRequestExpressRewardAdTimes >= ui.IncentiveVideosInterval, 12));
        Play.Do("click " + Tip + "GetRedPack(Clone)/bg/bg/getBtn");
        Opens("GetRedPackReturn(Clone)");
        Assert.Equal(7, Guide.curIndex);
        Play.Do("click " + G);
        Assert.False(Guide.isInGuide);
        Assert.DoesNotContain("[exception]", Play.Output);
    }
}
