/*
 * Controls one room: it shows its stored money and level, lets the player upgrade it, and hands
 * its money to the elevator box when the box passes. RoomManager adds the component and sets
 * roomId and roomData before Start runs. Start then subscribes to dispatcher messages, reads the
 * data, finds UI children by path and sets up the employee icon. Level-up, hire and skill messages
 * reach every room, and each handler filters on RoomManager.selectRoomId or an id in the message.
 * OutPutCoins adds incoming money multiplied by the level.
 */
using UnityEngine;
using UnityEngine.UI;

public class Room : MonoBehaviour {

    /// <summary>
    /// Set by RoomManager right after AddComponent; it is also the room's child name and vertical
    /// slot index.
    /// </summary>
    [HideInInspector]
    public int roomId;
    /// <summary>
    /// Assigned by RoomManager before Start; InitData reads level, money and hasManager from it.
    /// </summary>
    [HideInInspector]
    public RoomData roomData;
    private int level;
    private int currentMoney;
    private int lastBoxY; // the box's height last frame: a box moving more than 2 units a frame still passes the room

    private Transform worker;
    private Transform coinTra;
    private Transform lvUpBtn;
    private Transform lvUpBtnTab;
    private bool working;
    private Animator anim;
    /// <summary>
    /// Level cap; at 100 the upgrade badge hides and the upgrade button refuses.
    /// </summary>
    private int limMaxLv = 100;

    /// <summary>
    /// Coins needed per level: upgrading from level L requires L * 30 coins, so level 4 needs 120.
    /// </summary>
    [HideInInspector]
    public int testData = 30;

    private Transform emicon;

    void Start ()
    {
        RegMsg();
        InitData();
        InitUI();
        InitEmployee();
    }

    void RegMsg()
    {
        // TotalCoinsMsg carries the new coin total as its first argument, which ShowTab casts to
        // int.
        MsgDispather.Instance.AddEventListener("TotalCoinsMsg", ShowTab);
        // The unlock listener is needed only while employees are locked; InitRoomEmployee removes
        // it after the first unlock.
        if (!GameManager.GetInstance().unLockEmployee)
        {
            MsgDispather.Instance.AddEventListener("LvUnLockEpMsg", InitRoomEmployee);
        }
        MsgDispather.Instance.AddEventListener("RoomASMsg",RecvUseSkillMsg);
        MsgDispather.Instance.AddEventListener("SkillEnterCDMsg", RecvSkillCDMsg);
        MsgDispather.Instance.AddEventListener("RoomLvUpMsg", RecvRoomLvUpMsg);
        MsgDispather.Instance.AddEventListener("RoomAddMangerMsg", RecvRoomAddManager);
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    void InitData(){
        anim = transform.Find("bg/worker").GetComponent<Animator>();
        level = roomData.level;
        currentMoney = roomData.money;
        working = roomData.hasManager;

        // Without a manager, the room background works as a button that starts the worker by hand;
        // hiring a manager removes this handler.
        if (!working)
        {
            UITools.AddButtonClickEvent(transform.Find("bg").gameObject,OnClickEvent);
        }
    }

    void InitUI(){
        emicon = transform.Find ("bg/em");
        coinTra = transform.Find("bg/coin");
        lvUpBtn = transform.Find ("bg/upbtn");
        lvUpBtn.GetComponent<Button> ().onClick.AddListener (OnClickLvUpBtn);
        lvUpBtnTab = lvUpBtn.Find ("tab");
        //工人;
        worker = transform.Find ("bg/worker");
        //金币数
        coinTra.Find("num").GetComponent<Text>().text = currentMoney.ToString();
        //等级
        lvUpBtn.Find ("value").GetComponent<Text> ().text = level.ToString();

        // The badge shows when the next upgrade is affordable and the cap is not reached; level 3
        // needs 90 coins, for example.
        lvUpBtnTab.gameObject.SetActive (CoinsControl.GetInstance().totalCoinsNum >= level * testData && level < limMaxLv);

    }

    private void InitRoomEmployee(object[] param)
    {
        // Runs once on unlock: shows the hire icon, makes it clickable, and asks RoomManager to
        // refresh the add-room button.
        MsgDispather.Instance.RemoveEventListener("LvUnLockEpMsg", InitRoomEmployee);
        emicon.gameObject.SetActive(true);
        UITools.AddButtonClickEvent(emicon.Find("emicon").gameObject,AddEmployee);
        RoomManager.GetInstance().ResetBtn();
    }

    /// <summary>
    /// 初始化员工
    /// </summary>
    void InitEmployee() {
        if (!GameManager.GetInstance().unLockEmployee)
        {
            emicon.gameObject.SetActive(false);
        }
        else
        {
            emicon.gameObject.SetActive(true);
            // A room that already has a manager gets its employee display built directly;
            // otherwise the icon stays a hire button.
            if (roomData.hasManager)
            {
                EmployeeManager.Instance.InitEmployee(emicon, (int)EmployeeType.roomEmloyee,roomId,true);
            }
            else {
                UITools.AddButtonClickEvent(emicon.Find("emicon").gameObject, AddEmployee);
            }
        }
    }

    /// <summary>
    /// 添加员工
    /// </summary>
    void AddEmployee()
    {
        // RoomAddManagerMsg reaches every room, so selectRoomId records which room is hiring.
        RoomManager.GetInstance().selectRoomId = roomId;
        EmployeeData data = new EmployeeData(-1,EmployeeType.roomEmloyee);
        GTUIManager.Instance.OpenWindow(typeof(ReManagerWin),"Prefabs/ReManager",true,null,data);
    }


    /// <summary>
    /// 房间添加经理的消息回调
    /// </summary>
    /// <param name="param">Parameter.</param>
    void RecvRoomAddManager(object[] param)
    {
        if (RoomManager.GetInstance().selectRoomId != roomId)
        {
            return;
        }
        emicon.Find("emicon").gameObject.SetActive(false);
        roomData.hasManager = true;
        EmployeeManager.Instance.InitEmployee(emicon, (int)EmployeeType.roomEmloyee, roomId, false);
        UITools.RemoveButtonClickEvent(transform.Find("bg").gameObject);
        // Switches the worker to automatic movement and starts it if it is idle.
        worker.GetComponent<WorkerMove>().autoMove = roomData.hasManager;
        if (!worker.GetComponent<WorkerMove>().IsWorking){
            worker.GetComponent<WorkerMove>().StartWork(false);
        }
    }

    void OnClickLvUpBtn()
    {
        // Coins are checked before the cap, so a capped room that lacks coins reports lack of
        // coins.
        if (CoinsControl.GetInstance().totalCoinsNum < level * testData)
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose,"金币不足！",null);
            return;
        }

        if (level >= limMaxLv)
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "你已经升至满级！", null);
            return;
        }

        // selectRoomId makes RecvRoomLvUpMsg apply the result only to this room.
        RoomManager.GetInstance().selectRoomId = roomId;
        GTUIManager.Instance.OpenWindow(typeof(RoomLvUpWin),"Prefabs/LevelUp",true,null,roomId);
    }

    void ShowTab(object[] param)
    {
        // The first argument must be a boxed int; any other type throws InvalidCastException.
        int tmpNum = (int)param[0];
        lvUpBtnTab.gameObject.SetActive (tmpNum >= level * testData && level < limMaxLv);
    }

    //技能作用效果
    void RecvUseSkillMsg(object[] param) 
    {
        int roomid = (int)param[0];
        // Only the room whose id matches the first argument speeds up its worker.
        if (roomid == roomId)
        {
            worker.GetComponent<WorkerMove>().Speeding = true;
        }
        else
            return;
    }

    void RecvSkillCDMsg(object[] param)
    {
        EmployeeData data = (EmployeeData)param[0];
        // The cooldown ends the speed-up only for the room whose id equals the employee id, and
        // only for room employees.
        if (data.employeeId == roomId && data.et == EmployeeType.roomEmloyee)
        {
            worker.GetComponent<WorkerMove>().Speeding = false;
        }
        else
            return;
    }

    /// <summary>
    /// 房间升级
    /// </summary>
    /// <param name="param">Parameter.</param>
    void RecvRoomLvUpMsg(object[] param)
    {
        if (roomId != RoomManager.GetInstance().selectRoomId)
        {
            return;
        }
        // param[1] is the number of levels gained, added to the current level.
        int _lv = (int)param[1];
        roomData.level += _lv;
        level = roomData.level;
        // Room 0 at level 5 unlocks employees, and at level 10 the add-room button; the
        // GameManager flags make each unlock fire once. A jump from 4 to 11 triggers both in one
        // call.
        if(roomId == 0 && level >= 5 && !GameManager.GetInstance().unLockEmployee)
        {
            RoomManager.GetInstance().SendLvUnLockMsg();
            GameManager.GetInstance().unLockEmployee = true;
        }

        if(roomId == 0 && level >= 10 && !GameManager.GetInstance().unLockLvTen)
        {
            RoomManager.GetInstance().SendLvTenUnLockMsg();
            GameManager.GetInstance().unLockLvTen = true;
        }
        lvUpBtn.Find ("value").GetComponent<Text> ().text = level.ToString();
        lvUpBtnTab.gameObject.SetActive (CoinsControl.GetInstance().totalCoinsNum >= level * testData && level < limMaxLv);
    }

    void Update ()
    {
        if (RoomManager.GetInstance().startChecking)
        {
            // Pays out when the box's integer height is at or below the room's and was above room
            // height minus 2 last frame. For a room at y 500, a box going from 501 to 499 pays,
            // but a box already at 498 last frame does not.
            if (((int)RoomManager.GetInstance().box.position.y <= (int)this.transform.position.y))
            {
                if ((lastBoxY > (int)this.transform.position.y - 2) && currentMoney != 0)
                {
                    // Money goes to the elevator first and is then zeroed; an empty room sends
                    // nothing.
                    MsgDispather.Instance.SendMessage("ElevatorMoneyMsg", currentMoney);
                    ClearRoomMoney();
                }
            }

        }
        // Recorded every frame, even when checking is off, so the first checked frame compares
        // against a current height.
        lastBoxY = (int)RoomManager.GetInstance().box.position.y;
    }

    public void OutPutCoins(int money) 
    {
        // Income scales with level: 10 coins arriving at level 3 add 30.
        roomData.money += (money) * level;
        currentMoney = roomData.money;
        coinTra.Find("num").GetComponent<Text>().text = currentMoney.ToString();
    }

    private void OnClickEvent()
    {
        if (!worker.GetComponent<WorkerMove>().IsWorking)
        {
            worker.GetComponent<WorkerMove>().StartWork(false);
        }
    }


    void ClearRoomMoney()
    {
        // The money is cleared only while RoomManager still lists this room id.
        if (RoomManager.GetInstance().roomDataDic.ContainsKey(roomId)) 
        {
            roomData.money = 0;
            currentMoney = roomData.money;
            coinTra.Find("num").GetComponent<Text> ().text = currentMoney.ToString();
        }
    }
}
