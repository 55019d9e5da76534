/*
 * Defines plain save records and static helpers that write and read them as JSON files under
 * GamePath.Instance.UserDataPath through FileManager. Every path argument is appended directly to
 * that root, so it must carry any separator it needs. ReadSingleData returns null when the file is
 * absent. SaveSingData serialises the whole object in one call.
 */
using System;
using CymeRio;
using Tools;
using UnityEngine;

public class PrefData
{
    public string money;
    public double saveTime;
    public int perSecondEarnings;
    public bool hasManager;
}
public class HamalData
{
    public string money;
    public bool hasManager;
    public int level;
    public float speed;
}
public class ElevatorData
{
    public int height;
    public string money;
    public float speed;
    public bool hasManager;
    public string tMoney;
    public int level;
}
public class RoomData
{
    public int id;
    public int money;
    public int level;
    public bool hasManager;
    public int height;
}
public class EmployeeData
{
    public bool hasSend;
    public int employeeId;
    public int skill;
    public EmployeeType et;
    public EmployeeState es;
    public int StateStartTime;
    public int StatePersistentTime;
    public int StateCDTimes;
    public string icon;
    public int skillId;
    public RankType rt;
    public Action callBack;
    /// <summary>
    /// Declaring the two-argument constructor removes the implicit parameterless one, so this one
    /// is spelled out to keep it available.
    /// </summary>
    public EmployeeData () {
    }
    public EmployeeData (int _employeeId, EmployeeType _et) {
        employeeId = _employeeId;
        et = _et;
    }
    /// <summary>
    /// Maps the passed type, not this record's et field, to an icon name; any other type yields an
    /// empty string.
    /// </summary>
    public string GetIconNameByType(EmployeeType _et)
    {
        string ss = string.Empty;
        switch (_et)
        {
            case EmployeeType.E1:
                ss = "cpm";
                break;
            case EmployeeType.E2:
                ss = "epm";
                break;
            case EmployeeType.roomEmloyee:
                ss = "wpm";
                break;
        }
        return ss;
    }
    /// <summary>
    /// Returns the display label for the passed type, with the same three cases and the same
    /// empty-string fallback as GetIconNameByType.
    /// </summary>
    public string GetTabNameByType(EmployeeType _et)
    {
        string ss = string.Empty;
        switch (_et)
        {
            case EmployeeType.E1:
                ss = "仓库主管";
                break;
            case EmployeeType.E2:
                ss = "升降梯主管";
                break;
            case EmployeeType.roomEmloyee:
                ss = "矿层主管";
                break;
        }
        return ss;
    }
}
public class LocalPlayerData
{
    public int level;
    public int coins;
    public int houseCoins;
    public string houseTime;
    public string exitTime;
    public bool addSpeed;
    public string startAddSpeedTime;
}
public class LocalData
{
    public int lastRequestExpressRewardAdTimes;
    public int everyDayGoldClickTimes;
    public bool hasShow;
    public int leftTimes;
    public bool audioOnOff;
}
public class LocalAutoTimes
{
    public int AutoContinueTimes;
}
/// <summary>
/// 登录数据
/// </summary>
public class LoginData
{
    public string token;
    public string refesh_token;
    public string openId;
    public string nickName;
    public string headUrl;
    public bool defaultAgree;
}
public class GuideData
{

}
/// <summary>
/// 文档数据
/// </summary>
public class UserDataPrefs : MonoBehaviour
{
    /// <summary>
    /// 读取单个文档
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path"></param>
    /// <returns></returns>
    public static T ReadSingleData<T>(string path) where T : class
    {
        string filePath = GamePath.Instance.UserDataPath + path;
        bool isHas = FileManager.Instance.IsFileExists(filePath);
        T info = null;
        // The file is read only when it exists, so a missing save yields null instead of an
        // exception, and callers must treat null as no saved data.
        if (isHas)
        {
            string dataStr = FileManager.Instance.ReadFileText(filePath, true);
            // The class constraint on T is what lets the missing-file case return null.
            info = CymeRio.Json.ToObject<T>(dataStr);
        }
        return info;
    }



    /// <summary>
    /// 保存文档
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="data"></param>
    /// <param name="path"></param>
    public static void SaveSingData<T>(T data, string path)
    {
        // Resolves to the same root and concatenation as ReadSingleData, so the same path argument
        // reads the saved file back.
        string filePath = GamePath.Instance.UserDataPath + path;
        string jsonStr = Json.ToJson(data);
        FileManager.Instance.SaveFile(filePath, jsonStr, true);
    }

    public static void DelFolder(string path)
    {
        // Deletes a folder under the same user-data root as the save files.
        string filePath = GamePath.Instance.UserDataPath + path;
        FileManager.Instance.DelFolder(filePath);
    }
}
