/*
 * The records the server's replies are read into. SeverAPI fills several with LitJson, which
 * matches public field names to the JSON keys exactly and is strict about types: int fields need
 * JSON numbers, string fields JSON strings. GameManager's Consver methods read the rest with
 * CymeRio.Json. Amounts of money are in fen (1/100 yuan) unless noted.
 */
using System.Collections.Generic;

/// <summary>
/// 版本检测 (built by hand in SeverAPI.CheckVersion)
/// </summary>
public class VersionData
{
    public bool isVersions;
    public bool isForcedUpdating;
    public string resource;
    public string share_url;
}

/// <summary>
/// 游戏配置 (/api/mining/config)
/// </summary>
public class GameConfigData
{
    public List<GameConfigData_data> MiningConfig;
    public List<GameConfigSystemConstant> SystemConstant;
}

/// <summary>
/// 矿场每级配置
/// </summary>
public class GameConfigData_data
{
    public int MineFieldLevel;
    public int UpgradeCosts;
    public int NotEnoughCoin;
}

/// <summary>
/// 系统常量: name and value, e.g. BonusInterval (seconds) or AutomaticSaleInterval (minutes)
/// </summary>
public class GameConfigSystemConstant
{
    public string constant;
    public int values;
}

/// <summary>
/// 玩家挖矿状态 (/api/mining/dig/status); created_at is epoch seconds, like TimeManager
/// </summary>
public class UserData
{
    public int level;
    public int gold;
    public int amount;
    public int created_at;
    public int ShakeTimes;
    public int AdditionTimes;
    public int CollectCoinsTimes;
    public int AutomaticSale;
    public int AutomaticTime;
    public int AutomaticSaleInterval;
    public string autoSellCode;
}

/// <summary>
/// 出售矿物: ratio 1 is a normal sale, more is a crit multiplier
/// </summary>
public class SellReturnData
{
    public int gold;
    public int ratio;
    public int income;
    public string fatigue;
    public string time;
}

/// <summary>
/// 矿场升级: RedPackeMine 1 means a dividend mine instead of a red packet
/// </summary>
public class LevelUpReturnData
{
    public int RedPackeMine;
    public string RedPacketCode;
    public int level;
    public int gold;
    public string UpgradeTime;
    public string CollectCoinsCode;
}

/// <summary>
/// 领取红包
/// </summary>
public class RedPackReturnData
{
    public int collect;
    public int amount;
}

/// <summary>
/// 领取金币
/// </summary>
public class GetGoldReturnData
{
    public int CollectCoins;
    public int gold;
}

/// <summary>
/// 每日金币
/// </summary>
public class DayGetGoldReturnData
{
    public int CollectCoinsTimes;
    public int CollectCoins;
    public int gold;
}

/// <summary>
/// 摇一摇: type ShakeCoinsPro, ShakeRedPacketPro or ad
/// </summary>
public class ShakeReturnData
{
    public int ShakeTimes;
    public string type;
    public string Parameter;
    public int income;
}

/// <summary>
/// 挖矿加成: type AdditionRed, AdditionCoin or AdditionEmpty
/// </summary>
public class BonusReturnData
{
    public string Parameter;
    public int income;
    public int AdditionTimes;
    public string type;
}

/// <summary>
/// 激励视频: the code to check after watching, and what BDADS shows
/// </summary>
public class ExpressRewardAdData
{
    public string code;
    public string reward_name;
    public int reward_amount;
    public string user_id;
    public string extra;
}

/// <summary>
/// 打开金币窗口的参数 (built by UIbtnManager for GetCoinsWin)
/// </summary>
public class OpenGetGoldNeedData
{
    public int type;
    public string CollectCoinsCode;
    public int showMoney;
}

public class UnreceivedRedPackData
{
    public string code;
}

/// <summary>
/// 个人中心; RPPersonalRate is per mille
/// </summary>
public class PersonCenterUserInfo
{
    public int id;
    public string share_app_id;
    public string game_nickname;
    public string user_headimgurl;
    public int amount;
    public int user_verified;
    public int RPPersonalRate;
    public int fast_pay_03;
    public int fast_pay_10;
    public int withdrawalSwitch3;
    public int withdrawalSwitch10;
}

/// <summary>
/// 视频签到 (built by hand in SeverAPI)
/// </summary>
public class SignInData
{
    public bool hasSignIn;
    public int type;
    public int days;
}

/// <summary>
/// 提现记录
/// </summary>
public class WithDrawRecordData
{
    public string created_at;
    public int status;
    public string msg;
}

/// <summary>
/// 邀请码; isBind and the inviter's fields are set by hand from the reply's inviterdata
/// </summary>
public class InvitationWinData
{
    public string share_app_id;
    public int parents;
    public int grandpa;
    public bool isBind;
    public string user_nickname;
    public string user_headimgurl;
    public int friend_profit_total;
    public int lv;
}

public class MyInviterData
{
    public string user_nickname;
    public string user_headimgurl;
    public int level;
}

/// <summary>
/// 消息; TidingsType is a PersonMsgWin.RedPackType
/// </summary>
public class PersonCenterMsg
{
    public string created_at;
    public int TidingsType;
    public int RedPacke;
    public int Money;
}

/// <summary>
/// 挖矿团; the inviter's fields from isBind on are set by hand from the reply's inviterdata
/// </summary>
public class GroupWinData
{
    public int FriendProfitTotal;
    public int friend_profit_stage_total;
    public int Amount;
    public int profit_stage;
    public int AdditionRatio;
    public int direct_profit;
    public int spread_profit;
    public bool isBind;
    public string headUrl;
    public string name;
    public int friendNum;
    public int totalProfit;
}

public class GroupFriendsData
{
    public string user_headimgurl;
    public string user_nickname;
    public int user_verified;
    public string created_at;
    public int level;
}

/// <summary>
/// 红包矿; MyRedPackeMine and redMineUserInfos are set by hand from the reply
/// </summary>
public class RedPackeMineData
{
    public int YesterdayPreIncome;
    public int YesterdayProfit;
    public int TotalProfit;
    public int RPMineTotal;
    public int RPMineToday;
    public int RPMinePending;
    public int MyRedPackeMine;
    public List<UserRedMineInfo> redMineUserInfos;
}

public class UserRedMineInfo
{
    public string name;
    public string ProduceType;
    public string Face;
}

/// <summary>
/// 幸运转盘 (no screen reads it in this version)
/// </summary>
public class StartTurntableData
{
}
