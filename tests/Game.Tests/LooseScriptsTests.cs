// Issue 9: the MonoBehaviours no code adds and no scene of the start holds, attached with `add` to
// placeholder objects of the running game (inspector fields set as a scene or prefab would), and the
// helper classes' public calls. Game time is stepped by Play.Wait.
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.U2D;
using UnityEngine.UI;

public class LooseScriptsTests
{
    // `add` without stepping: Awake has run, Start comes with the next frame, so inspector fields
    // can be set first, as the scene or prefab holding the script would have them.
    static T Attach<T>(string path) where T : Component
    {
        // Sends the add command straight to the game, then finds the object by its path and
        // returns the component just added.
        Player.Command("add " + path + " " + typeof(T).Name);
        return GameObject.Find(path).GetComponent<T>();
    }

    /// <summary>
    /// Pointer events always sit at x 300; the tests compare only heights.
    /// </summary>
    static PointerEventData Pointer(float y) => new PointerEventData(null) { position = new Vector2(300, y) };
    static float Y(Component c) => c.transform.localPosition.y;

    /// <summary>
    /// Reads each tab as "yes" when only its yes child is active, "no" when only its no child is,
    /// and "?" otherwise; a new bar reads "mineral:yes group:no person:no".
    /// </summary>
    static string Tabs(Transform bar)
    {
        string s = "";
        foreach (var tab in new[] { "mineral", "group", "person" })
        {
            bool yes = bar.Find(tab + "/yes").gameObject.activeSelf, no = bar.Find(tab + "/no").gameObject.activeSelf;
            s += tab + ":" + (yes && !no ? "yes" : no && !yes ? "no" : "?") + " ";
        }
        return s.Trim();
    }

    // The mine window the bar made sits just under the bar.
    static bool MineShown(Transform bar)
    {
        Transform below = bar.parent.GetChild(bar.GetSiblingIndex() - 1);
        // The bar carries the switchWinControl and has the same name as the window it made, so the
        // missing component tells the two apart.
        return below.name == "mineralBg(Clone)" && below.gameObject.activeSelf && below.GetComponents<switchWinControl>().Length == 0;
    }

    [Fact]
    public void TabBarSwitchesIconsAndShowsTheMineTheClubAndThePersonCenter()
    {
        Play.Login("h9-tabs");
        // The placeholder mine window becomes the bar once the script is added.
        Play.Do("add UIControl/mineralBg(Clone) switchWinControl");
        Transform bar = UnityEngine.Object.FindObjectsOfType<switchWinControl>()[0].transform;
        Assert.Equal("mineral:yes group:no person:no", Tabs(bar));
        Assert.True(MineShown(bar));

        Play.Do("click UIControl/mineralBg(Clone)/group/no");
        Assert.Equal("mineral:no group:yes person:no", Tabs(bar));
        // The club's text appears some frames later, so the test polls for it.
        Assert.True(Play.Until(() => Play.Tree("UIControl").Contains("已解锁0%")));
        Assert.Contains("DigClub(Clone) [DigClubWin]", Play.Tree("UIControl"));

        Play.Do("click UIControl/mineralBg(Clone)/person/no");
        Assert.Equal("mineral:no group:no person:yes", Tabs(bar));
        // The person centre shows the player's name, which ends with this test's grant code.
        Assert.True(Play.Until(() => Play.Tree("UIControl").Contains("Name [Text \"矿工h9-tabs\"]")));
        Assert.DoesNotContain("DigClub(Clone)", Play.Tree("UIControl"));

        Play.Do("click UIControl/mineralBg(Clone)/mineral/no");
        Assert.Equal("mineral:yes group:no person:no", Tabs(bar));
        Assert.True(MineShown(bar));
        string tree = Play.Tree("UIControl");
        Assert.DoesNotContain("DigClub(Clone)", tree);
        Assert.DoesNotContain("PersonCenter(Clone)", tree);

        // A second visit shows the same club again.
        int asked = Play.Output.Length;
        Play.Do("click UIControl/mineralBg(Clone)/group/no");
        Assert.Equal("mineral:no group:yes person:no", Tabs(bar));
        // Exactly one DigClubWin: the second visit adds no other club.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<DigClubWin>());
        Assert.Contains("DigClub(Clone) [DigClubWin]", Play.Tree("UIControl"));
        Assert.DoesNotContain("[exception]", Play.Output.Substring(asked));
    }

    // A worker's place: the parent it stands in and its height there.
    static string Spot<T>() where T : Component
    {
        var all = UnityEngine.Object.FindObjectsOfType<T>();
        Assert.Single(all);
        // Name, parent and height rounded to a whole number, for example "npc_0(Clone)
        // pipeParent@380".
        return all[0].name + " " + all[0].transform.parent.name + "@" + (int)System.Math.Round(Y(all[0]));
    }

    [Fact]
    public void PipeLiftCarriesTheWorkersDownAndUpAndStartsTheNextRound()
    {
        Play.Login("h9-pipe");
        var lift = Attach<pipeManager>("bg/house/pipe");
        Inspector.Set(lift, "rightHouse", GameObject.Find("main/rightHouse"));
        Inspector.Set(lift, "mineral", GameObject.Find("UIControl/mineralBg(Clone)"));

        // The pipe is 600 high: the top row is at 85, the bottom row at -515, riders stand at 380.
        Play.Wait(3f);
        Assert.Equal("npc_0(Clone) pipeParent@380", Spot<npcMoveControl>());
        Assert.True(Y(lift.pipeParent) < -500);
        Play.Wait(1.5f);
        Assert.Equal("npc_0(Clone) house@-515", Spot<npcMoveControl>());
        Play.Wait(4.5f);
        Assert.Equal("npc1_0(Clone) pipeParent@380", Spot<npc1MoveControl>());
        Assert.True(Y(lift.pipeParent) < -500);
        Play.Wait(1.5f);
        Assert.Equal("npc1_0(Clone) house@-515", Spot<npc1MoveControl>());
        Assert.Equal("npc_0(Clone) pipeParent@380", Spot<npcMoveControl>());
        Play.Wait(2.5f);
        Assert.Equal("npc_0(Clone) house@85", Spot<npcMoveControl>());
        // The first worker's return puts a worker_0 under the mine window's woker child.
        Assert.Equal("worker_0(Clone)", GameObject.Find("UIControl/mineralBg(Clone)/woker").transform.GetChild(0).name);

        // After its 18 s trip the second worker rebuilds the lift with the next pair.
        Play.Wait(6f);
        Assert.Equal("npc_1(Clone) pipeParent@380", Spot<npcMoveControl>());
        Assert.Equal("npc1_1(Clone) house@85", Spot<npc1MoveControl>());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<pipeMove>());
        // The rebuilt lift has a single pipeMove again and its pipeParent back at height 0.
        Assert.Equal(0f, Y(lift.pipeParent));
        Assert.DoesNotContain("[exception]", Play.Output);
    }

    [Fact]
    public void RotationTurnsAndDragsStayWithinTheirBounds()
    {
        Play.Login("h9-drag");
        var spin = Attach<UIRotation>("main/dayBtn");
        float z = spin.transform.localEulerAngles.z;
        Play.Wait(1f);
        // After 1 s the z angle is 120 degrees less, compared to three decimal places.
        Assert.Equal(z - 4 * 30, spin.transform.localEulerAngles.z, 3);

        // UIDragMove: up and down between its starting height and maxPosY, following the pointer.
        var move = Attach<UIDragMove>("totalCoin");
        move.maxPosY = 300;
        // One frame passes, so the component's Start has run before the first drag.
        Play.Wait(0.1f);
        move.OnBeginDrag(Pointer(200));
        move.OnDrag(Pointer(300));
        // The object follows the pointer's rise: 0 + (300 - 200) = 100. A rise of 700 is held at
        // maxPosY 300, and ending the drag far below holds it at its start, 0.
        Assert.Equal(100f, Y(move));
        move.OnDrag(Pointer(900));
        Assert.Equal(300f, Y(move));
        move.OnEndDrag(Pointer(-500));
        Assert.Equal(0f, Y(move));

        // The mine view, dragged through the listener UITools gave it, stays within lawn:
        // 0 up to lawn's 4000 less the screen's 1920.
        var mine = GameObject.Find("UIControl/mine").GetComponent<UGUIDragEventListener>();
        mine.OnBeginDrag(Pointer(500));
        mine.OnDrag(Pointer(900));
        // 900 - 500 = 400; a 4500 rise is held at 4000 - 1920 = 2080, and a drop far below is held
        // at 0.
        Assert.Equal(400f, Y(mine));
        mine.OnDrag(Pointer(5000));
        Assert.Equal(2080f, Y(mine));
        mine.OnEndDrag(Pointer(-500));
        Assert.Equal(0f, Y(mine));
        Assert.DoesNotContain("[exception]", Play.Output);
    }

    [Fact]
    public void SmallScriptsDoTheirOneJob()
    {
        Play.Login("h9-small");
        int over = 0;
        // Adds the parameter count plus one, so one message without parameters makes over 1.
        MsgDispather.Instance.AddEventListener("GameLogoVideoPlayOver", p => over += p.Length + 1);
        Play.Do("add totalCoin/num VideoPlyerControl", "add Exit ScreenClick", "add main/dayBtn Empty4Raycast");
        var order = Attach<SetModleRener>("main/rightHouse");
        // The renderer field is set before any frame runs; after the waits its sorting order is
        // 9999.
        order.m_Rebderer = order.GetComponent<MeshRenderer>();
        var atlases = Attach<SpriteAtlasList>("elevator/emicon");
        Inspector.Set(atlases, "AtlasList", new[] { ResourceManager.Instance.LoadSpriteAtlas("main") });
        Play.Wait(0.5f);
        // VideoPlyerControl sends GameLogoVideoPlayOver once, between 0.5 s and 1.1 s after it is
        // added.
        Assert.Equal(0, over);
        Play.Wait(0.6f);
        Assert.Equal(1, over);
        Assert.Equal(9999, order.m_Rebderer.sortingOrder);
        // Assert.Same shows that ResourceManager hands out the same cached atlas, and the list
        // keeps only the one set here.
        Assert.Same(ResourceManager.Instance.LoadSpriteAtlas("main"), Assert.Single(atlases.AtlasList));
        Assert.Contains("dayBtn [Empty4Raycast]", Play.Tree("main"));

        // The listeners pass left clicks and drags on to their handlers.
        string heard = "";
        UITools.AddButtonClickEvent(GameObject.Find("main/dayBtn"), () => heard += "click ");
        var any = Attach<UGUIEventListener>("main/dayBtn");
        any.onClick = () => heard += "any-click ";
        any.onBeginDrag = e => heard += "begin ";
        any.onDrag = e => heard += "drag" + e.position.y + " ";
        any.onEndDrag = e => heard += "end";
        // A left click through the harness reaches both the button's click event and the
        // listener's onClick, in that order.
        Play.Do("click main/dayBtn");
        ((IPointerClickHandler)any).OnPointerClick(new PointerEventData(null) { button = PointerEventData.InputButton.Right });
        ((IBeginDragHandler)any).OnBeginDrag(Pointer(1));
        ((IDragHandler)any).OnDrag(Pointer(2));
        ((IEndDragHandler)any).OnEndDrag(Pointer(3));
        // drag2 is the pointer height passed to OnDrag; the right click added nothing.
        Assert.Equal("click any-click begin drag2 end", heard);

        // ScreenClick's object outlives the scene it came with.
        var kept = GameObject.Find("Exit");
        GameObject main = GameObject.Find("main");
        GTSceneManager.Instance.EnterScene("game");
        Play.Wait(0.2f);
        // Compared with == because Unity's overloaded equality reports a destroyed object as null
        // while the reference is still set.
        Assert.True(main == null);
        Assert.False(kept == null);
        Assert.Single(kept.GetComponents<ScreenClick>());
        // After the load, two Button objects are named Exit.
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Button>().Count(b => b.name == "Exit"));
        Assert.DoesNotContain("[exception]", Play.Output);
    }

    [Fact]
    public void DemoTestLogsAndRunsItsCoinRingAndFade()
    {
        Play.Login("h9-demo");
        Play.Do("add totalCoin demoTest", "send totalCoin OnClickOKBtn");
        // OnClickOKBtn logs 1.00 as an error.
        Assert.Contains("[error] 1.00", Play.Output);
        var demo = GameObject.Find("totalCoin").GetComponent<demoTest>();
        Text coins = demo.transform.Find("bg/bg/bg/coinsNum").GetComponent<Text>();
        Assert.Equal("Icon/generalWin/5_m", demo.transform.Find("bg/bg/okBtn/multiple").GetComponent<Image>().sprite.name);
        // Over about half a second the count runs from 10 to 50 while the text rises and fades;
        // then it is back at height 0 with full alpha.
        Assert.Equal("10", coins.text);
        Play.Wait(0.25f);
        Assert.InRange(Y(coins), 20f, 80f);
        Assert.InRange(coins.color.a, 0.2f, 0.8f);
        Play.Wait(0.3f);
        Assert.Equal("50", coins.text);
        Assert.Equal(0f, Y(coins));
        Assert.Equal(1f, coins.color.a);

        // 3000 coins make a ring of five, flying out to 100 from the centre, the first straight up.
        demo.cions = demo.transform.Find("bg");
        // CreatCoins is private, so reflection calls it.
        typeof(demoTest).GetMethod("CreatCoins", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(demo, new object[] { 3000 });
        Play.Wait(0.6f);
        // Filtered by name because GetComponentsInChildren also returns bg's own transform.
        var ring = demo.cions.GetComponentsInChildren<Transform>().Where(t => t.name == "singleCoin(Clone)").ToArray();
        Assert.Equal(5, ring.Length);
        Assert.Equal(new Vector3(0, 100, 0), ring[0].localPosition);
        Assert.Equal(95.1f, ring[1].localPosition.x, 1);
        // Fits five coins 72 degrees apart, going clockwise, at radius 100: the second sits 18
        // degrees above the x axis, and 100 × cos 18° ≈ 95.1, 100 × sin 18° ≈ 30.9.
        Assert.Equal(30.9f, ring[1].localPosition.y, 1);
        Assert.DoesNotContain("[exception]", Play.Output);
    }

    [Fact]
    public void LoadingBarFillsAndEntersTheGameSceneOnlyOnceTheDataIsComplete()
    {
        // Before any login the data is not complete: the bar fills and the login scene stays.
        Play.Start();
        // Attached to the login screen, the bar reaches 100% within 5 s.
        Text per = StartLoading("login");
        Play.Wait(5f);
        Assert.Equal("100%", per.text);
        Assert.NotNull(GameObject.Find("login"));
        Assert.Null(GameObject.Find("main"));

        Play.Login("h9-load");
        per = StartLoading("main/dayBtn");
        GameObject main = GameObject.Find("main");
        Play.Wait(1f);
        // After 1 s the bar shows 20 to 40 percent; at 3.5 s main still stands; by 5 s the bar is
        // full and the game scene has replaced main, so the old main compares as null.
        Assert.InRange(int.Parse(per.text.TrimEnd('%')), 20, 40);
        Play.Wait(2.5f);
        Assert.False(main == null);
        Play.Wait(1.5f);
        Assert.Equal("100%", per.text);
        Assert.True(main == null);
        // The game scene's own main then shows level 1.
        Assert.True(Play.Until(() => Play.Tree("main").Contains("Lv.1")));
        Assert.DoesNotContain("[exception]", Play.Output);
    }

    // The window attached with `add`; its prefab's bar starts empty.
    static Text StartLoading(string path)
    {
        var win = Attach<LoadingPressWin>(path);
        win.transform.Find("load").GetComponent<Image>().fillAmount = 0;
        // The percentage text under load, which the tests read.
        return win.transform.Find("load/per").GetComponent<Text>();
    }

    /// <summary>
    /// The private sheet cache, read by reflection; it is null until InitManifest.
    /// </summary>
    static Dictionary<string, SpriteAtlasData> Sheets(ResourceManager res) =>
        (Dictionary<string, SpriteAtlasData>)typeof(ResourceManager).GetField("m_AtlasDic", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(res);

    [Fact]
    public void ResourceManagerCachesSheetsAfterInitManifestAndEvictsTheOldestEveryFiveMinutes()
    {
        Play.Start();
        var res = ResourceManager.Instance;
        Assert.NotNull(res.ResourceLoadSprite("UI/sheet0", "UI/sheet0"));
        // Before InitManifest a sprite still loads, but nothing is cached.
        Assert.Null(Sheets(res));
        res.InitManifest();
        for (int i = 0; i < 12; i++)
        {
            Assert.Equal("UI/sheet" + i, res.ResourceLoadSprite("UI/sheet" + i, "UI/sheet" + i).name);
            Thread.Sleep(2); // a sheet's last use is real time
        }
        // A sprite name the sheet does not hold gives null.
        Assert.Null(res.ResourceLoadSprite("UI/sheet3", "other"));
        // Using sheet0 again makes it the most recent, so sheets 1 and 2 become the two oldest.
        res.ResourceLoadSprite("UI/sheet0", "UI/sheet0");
        Assert.Equal(12, Sheets(res).Count);

        // Above ten sheets the least recently used go, on every fifth minute of the clock.
        DateTime start = DateTime.Now.AddYears(-1);
        TimeManager.CheckTime(start);
        for (int m = 1; m <= 4; m++)
            TimeManager.CheckTime(start.AddMinutes(m));
        Assert.Equal(12, Sheets(res).Count);
        TimeManager.CheckTime(start.AddMinutes(5));
        // 12 sheets less 2 leaves the ten most recent: sheets 1 and 2 go, and the just-used sheet0
        // stays.
        Assert.Equal(10, Sheets(res).Count);
        Assert.DoesNotContain("UI/sheet1", Sheets(res).Keys);
        Assert.DoesNotContain("UI/sheet2", Sheets(res).Keys);
        Assert.Contains("UI/sheet0", Sheets(res).Keys);

        // An atlas loads from UI/Atlas/ plus its name and is cached: the second call returns the
        // same object.
        SpriteAtlas atlas = res.LoadSpriteAtlas("main");
        Assert.Equal("UI/Atlas/main", atlas.name);
        Assert.Same(atlas, res.LoadSpriteAtlas("main"));
    }

    [Fact]
    public void HelpersKeepTablesMessagesSavesAndTimeText()
    {
        Play.Start();
        // Three rows, two of them with id 3.
        var table = CymeRio.Json.ToObject<DemoDataObject>("{\"dataList\":[{\"id\":3},{\"id\":7},{\"id\":3}]}");
        // Lookups find nothing until FillDic builds the index.
        Assert.Null(table.GetData<DemoData>(3));
        table.FillDic();
        // For a duplicate id the later row wins: the third row, not the first.
        Assert.Same(table.dataList[2], table.GetData<DemoData>(3));
        Assert.Equal(7, table.GetData<DemoData>(7).id);
        Assert.Null(table.GetData<DemoData>(5));
        // GetDataList hands back the list itself, not a copy.
        Assert.Same(table.dataList, table.GetDataList<DemoData>());

        string got = "";
        MsgDispather.EventHandle a = p => got += "a" + p[0], b = p => got += "b" + p.Length;
        MsgDispather.Instance.AddEventListener("h9", a);
        MsgDispather.Instance.AddEventListener("h9", b);
        // Trace: (1, 2) gives a1 and b2; after a is removed, (5) gives b1; after b is removed, (9)
        // gives nothing, so the result is "a1b2b1".
        MsgDispather.Instance.SendMessage("h9", 1, 2);
        MsgDispather.Instance.RemoveEventListener("h9", a);
        MsgDispather.Instance.SendMessage("h9", 5);
        MsgDispather.Instance.RemoveEventListener("h9", b);
        MsgDispather.Instance.SendMessage("h9", 9);
        Assert.Equal("a1b2b1", got);

        // A save name with a folder in it; DelFolder removes the folder, after which reading gives
        // null.
        UserDataPrefs.SaveSingData(new PrefData { money = "12.5", hasManager = true }, "h9/pref.txt");
        // The saved value cannot be read in the file on disk.
        Assert.DoesNotContain("12.5", File.ReadAllText(Tools.GamePath.Instance.UserDataPath + "h9/pref.txt"));
        PrefData back = UserDataPrefs.ReadSingleData<PrefData>("h9/pref.txt");
        Assert.Equal("12.5", back.money);
        Assert.True(back.hasManager);
        UserDataPrefs.DelFolder("h9");
        Assert.Null(UserDataPrefs.ReadSingleData<PrefData>("h9/pref.txt"));

        // 3725 s = 3600 + 120 + 5: hours, then minutes and seconds as two digits; 45 s shows only
        // the seconds.
        Assert.Equal("1小时02分钟05 秒", UITools.ConversionDisplayTime(3725));
        Assert.Equal("45 秒", UITools.ConversionDisplayTime(45));
    }
}
