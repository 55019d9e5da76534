// Issue 8: the classic mine shaft of the game scene (rooms, lift, porter, level-ups, new rooms,
// managers, Exit and a new start), driven with typed commands, game time stepped by Play.Wait; coins
// come from the loop itself. Skill times after a restart count on the wall clock from the skill's use.
using UnityEngine;
using UnityEngine.UI;

public class MineShaftTests
{
    const string Tip = "UI/tooltip/", Win = "UI/tooltip/LevelUp(Clone)/bg/", Hire = "UI/tooltip/ReManager(Clone)/bg/";
    const string Box = "click bg/house/pipe/box", Dig = "click bg/0/bg";
    const string RoomEm = "bg/0/bg/em/Remployee(Clone)/btn", LiftEm = "elevator/emicon/Eemployee(Clone)/btn", PorterEm = "main/rightHouse/em/Eemployee(Clone)/btn";

    static bool On(string path) => GameObject.Find(path) != null;
    static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;
    static int Coins => CoinsControl.GetInstance().totalCoinsNum;
    static int Level => RoomManager.GetInstance().roomDataDic[0].level;
    static string Pile(int room) => Text("bg/" + room + "/bg/coin/num");
    static float Y(string path) => GameObject.Find(path).transform.localPosition.y;
    // The tweens the tween engine holds (a finished one that is not auto-killed stays until killed).
    static int Tweens() => ((System.Collections.IList)typeof(DG.Tweening.DOTween).GetField("live", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Count;

    // A dialog that says text opened (auto-close dialogs close after 1 s).
    static void Says(string text)
    {
        Assert.Contains("des [Text \"" + text + "\"]", Play.Tree("UI/tooltip"));
        Play.Wait(1.2f);
    }

    // One round by hand, 17.2 s: the lift takes the ready pile at the top, the worker digs again,
    // the porter carries what the lift brought.
    static void Round()
    {
        Play.Do(Box, Dig);
        Play.Wait(10.5f);
        Play.Do("click hamal");
        Play.Wait(6.7f);
    }

    // Opens a level-up window with its button, picks an amount ("1", "10", "50", "max") and buys.
    static void Buy(string button, string amount)
    {
        Play.Do("click " + button);
        Play.Wait(0.1f);
        Play.Do("click " + Win + "bottom/bg/" + amount, "click " + Win + "bottom/up", "click " + Win + "head/exit");
        Play.Wait(0.3f);
    }

    // Plays by hand, buying room 0 as many levels as the coins allow, until room 0 has the level and the coins.
    static void Grow(string code, int level, int coins)
    {
        Enter(code);
        Play.Do(Dig);
        Play.Wait(17.2f);
        while (Level < level || Coins < coins)
        {
            Round();
            if (Level < level && Coins >= Level * 30) Buy("bg/0/bg/upbtn", "max");
        }
    }

    // A first login, and the frames the rooms need to start.
    static void Enter(string code)
    {
        Play.Login(code);
        Play.Wait(0.5f);
    }

    static void HireManager(string icon)
    {
        Play.Do("click " + icon);
        Play.Wait(0.1f);
        Play.Do("click " + Hire + "bottom/btn", "click " + Tip + "DialogOKCancel(Clone)/show/ok", "click " + Hire + "head/exit");
        Play.Wait(0.5f);
    }

    // Game seconds until the room's pile next changes.
    static float UntilPileChanges(int room)
    {
        string pile = Pile(room);
        int frames = 0;
        while (Pile(room) == pile && frames < 1800) { Play.Wait(1 / 30f); frames++; }
        return frames / 30f;
    }

    [Fact]
    public void ClickedRoomSendsItsWorkerToDigAndThePileGrowsBy20TimesRoomNumberTimesLevel()
    {
        Enter("h8-dig");
        Transform worker = GameObject.Find("bg/0/bg/worker").transform;
        Play.Do(Dig);
        Play.Wait(7.6f); // 150 units out at 20 a second
        Assert.Equal(150f, worker.localPosition.x, 1);
        Play.Wait(2);    // digs 2 s
        Assert.Equal("0", Pile(0));
        Play.Wait(7.6f); // and walks back
        Assert.Equal(0f, worker.localPosition.x, 1);
        Assert.Equal("20", Pile(0));
        Play.Do(Dig);
        Play.Wait(5);
        Play.Do(Dig); // a click during a trip starts no second one
        Assert.Equal(12.2f, UntilPileChanges(0), 0.2f);
        Assert.Equal("40", Pile(0));

        Round();
        Round();
        Buy("bg/0/bg/upbtn", "1");
        Assert.Equal(2, Level);
        Play.Do(Box, Dig);
        Play.Wait(17.2f);
        Assert.Equal("40", Pile(0)); // level 2: 20 * 1 * 2
    }

    [Fact]
    public void LiftGoesDownTheShaftTakingEachRoomsPileAndTheWarehouseShowsTheSum()
    {
        Grow("h8-lift", 10, 1000);
        Play.Do("click bg/addRoomBtn");
        Play.Wait(17.2f); // the worker of room 0 (sent by the last round) is back
        Play.Do("click bg/1/bg");
        Play.Wait(17.2f);
        int room0 = int.Parse(Pile(0)), start = int.Parse(Text("elevator/warehouse"));
        Assert.Equal("40", Pile(1)); // 20 * 2 * 1
        Play.Do(Box);
        Play.Wait(0.2f);
        Assert.Equal("0", Pile(0));
        Assert.Equal(room0.ToString(), Text("bg/house/pipe/box/coin"));
        Play.Wait(5); // 400 down at 100 a second
        Assert.Equal("0", Pile(1));
        Assert.Equal((room0 + 40).ToString(), Text("bg/house/pipe/box/coin"));
        Play.Wait(4);
        Assert.Equal(-900f, Y("bg/house/pipe/box"), 1); // the bottom of a 1000-long shaft
        Play.Wait(9.5f);
        Assert.Equal(0f, Y("bg/house/pipe/box"));
        Assert.Equal((start + room0 + 40).ToString(), Text("elevator/warehouse"));
        Assert.Equal("0", Text("bg/house/pipe/box/coin"));
    }

    [Fact]
    public void PorterWalksToTheLiftTakesTheWarehouseAndAddsItToTheTotal()
    {
        Enter("h8-porter");
        Play.Do(Dig);
        Play.Wait(17.2f);
        Play.Do(Box);
        Play.Wait(10.5f);
        Assert.Equal("20", Text("elevator/warehouse"));
        Play.Do("click hamal");
        Play.Wait(2.4f); // 230 at 100 a second
        Assert.Equal("0", Text("elevator/warehouse"));
        Assert.Equal("20", Text("hamal/coin/num"));
        Assert.Equal("0", Text("totalCoin/num"));
        Play.Wait(3.3f); // loads, walks back and unloads
        Assert.Equal("20", Text("totalCoin/num"));
        Assert.False(On("hamal/coin"));
        Assert.Equal(0f, GameObject.Find("hamal").transform.localPosition.x);
    }

    [Fact]
    public void LevelUpWindowsTakeTheCoinsAndRaiseTheLevelOrSayThereAreTooFew()
    {
        Enter("h8-levels");
        Play.Do("click bg/0/bg/upbtn");
        Says("金币不足！");
        Round();
        Round();
        Round();
        Assert.Equal(40, Coins);
        Play.Do("click bg/0/bg/upbtn");
        Play.Wait(0.1f);
        Assert.Equal("1号矿房,等级:1", Text(Win + "head/name"));
        Play.Do("click " + Win + "bottom/bg/10");
        Assert.Equal("300", Text(Win + "bottom/money/value")); // 30 a level
        Play.Do("click " + Win + "bottom/up");
        Says("金币不足！");
        Play.Do("click " + Win + "bottom/bg/1", "click " + Win + "bottom/up");
        Assert.Equal("1号矿房,等级:2", Text(Win + "head/name"));
        Assert.Equal("2", Text("bg/0/bg/upbtn/value"));
        Assert.Equal(10, Coins);
        Play.Do("click " + Win + "head/exit");
        Play.Wait(0.3f);
        Assert.False(On("bg/0/bg/upbtn/tab"));
        CoinsControl.GetInstance().AddTotalMoney(50); // exactly level 2's 60: the upgrade hint shows
        Assert.True(On("bg/0/bg/upbtn/tab"));
        Assert.False(On("elevator/lvUpBtn"));
        Assert.False(On("main/rightHouse/upbtn"));

        while (Coins < 400) Round();
        int coins = Coins;
        Buy("bg/0/bg/upbtn", "max"); // what the coins buy
        Assert.Equal(2 + coins / 30, Level);
        Assert.Equal(coins % 30, Coins);
        Play.Do("click elevator/lvUpBtn"); // shown from level 10, wants 100 coins
        Says("金币不足！");
        Play.Do("click main/rightHouse/upbtn");
        Says("金币不足！");
        while (Coins < 200) Round();
        coins = Coins;
        Play.Do("click elevator/lvUpBtn");
        Play.Wait(0.1f);
        Assert.Equal("电梯等级:1", Text(Win + "head/name"));
        Assert.Equal("100", Text(Win + "bottom/money/value"));
        Play.Do("click " + Win + "bottom/up", "click " + Win + "head/exit");
        Play.Wait(0.3f);
        Assert.Equal("2", Text("elevator/lvUpBtn/value"));
        Buy("main/rightHouse/upbtn", "1");
        Assert.Equal("2", Text("main/rightHouse/upbtn/value"));
        Assert.Equal(coins - 200, Coins);
    }

    [Fact]
    public void NewRoomShowsItsPriceFromLevel10GoesIn400BelowLengthensTheShaftAndStopsAt8()
    {
        Grow("h8-rooms", 10, 0);
        Assert.Equal("1000", Text("bg/addRoomBtn/value")); // shown once room 0 reaches level 10
        Assert.Equal(-330f, Y("bg/addRoomBtn"));
        Assert.True(Coins < 1000);
        Play.Do("click bg/addRoomBtn");
        Says("金币不足！");
        while (Coins < 1000) Round();
        int coins = Coins;
        Play.Do("click bg/addRoomBtn");
        Assert.Equal(coins - 1000, Coins);
        Assert.Equal(-400f, Y("bg/1"));
        Assert.Equal("1", Text("bg/1/bg/upbtn/value"));
        Assert.Equal(1000f, GameObject.Find("bg/house/pipe").GetComponent<RectTransform>().sizeDelta.y);
        Assert.Equal("2000", Text("bg/addRoomBtn/value"));
        Assert.Equal(-730f, Y("bg/addRoomBtn"));

        foreach (string icon in new[] { "bg/0/bg/em/emicon", "elevator/emicon/emicon", "main/rightHouse/em/emicon" })
        {
            while (Coins < 200) Round();
            HireManager(icon);
        }
        var rooms = RoomManager.GetInstance().roomDataDic;
        while (rooms.Count < 8)
        {
            Play.Wait(10);
            if (Level < 100 && Coins >= Level * 30) Buy("bg/0/bg/upbtn", "max");
            else if (Coins >= 1000 * rooms.Count) Play.Do("click bg/addRoomBtn");
        }
        Assert.Equal(-2800f, Y("bg/7"));
        Assert.Equal(3400f, GameObject.Find("bg/house/pipe").GetComponent<RectTransform>().sizeDelta.y);
        Play.Do("click bg/addRoomBtn");
        Says("敬请期待后续开放！");
        Assert.Equal(8, rooms.Count);
    }

    [Fact]
    public void ManagersShowAtLevel5CostOf200AndWorkTheirPartAloneWithA30SecondSpeedSkill()
    {
        Enter("h8-managers");
        Play.Do(Dig);
        Play.Wait(17.2f);
        while (Level < 4)
        {
            Round();
            if (Coins >= Level * 30) Buy("bg/0/bg/upbtn", "1");
        }
        Assert.False(On("bg/0/bg/em/emicon"));
        Assert.False(On("elevator/emicon/emicon"));
        Assert.False(On("main/rightHouse/em/emicon"));
        while (Coins < 120) Round();
        Buy("bg/0/bg/upbtn", "1");
        Assert.True(On("bg/0/bg/em/emicon"));
        Assert.True(On("elevator/emicon/emicon"));
        Assert.True(On("main/rightHouse/em/emicon"));

        while (Coins < 200) Round();
        int coins = Coins;
        Play.Do("click bg/0/bg/em/emicon");
        Play.Wait(0.1f);
        Assert.Equal("矿层主管", Text(Hire + "head/name"));
        Assert.Equal("200", Text(Hire + "bottom/money/value"));
        Play.Do("click " + Hire + "bottom/btn");
        Assert.Equal("是否消耗200金币来雇佣主管？", Text(Tip + "DialogOKCancel(Clone)/show/des"));
        Play.Do("click " + Tip + "DialogOKCancel(Clone)/show/ok", "click " + Hire + "head/exit");
        Assert.Equal(coins - 200, Coins);
        Assert.Equal("可加速", Text(RoomEm + "/t1"));
        UntilPileChanges(0);
        Assert.Equal(17.2f, UntilPileChanges(0), 0.2f); // digs with no click

        while (Coins < 200) Round();
        HireManager("main/rightHouse/em/emicon");
        UntilPileChanges(0);
        Play.Wait(8);
        Play.Do("click " + PorterEm); // the porter's skill cools down 20.8 s into the room's
        UntilPileChanges(0);
        Play.Do("click " + RoomEm);
        Assert.Equal("加速中:30 秒", Text(RoomEm + "/t1"));
        Assert.Equal(17.2f, UntilPileChanges(0), 0.2f); // the trip under way keeps its pace
        Assert.Equal(8f, UntilPileChanges(0), 0.2f);    // then walks 2.5 times as fast
        Assert.Equal(8f, UntilPileChanges(0), 0.2f);    // for the room's own 30 s
        Play.Wait(7);
        Assert.Equal("冷却中20 秒", Text(RoomEm + "/t1"));
        Play.Wait(20.2f);
        Assert.Equal("可加速", Text(RoomEm + "/t1"));
        UntilPileChanges(0);
        Assert.Equal(17.2f, UntilPileChanges(0), 0.2f);

        while (Coins < 200) Round();
        HireManager("elevator/emicon/emicon");
        coins = Coins;
        Play.Wait(40);
        Assert.True(Coins > coins); // lift and porter carry by themselves
        Assert.Equal("可加速", Text(LiftEm + "/t1"));
        int tweens = Tweens();
        Play.Wait(60); // a few more trips of each: their finished tweens do not pile up
        Assert.InRange(Tweens(), 0, tweens + 3);
    }

    [Fact]
    public void AfterExitAndANewStartTheShaftItsLevelsManagersAndSkillsComeBack()
    {
        Grow("h8-exit", 10, 1000);
        Play.Do("click bg/addRoomBtn");
        foreach (string icon in new[] { "bg/0/bg/em/emicon", "elevator/emicon/emicon", "main/rightHouse/em/emicon" })
        {
            while (Coins < 400) Round();
            HireManager(icon);
        }
        Buy("elevator/lvUpBtn", "1");
        Buy("main/rightHouse/upbtn", "1");
        Play.Do("click " + LiftEm, "click " + PorterEm);
        // Play.Wait leaves the wall clock alone: as if the lift's skill was used 10 s ago, the porter's 40 s ago.
        var records = EmployeeManager.Instance.employeeDataList;
        records.Find(e => e.et == EmployeeType.E2).StateStartTime -= 10;
        records.Find(e => e.et == EmployeeType.E1).StateStartTime -= 40;
        var room = records.Find(e => e.et == EmployeeType.roomEmloyee); // its skill used 70 s ago: cooled down
        (room.es, room.StatePersistentTime, room.StateCDTimes, room.StateStartTime) = (EmployeeState.Idle, 30, 30, TimeManager.GetNowTimeInt() - 70);
        int coins = Coins, level = Level;
        Play.Do("click Exit");
        Assert.Contains("[quit]", Play.Output);

        Play.Start(keepSaves: true);
        Assert.True(Play.Until(() => On("bg/1/bg/upbtn/value")));
        Play.Wait(0.5f);
        Assert.Equal(coins.ToString(), Text("totalCoin/num"));
        Assert.Equal(level.ToString(), Text("bg/0/bg/upbtn/value"));
        Assert.Equal("1", Text("bg/1/bg/upbtn/value"));
        Assert.Equal(-400f, Y("bg/1"));
        Assert.Equal(1000f, GameObject.Find("bg/house/pipe").GetComponent<RectTransform>().sizeDelta.y);
        Assert.Equal("2", Text("elevator/lvUpBtn/value"));
        Assert.Equal("2", Text("main/rightHouse/upbtn/value"));
        Assert.True(On("bg/1/bg/em/emicon")); // room 1 may still hire
        Assert.Equal("可加速", Text(RoomEm + "/t1"));
        records = EmployeeManager.Instance.employeeDataList;
        var lift = records.Find(e => e.et == EmployeeType.E2);
        var porter = records.Find(e => e.et == EmployeeType.E1);
        Assert.Equal(EmployeeState.Work, lift.es);
        Assert.InRange(lift.StatePersistentTime, 18, 20); // 30 s active, 10 s gone
        Assert.StartsWith("加速中:", Text(LiftEm + "/t1"));
        Assert.Equal(EmployeeState.Idle, porter.es);
        Assert.InRange(porter.StateCDTimes, 18, 20); // 30 s cooldown from 30 s after the use
        Assert.StartsWith("冷却中", Text(PorterEm + "/t1"));
        Assert.Equal(EmployeeState.ReadWork, records.Find(e => e.et == EmployeeType.roomEmloyee).es);
        Assert.DoesNotContain("存时间出了问题", Play.Output);
        Play.Wait(3);
        Assert.True(GameObject.Find("bg/0/bg/worker").transform.localPosition.x > 0); // room 0 digs by itself
        Play.Wait(40);
        Assert.True(Coins > coins); // and the lift and porter carry
        Assert.DoesNotContain("[exception]", Play.Output);
    }

    [Fact]
    public void TheMinuteSaveKeepsTheLoopWhenTheGameEndsWithoutExit()
    {
        Enter("h8-minute");
        Play.Do(Dig);
        Play.Wait(17.2f);
        Round();
        Round();
        Buy("bg/0/bg/upbtn", "1");
        Play.Do(Box, Dig);
        Play.Wait(17.2f);
        Play.Do("click hamal");
        Play.Wait(2.5f); // the porter carries 20, the room's pile is 40
        Assert.Equal("20", Text("hamal/coin/num"));
        Assert.Equal("40", Pile(0));
        Assert.Equal(10, Coins);
        TimeManager.CheckTime(DateTime.Now.AddMinutes(1)); // a minute on the wall clock

        Play.Start(keepSaves: true);
        Assert.True(Play.Until(() => On("bg/0/bg/upbtn/value")));
        Play.Wait(0.5f);
        Assert.Equal("10", Text("totalCoin/num"));
        Assert.Equal("2", Text("bg/0/bg/upbtn/value"));
        Assert.Equal("40", Pile(0));
        Play.Do("click hamal");
        Play.Wait(5.7f);
        Assert.Equal("30", Text("totalCoin/num")); // what the porter carried
    }
}
