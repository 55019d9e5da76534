/// <summary>
/// Holds event names as string constants in two groups: GlobalEvent for app-wide signals such as
/// volume change, pause, the end of the logo video, audio start and end, the Android back key and
/// the start, progress and end of async preloading, and UILogicEvent for game updates such as money
/// changes, level-ups, added managers, speed boosts and skill cooldowns. In GlobalEvent each value
/// equals its constant's name; UILogicEvent values differ, e.g. TotalMoneyChange is
/// "TotalCoinsMsg", so senders and listeners must use the constant. All values are distinct, so no
/// two constants name the same event.
/// </summary>
public class GlobalEvent
{
    /// <summary>
    /// 音量改变
    /// </summary>
    public const string GlobalVolumeChange = "GlobalVolumeChange";

    /// <summary>
    /// Logo视频播放结束
    /// </summary>
    public const string GameLogoVideoPlayOver = "GameLogoVideoPlayOver";
    /// <summary>
    /// 游戏暂停
    /// </summary>
    public const string GamePause = "GamePause";

    /// <summary>
    /// 开始异步加载场景
    /// </summary>
    public const string PreLoadStart = "PreLoadStart";

    /// <summary>
    /// 异步加载进度
    /// </summary>
    public const string PreLoadProgress = "PreLoadProgress";

    /// <summary>
    /// 异步加载结束
    /// </summary>
    public const string PreLoadEnd = "PreLoadEnd";

    /// <summary>
    /// 音频播放开始
    /// </summary>
    public const string AudioPlayStart = "AudioPlayStart";

    /// <summary>
    /// 音频播放结束
    /// </summary>
    public const string AudioPlayEnd = "AudioPlayEnd";
    /// <summary>
    /// 安卓的返回按键
    /// </summary>
    public const string AndroidBackKey = "AndroidBackKey";
}
/// <summary>
/// UI相应逻辑事件
/// </summary>
public class UILogicEvent
{

    /// <summary>
    /// 账户余额改变事件
    /// </summary>
    public const string TotalMoneyChange = "TotalCoinsMsg";
    //获取电梯里的钱
    public const string GetWarehouseMoney = "GetElevatorMoneyMsg";
    /// <summary>
    /// 房间内灰尘金额改变事件
    /// </summary>
    public const string RoomMoneyChange = "RoomMoneyMsg";
    /// <summary>
    /// 电梯内钱币数量改变事件
    /// </summary>
    public const string ElevatorMoneyChange = "ElevatorMoneyMsg";
    /// <summary>
    /// 仓库内钞票改变事件
    /// </summary>
    public const string WarehouseMoneyChange = "WarehouseMoneyMsg";

    /// <summary>
    /// 电梯升级事件
    /// </summary>
    public const string ElevatorLvUp = "ElevatorLvUpMsg";
    /// <summary>
    /// 房间升级事件
    /// </summary>
    public const string RoomLvUpChange = "RoomLvUpMsg";
    /// <summary>
    /// 挑夫升级事件
    /// </summary>
    public const string HamalLvUp = "HamalLvUpMsg";
    /// <summary>
    /// newRoomCreate 新建room事件
    /// </summary>
    public const string NewRoomCreate = "RoomCreateMsg";
    /// <summary>
    /// unLockEmployee
    /// </summary>
    public const string UnLockEmployee = "LvUnLockEpMsg";
    /// <summary>
    /// 1V到达10级解锁
    /// </summary>
    public const string UnLockLvTen = "LvTenUnlockMsg";


    /// <summary>
    /// 贵宾的经理事件
    /// </summary>
    public const string HamalAddManager = "HamalAddManagerMsg";
    /// <summary>
    /// 电梯的经理事件
    /// </summary>
    public const string EleAddManager = "EleAddManagerMsg";
    /// <summary>
    /// 仓库的经理事件
    /// </summary>
    public const string RoomAddManager = "RoomAddMangerMsg";

    /// <summary>
    /// 电梯增加S时间
    /// </summary>
    public const string ElevatorAddSpeed = "ElevatorASMsg";
    /// <summary>
    /// 贵宾增加S时间
    /// </summary>
    public const string HamalAddSpeed = "HamalASMsg";
    /// <summary>
    /// 房间增加S时间
    /// </summary>
    public const string RoomAddSpeed = "RoomASMsg";

    /// <summary>
    /// 进入技能冷却
    /// </summary>
    public const string SkillEnterCD = "SkillEnterCDMsg";
    /// <summary>
    /// 技能冷却完成
    /// </summary>
    public const string SkillCDComplet = "SkillCDCompletMsg";
}
