/*
 * The game's global state: the login record, the server's answers (each Consver or Consever method
 * takes the JSON text of a reply's data object, or the text "null", and fills its cur* record
 * before SeverAPI runs the callback), the game config and user record, and the save data of the
 * classic mining loop (rooms, elevator, hamal, total coins). A plain class created on the first
 * GetInstance (LoginScene.InitData) and kept for the whole run, across scenes.
 */
using System;
using System.Collections.Generic;
using CymeRio;
using Tools;
using UnityEngine;

public class GameManager
{
    private static GameManager instance;

    public static GameManager GetInstance()
    {
        if (instance == null)
        {
            instance = new GameManager();
        }
        return instance;
    }

    private GameManager()
    {
        // TimeManager is driven by the Timer object; nothing else creates it.
        Timer.CreateTimer();
        LoadMineData();
    }

    #region 登录与服务器数据
    public LoginData curLoginData;
    public VersionData curVersionData;
    public GameConfigData gcf;
    public UserData userData;
    // Raised by the three login replies; LoginScene enters the game when all three are true.
    public bool dataComple;
    public bool userDataComple;
    public bool adDataComple;

    public SellReturnData curSellData;
    public LevelUpReturnData curLevelUpData;
    public RedPackReturnData curRedPackData;
    public GetGoldReturnData curGetGoldReturnData;
    public DayGetGoldReturnData dayGetGoldReturnData;
    public ShakeReturnData curShakeData;
    public BonusReturnData curBonusReturnData;
    public ExpressRewardAdData curExpressRewardAdData;
    public List<UnreceivedRedPackData> curUnreceivedRedPackDatas;
    public PersonCenterUserInfo curPersonCenterUserInfo;
    public SignInData curSignInData;
    public InvitationWinData curInvitationWinData;
    public MyInviterData curMyInviterData;
    public List<PersonCenterMsg> curPersonCenterMsgs;
    public GroupWinData curGroupWinData;
    public List<GroupFriendsData> curDirectFriends;
    public List<GroupFriendsData> curDiffuseFriends;
    public RedPackeMineData curRedMineData;
    public StartTurntableData curStartTurntableDatas;

    /// <summary>
    /// 保存登录数据
    /// </summary>
    public void SaveLoginData()
    {
        if (curLoginData != null)
        {
            UserDataPrefs.SaveSingData<LoginData>(curLoginData, ConstPath.loginData);
        }
    }

    /// <summary>
    /// Parses a reply's data text. Text that does not parse ("null" when data was not an object)
    /// gives null, and the callers below then keep the record they had (null the first time).
    /// </summary>
    private T Consver<T>(string json) where T : class
    {
        T t = Json.ToObject<T>(json);
        if (t == null)
        {
            Debug.LogError("服务器数据转换错误！" + typeof(T).Name + ":" + json);
        }
        return t;
    }

    public void ConsverGameConfigData(string json)
    {
        GameConfigData data = Consver<GameConfigData>(json);
        dataComple = data != null && data.MiningConfig != null && data.SystemConstant != null;
        if (dataComple)
        {
            gcf = data;
        }
    }

    public void ConsverUserData(string json)
    {
        UserData data = Consver<UserData>(json);
        userDataComple = data != null;
        if (userDataComple)
        {
            userData = data;
        }
    }

    /// <summary>
    /// The channel's ad settings: nothing in the game reads them, the reply only has to arrive.
    /// </summary>
    public void ConseverADdata(string json)
    {
        adDataComple = true;
    }

    public void ConseverSellData(string json)
    {
        curSellData = Consver<SellReturnData>(json) ?? curSellData;
    }

    public void ConseverLevelUpData(string json)
    {
        curLevelUpData = Consver<LevelUpReturnData>(json) ?? curLevelUpData;
    }

    public void ConsverGetRedPackData(string json)
    {
        curRedPackData = Consver<RedPackReturnData>(json) ?? curRedPackData;
        userData.amount = curRedPackData.amount;
    }

    public void ConsverGetGoldData(string json)
    {
        curGetGoldReturnData = Consver<GetGoldReturnData>(json) ?? curGetGoldReturnData;
    }

    public void ConseverDayGetGoldData(string json)
    {
        dayGetGoldReturnData = Consver<DayGetGoldReturnData>(json) ?? dayGetGoldReturnData;
    }

    public void ConseverShakeData(string json)
    {
        curShakeData = Consver<ShakeReturnData>(json) ?? curShakeData;
    }

    public void ConseverBonusData(string json)
    {
        curBonusReturnData = Consver<BonusReturnData>(json) ?? curBonusReturnData;
    }

    /// <summary>
    /// A rewarded video was created: keeps its code and reward, and starts the
    /// IncentiveVideosInterval cool-down from now.
    /// </summary>
    public bool ConsverExpressRewardAdData(string json)
    {
        ExpressRewardAdData data = Consver<ExpressRewardAdData>(json);
        if (data == null)
        {
            return false;
        }
        curExpressRewardAdData = data;
        if (UIbtnManager.instance != null)
        {
            UIbtnManager.instance.SaveExpressRewardTimes(TimeManager.GetNowTimeInt());
        }
        return true;
    }

    // The video-money and daily-task replies have no screen in this version.
    public void ConsverVideosMoney(string json)
    {
        Debug.Log("VideosMoney:" + json);
    }

    public void ConsverTaskProgress(string json)
    {
        Debug.Log("TaskProgress:" + json);
    }

    /// <summary>
    /// 矿场等级阶段: five levels a stage, ten stages (levels 1-5 → 1, 6-10 → 2, ..., 46 and up → 10),
    /// as the ten entries of ArchiveWin (ceil(level/5)); the mining animation is reloaded only
    /// below level 50, the start of the last stage's range.
    /// </summary>
    public int getUserLevelStage()
    {
        int level = userData == null ? 1 : Math.Max(userData.level, 1);
        return Math.Min((level - 1) / 5 + 1, 10);
    }
    #endregion

    #region 经典矿场存档
    // The classic loop's data, loaded with GameManager itself (LoginScene.InitData), so it is
    // there before any object of the game scene starts (HamalMove.Start reads the hamal's data,
    // ElevatorManager.Start the elevator's and the unlocks, then starts the rooms and coins).
    public ElevatorData elevatorData;
    // Room 0 at level 5 unlocks the managers, at level 10 the elevator and hamal levels.
    public bool unLockEmployee;
    public bool unLockLvTen;
    private PrefData prefData;
    private HamalData hamalData;
    private Dictionary<int, RoomData> roomDataDic;

    /// <summary>
    /// Reads the saves (fresh values on the first run: one room at level 1, nothing else owned),
    /// hands them to RoomManager, HamalManager and CoinsControl, and saves them again every minute
    /// (and on Exit), as a phone may end the game without Exit.
    /// </summary>
    private void LoadMineData()
    {
        roomDataDic = new Dictionary<int, RoomData>();
        string rooms = FileManager.Instance.ReadFileText(GamePath.Instance.UserDataPath + ConstPath.RoomData, true);
        if (!string.IsNullOrEmpty(rooms))
        {
            foreach (string s in rooms.Split('%'))
            {
                RoomData rd = Json.ToObject<RoomData>(s);
                if (rd != null)
                {
                    roomDataDic[rd.id] = rd;
                }
            }
        }
        if (!roomDataDic.ContainsKey(0))
        {
            roomDataDic.Clear();
            roomDataDic.Add(0, new RoomData { id = 0, money = 0, level = 1, hasManager = false, height = 1 });
        }

        prefData = UserDataPrefs.ReadSingleData<PrefData>(ConstPath.prefData);
        if (prefData == null || string.IsNullOrEmpty(prefData.money))
        {
            prefData = new PrefData { money = "0", saveTime = TimeManager.GetNowTimeInt() };
        }
        hamalData = UserDataPrefs.ReadSingleData<HamalData>(ConstPath.hamalData);
        if (hamalData == null)
        {
            hamalData = new HamalData { money = "0", level = 1, speed = 1f };
        }
        elevatorData = UserDataPrefs.ReadSingleData<ElevatorData>(ConstPath.elevatorData);
        if (elevatorData == null || string.IsNullOrEmpty(elevatorData.money) || string.IsNullOrEmpty(elevatorData.tMoney))
        {
            elevatorData = new ElevatorData { height = roomDataDic.Count - 1, money = "0", tMoney = "0", speed = 1f, level = 1 };
        }

        unLockEmployee = roomDataDic[0].level >= 5;
        unLockLvTen = roomDataDic[0].level >= 10;

        RoomManager.GetInstance().InitNecessaryData(roomDataDic);
        HamalManager.Instance.InitNecessaryData(hamalData);
        int carried;
        HamalManager.Instance.hamalCoinsNum = int.TryParse(hamalData.money, out carried) ? carried : 0;
        CoinsControl.GetInstance().InitNecessaryData(prefData);

        TimeManager.SetEveryMinute((id, time) => SaveMineData());
    }

    /// <summary>
    /// 保存矿场数据
    /// </summary>
    private void SaveMineData()
    {
        prefData.saveTime = TimeManager.GetNowTimeInt();
        hamalData.money = HamalManager.Instance.hamalCoinsNum.ToString();
        UserDataPrefs.SaveSingData<PrefData>(prefData, ConstPath.prefData);
        UserDataPrefs.SaveSingData<HamalData>(hamalData, ConstPath.hamalData);
        UserDataPrefs.SaveSingData<ElevatorData>(elevatorData, ConstPath.elevatorData);
        RoomManager.GetInstance().SaveRoomData();
        // The managers' skill records go with the hasManager flags saved above.
        EmployeeManager.Instance.SaveEmployeeData();
    }
    #endregion

    /// <summary>
    /// 退出游戏: saves everything, then quits.
    /// </summary>
    public void Exit()
    {
        SaveMineData();
        SaveLoginData();
        Application.Quit();
    }
}
