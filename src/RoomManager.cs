/*
 * Plain singleton, not a MonoBehaviour, that builds and tracks the rooms. InitNecessaryData must
 * supply the room dictionary before Init. Init finds the scene objects, instantiates one room
 * prefab per entry stacked downward, and places the add-room button below the last room. Buying a
 * room sends RoomCreateMsg with its price and appends a new entry; SaveRoomData writes all entries
 * to one file. Rooms read selectRoomId and box to coordinate level-ups, hiring and money pickup.
 */
using System.Collections.Generic;
using Tools;
using UnityEngine;
using UnityEngine.UI;

public class RoomManager {

    [HideInInspector]
    public Transform roomParent;
    [HideInInspector]
    public Transform room;
    [HideInInspector]
    public Transform box;
    [HideInInspector]
    public Transform addRoomTab;
    /// <summary>
    /// Vertical spacing between rooms: room k sits at startPos.y - 400 * k, so room 2 is 800 below
    /// the template.
    /// </summary>
    [HideInInspector]
    public float offestHeight = 400;

    /// <summary>
    /// Read by every Room's Update; money pickup from the box happens only while it is true.
    /// </summary>
    [HideInInspector]
    public bool startChecking;
    /// <summary>
    /// Room targeted by the next broadcast level-up or hire message; -1 until a room sets it.
    /// </summary>
    [HideInInspector]
    public int selectRoomId = -1;

    private Vector2 startPos;
    private int roomCount;
    public static RoomManager instance;
    /// <summary>
    /// Price step: the next room costs 1000 times the current room count, e.g. 3000 with three
    /// rooms.
    /// </summary>
    private int nextRoomNeedCoins = 1000;
    public Dictionary<int, RoomData> roomDataDic;

    public static RoomManager GetInstance()
    {
        if (instance == null)
        {
            instance = new RoomManager();
        }
        return instance;
    }

    public void Init(){
        roomParent = GameObject.Find ("bg").transform;
        room = roomParent.Find ("room");
        box = roomParent.Find ("house/pipe/box");
        addRoomTab = roomParent.Find ("addRoomBtn");
        InitData ();
        InitRoom ();
        ResetBtn ();
    }

    public void InitNecessaryData(Dictionary<int,RoomData> data)
    {
        // Must run before Init, since InitRoom and ResetBtn read this dictionary.
        roomDataDic = data;
    }

    void InitData(){
        // The template room's position anchors all room positions, so it is captured before any
        // room is created.
        startPos = room.localPosition;
        MsgDispather.Instance.AddEventListener("TotalCoinsMsg", ShowTab);
    }


    /// <summary>
    /// 改变房间的资金数量
    /// </summary>
    /// <param name="roomid">Roomid.</param>
    /// <param name="money">money.</param>
    public void ChangeRoomMoney(int roomid,int money)
    {

        // Unknown room ids are ignored.
        if (roomDataDic.ContainsKey(roomid))
        {
            roomDataDic[roomid].money += money;
        }
    }

    public void ResetBtn()
    {
        // Placed 330 below the child named after the highest id, so rooms must be named 0 to
        // roomCount-1. The button shows with two or more rooms, or once room 0 reaches level 10.
        addRoomTab.localPosition = new Vector2(addRoomTab.localPosition.x, roomParent.Find((roomCount-1).ToString()).localPosition.y - 330);
        addRoomTab.Find("value").GetComponent<Text>().text = (nextRoomNeedCoins * roomCount).ToString();
        addRoomTab.Find ("value").GetComponent<Text> ().color = CoinsControl.instance.totalCoinsNum >= nextRoomNeedCoins * roomCount ? Color.white : Color.red;
        addRoomTab.gameObject.SetActive(roomCount >1||(roomCount==1 &&roomDataDic[0].level>=10));
    }

    private void ShowTab(object[] param)
    {
        addRoomTab.Find("value").GetComponent<Text>().color = CoinsControl.instance.totalCoinsNum >= nextRoomNeedCoins * roomCount ? Color.white : Color.red;
    }

    void InitRoom() {
       
        // Rooms are positioned and named by key, while roomCount only counts entries, so the keys
        // must run 0 to n-1 for later ids to line up.
        var enumerator = roomDataDic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            roomCount++;
            GameObject room = GameObject.Instantiate(ResourceManager.Instance.ResourceLoad<GameObject>("Prefabs/room"), roomParent);
            room.transform.localPosition = new Vector2(startPos.x, startPos.y - offestHeight * enumerator.Current.Key);
            room.transform.localScale = Vector3.one;
            room.transform.name = enumerator.Current.Key.ToString();
            // roomId and roomData are set right after AddComponent; Room.Start runs later, so both
            // are in place when it reads them.
            Room control = room.AddComponent<Room>();
            control.roomId = enumerator.Current.Key;
            control.roomData = enumerator.Current.Value;
        }

        addRoomTab.GetComponent<Button>().onClick.AddListener(OnClickAddRoom);

    }

    /// <summary>
    /// 保存房间数据
    /// </summary>
    public void SaveRoomData() 
    {
        // Each room becomes a JSON object followed by a percent sign, the last one included, in
        // dictionary enumeration order.
        string content = string.Empty;
        foreach (KeyValuePair<int, RoomData> item in roomDataDic)
        {
            content += CymeRio.Json.ToJson(item.Value) + "%";
        }
        FileManager.Instance.SaveFile(GamePath.Instance.UserDataPath+"RoomData.txt", content);
    }


    /// <summary>
    /// 创建新房间
    /// </summary>
    public void CreatNewRoom()
    {
        // The new id is the old room count: the fourth room gets id 3, sits 1200 below the
        // template, and its height field is 4.
        roomCount++;
        GameObject room = GameObject.Instantiate(ResourceManager.Instance.ResourceLoad<GameObject>("Prefabs/room"), roomParent);
        room.transform.localPosition = new Vector2(startPos.x, startPos.y - offestHeight * (roomCount-1));
        room.transform.localScale = Vector3.one;
        room.transform.name = (roomCount - 1).ToString();
        Room control = room.AddComponent<Room>();
        control.roomId = roomCount - 1;
        RoomData roomData = new RoomData();
        roomData.hasManager = false;
        roomData.height = roomCount;
        roomData.level = 1;
        roomData.money = 0;
        roomData.id = control.roomId;
        control.roomData = roomData;
        roomDataDic.Add(control.roomId, roomData);

        ResetBtn();

    }

    void OnClickAddRoom()
    {
        // At most eight rooms can be bought; this cap is checked before the price.
        if (roomCount >= 8)
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "敬请期待后续开放！", null);
            return;
        }
        if (CoinsControl.GetInstance().totalCoinsNum < nextRoomNeedCoins* roomCount)
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "金币不足！", null);
            return;
        }
        // Sent before roomCount grows, so it carries the price for the current count.
        MsgDispather.Instance.SendMessage("RoomCreateMsg", (nextRoomNeedCoins * roomCount));
        CreatNewRoom();
    }

    public void SendLvUnLockMsg()
    {
        MsgDispather.Instance.SendMessage("LvUnLockEpMsg");
    }

    public void SendLvTenUnLockMsg()
    {
        MsgDispather.Instance.SendMessage("LvTenUnlockMsg");
        // Also refreshes the add-room button, whose visibility depends on room 0 reaching level
        // 10.
        ResetBtn();
    }
}
