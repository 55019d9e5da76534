// The start: does the host's part and no more. It describes the game's two scenes, loginScene
// (first) and game, as the root objects and components they hold, with the inspector fields that
// point at other scene objects, and hands them to the stand-in engine's player loop.
using System;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        Player.AddScene("loginScene", BuildLogin);
        Player.AddScene("game", BuildGame);
    }

    static GameObject Root(string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        foreach (Type t in components)
            go.AddComponent(t);
        return go;
    }

    static Transform Child(GameObject root, string path)
    {
        return root.transform.Find(path);
    }

    static void BuildLogin()
    {
        GameObject ui = Root("UI", typeof(UItoolTip));
        ui.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        Child(ui, "tooltip");
        Child(ui, "camera").gameObject.AddComponent<AudioSource>();
        Root("SeverAPI", typeof(SeverAPI));
        Root("GTSceneManager", typeof(GTSceneManager));
        Root("Social", typeof(TelnoTec.Social));
        Root("UmengGame", typeof(TelnoTec.UmengGame));
        Root("GuidesModel", typeof(GuidesModel));
        Root("EmployeeManager", typeof(EmployeeManager));
        GameObject login = Root("login");
        Child(login, "bg/show").gameObject.SetActive(false); // the busy mark, shown only during a request
        login.AddComponent<LoginScene>();
    }

    static void BuildGame()
    {
        GameObject main = Root("main", typeof(UIbtnManager), typeof(AnimatorControl));
        UIbtnManager btns = main.GetComponent<UIbtnManager>();
        foreach (string field in new[] { "gold", "red", "addSpeedBtn", "addLevelBtn", "playingBtn", "housePress",
            "sellHouseTra", "everyDayGoldBtn", "shakeBtn", "autoSellBtn", "yestodayBtn", "shareBtn",
            "personCenterBtn", "groupBtn", "hlddBtn", "unReciveRedPackBtn" })
            Inspector.Set(btns, field, Child(main, field));
        Inspector.Set(btns, "tg", Child(main, "tg").gameObject);
        Inspector.Set(btns, "levelUpShowMoney", Child(main, "levelUpShowMoney").gameObject);
        Inspector.Set(btns, "lvlPress", Child(main, "lvlPress").gameObject);
        Child(main, "rightHouse");
        Child(main, "dayBtn");
        GameObject uiControl = Root("UIControl", typeof(UIControl));
        // The mine view sits inside the main canvas object: InputManager drags it in its parent's space.
        GameObject mine = Child(uiControl, "mine").gameObject;
        mine.AddComponent<InputManager>();
        Child(mine, "lawn").GetComponent<RectTransform>().sizeDelta = new Vector2(1080, 4000);
        GameObject bg = Root("bg");
        Child(bg, "room");
        Child(bg, "addRoomBtn");
        Child(bg, "house/pipe").GetComponent<RectTransform>().sizeDelta = new Vector2(100, 600);
        Child(bg, "house/pipe/box").GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
        // The room prefab's worker holds its animator driver and mover from the start, as the prefab does.
        GameObject worker = Resources.Load<GameObject>("Prefabs/room").transform.Find("bg/worker").gameObject;
        if (worker.GetComponents<WorkerMove>().Length == 0)
        {
            worker.AddComponent<Animator>();
            worker.AddComponent<WorkerAimatorControl>();
            worker.AddComponent<WorkerMove>();
        }
        Root("hamal", typeof(Animator), typeof(HamalAnimatorContr), typeof(HamalMove));
        Root("Exit", typeof(Button));
        Child(Root("totalCoin"), "num");
        GameObject elevator = Root("elevator", typeof(ElevatorManager));
        ElevatorManager em = elevator.GetComponent<ElevatorManager>();
        Inspector.Set(em, "emicon", Child(elevator, "emicon"));
        Inspector.Set(em, "boxTra", Child(bg, "house/pipe/box"));
        Inspector.Set(em, "pipeTra", Child(bg, "house/pipe"));
        Inspector.Set(em, "offestY", 400f);
        Inspector.Set(em, "coinText", Child(bg, "house/pipe/box/coin").gameObject);
        Inspector.Set(em, "warehouseCoinText", Child(elevator, "warehouse").gameObject);
        Inspector.Set(em, "lvUpBtn", Child(elevator, "lvUpBtn"));
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        Player.Boot("loginScene");
        Player.Run(Console.In);
    }
}
