/*
 * Collects, as string constants, what the game uses to find its data: an encryption key and a log
 * file name, the .txt save file names for each game system, the jsonData/std_ table paths without
 * file extensions, and the prefab and atlas folder prefixes. Nothing here reads or writes files;
 * callers join these strings with their own base paths or load calls.
 */
using UnityEngine;

/// <summary>
/// Every member is a const, so each value is compiled into every caller; changing one needs a
/// rebuild of all code that uses it, and renaming a save file name leaves older saves under the old
/// name.
/// </summary>
public class ConstPath
{
    //加密文件
    public const string gameConfig = "JsonData/GameConfig";

    //文件名
    public const string logFileName = "DebugLog.txt";
    //加密key
    public const string encryptKey = "ENCRYPT_KEY_PLACEHOLDER";
    //userData的文件名
    public const string userFileName = "UserData.txt";
    /// <summary>
    /// Save file names, one for each game system, each with a .txt extension; every value is
    /// distinct, because two systems sharing a name would write into the same file.
    /// </summary>
    public const string prefData = "prefData.txt";
    public const string playerData = "playerData.txt";
    public const string localData = "localData.txt";
    public const string loginData = "loginData.txt";
    /// <summary>
    /// The constant's name and its file name differ here: elevatorData maps to elevator.txt.
    /// </summary>
    public const string elevatorData = "elevator.txt";
    public const string hamalData = "hamalData.txt";
    public const string userHabit = "userHabit.txt";
    public const string signDataName = "SignData.txt";
    public const string levelDataName = "LevelData.txt";
    public const string backpackDataName = "backpackData.txt";
    public const string ringGrilDataName = "RingGrilDataName.txt";
    public const string killBossDataName = "killBossDataName.txt";
    public const string stoneDiscountDataName = "stoneDiscountDataName.txt";
    public const string matchDataName = "matchDataName.txt";
    public const string boxerDataName = "boxerDataName.txt";
    public const string boxerMapDataName = "boxerMapDataName.txt";
    public const string pipeDataName = "pipeDataName.txt";
    public const string boostDataName = "boostDataName.txt";

    public const string matchMessageDataName = "matchMessageDataName.txt";
    public const string bioLabDataName = "bioLabDataName.txt";
    public const string watchTime = "watchTime.txt";
    public const string starBoxer = "starBoxer.txt";
    public const string moduleOpen = "moduleOpen.txt";
    public const string guideData = "guideData.txt";
    public const string watchAdsData = "watchAdsData.txt";
    public const string offLineName = "offLineName.txt";
    public const string saveE = "saveE.txt";
    /// <summary>
    /// replaceBoxerData maps to replaceBoxer.txt, and SuperEmployeeData to SuperEmployee.txt,
    /// without the Data suffix that the constant name carries.
    /// </summary>
    public const string replaceBoxerData = "replaceBoxer.txt";
    public const string RoomData = "RoomData.txt";
    public const string GameRepoter = "GameRepoter.txt";
    public const string Employee = "Employee.txt";
    public const string EmployeeName = "EmployeeName.txt";
    public const string GuideSystem = "GuideSystem.txt";
    public const string SuperEmployeeData = "SuperEmployee.txt";
    public const string BuffData = "BuffData.txt";
    public const string BoxerPersonData = "BoxerPerson.txt";
    //新增
    public const string needGuide = "needGuide";


    // config
    //前置动画数据
    public const string flyAnimData = "jsonData/std_flyAnimData";
    //模型地址数据
    public const string modelData = "jsonData/std_modelData";
    //签到数据
    public const string signData = "jsonData/std_signIN";
    //物品数据
    public const string itemsData = "jsonData/std_object";
    //拳击女数据
    public const string ringGirl = "jsonData/std_ringGirl";
    //击倒boss数据
    public const string killBoss = "jsonData/std_killBoss";
    //关卡数据
    public const string levelData = "jsonData/std_level";
    //随机事件数据
    public const string randomEventData = "jsonData/std_randomEVENT";
    //加速数据
    public const string boostData = "jsonData/std_boost";
    //系统设定数据
    public const string systemConfig = "jsonData/std_systemConfig";
    //钻石和不同点击钱的转换配置数据
    public const string stoneConfig = "jsonData/std_diamondSTORE";
    //钻石抽奖价格配置
    public const string ringGrilCostConfig = "jsonData/std_ringGirlCost";
    //写入text 数字转字母替换数组
    public const string largeNumConfig = "jsonData/std_largeNum";
    //可挑战的拳坛
    public const string matchTypeConfig = "jsonData/std_matchType";
    //比赛的数据
    public const string matchConfig = "jsonData/std_match";
    //可挑战的拳手类
    public const string boxerConfig = "jsonData/std_boxer";
    //击倒boss的分配属性
    public const string enemyBoxerConfig = "jsonData/std_enemyBoxer";
    //管道数据 std_pipe
    public const string pipeConfig = "jsonData/std_pipe";
    //room数据
    public const string RoomConfigs = "jsonData/std_room";
    //matchMessage数据
    public const string matchMessageConfig = "jsonData/std_matchMessage";
    //roomGroup数据
    public const string GroupRoomConfigs = "jsonData/std_groupRoom";
    //room间隔配置
    public const string RoomIntervalConfigs = "jsonData/std_roomInterval";
    //研发的间隔配置
    public const string RoomResearchConfigs = "jsonData/std_roomResearch";
    //bioLab数据
    public const string bioLabConfig = "jsonData/std_bioLab";
    //bioLab间隔配置
    public const string bioLabIntervalConfig = "jsonData/std_bioLabInterval";
    //管道间隔配置
    public const string pipeIntervalConfig = "jsonData/std_pipeInterval";
    //std_rivalBoxer
    public const string rivalBoxerConfig = "jsonData/std_rivalBoxer";



    //钻石购买配置
    public const string buyMoneyConfig = "jsonData/std_buyMoney";
    //看视频配置
    public const string watchAdsConfig = "jsonData/std_watchAds";
    //员工配置
    public const string employeeConfigs = "jsonData/std_employee";
    //员工技能配置
    public const string employeeSkillConfigs = "jsonData/std_employeeSkill";
    //员工购买配置
    public const string employeeCostConfigs = "jsonData/std_employeeCost";
    /// <summary>
    /// Path of the employee name table; it is separate from the EmployeeName.txt save file above,
    /// so the table path and the save name can change independently.
    /// </summary>
    public const string employeeNameConfigs = "jsonData/std_employeeName";
    //被替换的拳击手
    public const string replaceBoxerConfig = "jsonData/std_replaceBoxer";
    //世界上可遇到的竞争对手拳击手
    public const string worldConfig = "jsonData/std_world";

    //系统
    public const string luckyWheelConfig = "jsonData/std_luckyWheel";
    //游戏总进度
    public const string gameProgress = "jsonData/std_gameProgress";
    //系统配置更改
    public const string moduleOpenConfig = "jsonData/std_moduleOpenConfig";
    //指引配置
    public const string guideConfig = "jsonData/std_guideConfig";
    //指引配置
    public const string SysGuideConfig = "jsonData/std_SysGuideConfig";
    //总裁员工数据
    public const string SuperEmployee = "jsonData/std_SuperEmployee";
    /// <summary>
    /// Skill and skill-level tables for the SuperEmployee data; like every config path here they
    /// have no file extension.
    /// </summary>
    public const string SuperEmployeeSkill = "jsonData/std_SuperEmployeeSkill";
    public const string SuperEmployeeSkillLevel = "jsonData/std_SuperEmployeeSkillLevel";
    public const string BoxerPerson = "jsonData/std_boxerPerson";
    /// <summary>
    /// BoxerPersonLevle is spelled this way in both the constant and the path, so the table file
    /// must use the same spelling.
    /// </summary>
    public const string BoxerPersonLevle = "jsonData/std_boxerPersonLevle";
    //图集资源路径
    public const string RoomAssestPath = "Prefabs/Room/";
    /// <summary>
    /// Each folder prefix ends in a slash so that a caller can append an asset name directly, e.g.
    /// RoomAssestPath + "Door" gives "Prefabs/Room/Door"; RoomModeAssestPath is a subfolder of
    /// RoomAssestPath.
    /// </summary>
    public const string RoomModeAssestPath = "Prefabs/Room/RoomModel/";
    public const string EnergyProductionAssestPath = "Prefabs/EnergyProduction/";
    public const string EmployeeAssestPath = "Prefabs/Employee/";
    public const string GoldsAssestPath = "Prefabs/Common/";
    public const string Effect = "Prefabs/Effect/";
    /// <summary>
    /// The atlas prefix sits under UI, so it is the one folder here that is not under Prefabs/.
    /// </summary>
    public const string SpriteAtlas= "UI/Atlas/";
}
