/*
 * Owns every employee's skill timer data. It loads the records from a '#'-separated JSON save at
 * start, corrects them for the time passed while the game was closed, ticks active and cooldown
 * counters once per second, and saves them again when destroyed. InitEmployee builds each
 * employee's UI object and links it to its record, and Employee.UseSkill switches a record to Work
 * and sets needTimers. State changes are broadcast through MsgDispather when a skill is used,
 * enters cooldown and finishes it.
 */
using CymeRio;
using System;
using System.Collections.Generic;
using Tools;
using UnityEngine;

public class EmployeeManager : MonoBehaviour
{
    #region - 属性与字段 -
    [HideInInspector]
    public List<EmployeeData> employeeDataList = new List<EmployeeData>();
    [HideInInspector]
    public bool needTimers = false;//自动回收时间判断
    private static EmployeeManager _instance;
    /// <summary>
    /// Seconds gathered from frame deltas towards the next one-second tick.
    /// </summary>
    private float tempTimes = 0f;

    public static EmployeeManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new EmployeeManager();
            }
            return _instance;
        }
    }
    #endregion

    #region - Unity回调 -
    void Start()
    {
        // A later load of the scene that holds this object brings a copy: the kept one, with the
        // records in play, stays.
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;

        ReadLocalEmployeeData();
        // Loading must come first, because RefreshData adjusts the records just read for the
        // seconds passed since each skill was used.
        RefreshData();

        // Keeps the manager, and so the timers, alive across scene loads.
        DontDestroyOnLoad(this);
    }
    /// <summary>
    /// 读取员工数据
    /// </summary>
    void ReadLocalEmployeeData()
    {
        string EmployeePath = GamePath.Instance.UserDataPath + "Employee.txt";
        bool fileExist = FileManager.Instance.IsFileExists(EmployeePath);
        if (fileExist)
        {
            string jsonData = FileManager.Instance.ReadFileText(EmployeePath, true);
            if (string.IsNullOrEmpty(jsonData))
            {
                return;
            }
            // Each record is one JSON object, and the save writes a '#' after every record, so the
            // JSON text itself must not contain '#'.
            string[] tempStr = jsonData.Split('#');
            EmployeeData tempED;
            for (int i = 0; i < tempStr.Length; i++)
            {
                tempED = new EmployeeData();
                tempED = Json.ToObject<EmployeeData>(tempStr[i]);
                // A record that fails to parse ends the load, keeping only the records read before
                // it.
                if (tempED == null)
                {
                    return;
                }
                employeeDataList.Add(tempED);
            }
        }
    }

    #region - 员工初始化 -
    /// <summary>
    /// 初始化员工
    /// </summary>
    /// <param name="parent">父物体</param>
    /// <param name="type">员工种类</param>
    public void InitEmployee(Transform parent, int type, int id, bool hasInit = false)
    {
        string path = string.Empty;
        //根据类型创建不同的员工
        switch (type)
        {
            case (int)EmployeeType.E1:
                path = "Prefabs/Eemployee";
                break;
            case (int)EmployeeType.E2:
                path = "Prefabs/Eemployee";
                break;
            case (int)EmployeeType.roomEmloyee:
                path = "Prefabs/Remployee";
                break;
            default:
                break;
        }
        GameObject eobj = Instantiate(ResourceManager.Instance.ResourceLoad<GameObject>(path));
        eobj.transform.SetParent(parent);
        eobj.transform.localPosition = Vector3.zero;
        eobj.transform.localScale = Vector3.one;
        var tempE = eobj.AddComponent<Employee>();
        //是否开局读取了员工数据
        if (!hasInit)
        {
            // A new record starts ready, with 30 seconds of active time and 30 seconds of
            // cooldown; when hasInit is true the record is expected to come from the save instead.
            EmployeeData ed = new EmployeeData();
            ed.employeeId = id;
            ed.es = EmployeeState.ReadWork;//初始化状态为 可使用中
            ed.et = (EmployeeType)type;
            ed.StateStartTime = TimeManager.GetNowTimeInt();
            ed.StateCDTimes = 30;
            ed.StatePersistentTime = 30;
            ed.callBack = () =>
            {
                GTUIManager.Instance.OpenWindow(typeof(ReManagerWin), "Prefabs/ReManager", true, null, ed);
            };//设置回调
            employeeDataList.Add(ed);
        }
        // A record is identified by id and type together; Find returns the first match, and with
        // hasInit true a matching record must already be loaded or employeeData is null on the
        // next line.
        tempE.employeeData = employeeDataList.Find(data => data.employeeId == id && (int)data.et == type);
        UITools.AddButtonClickEvent(eobj, tempE.employeeData.callBack);
        // A record still running or cooling down starts the once-a-second redraw; a ready one is
        // drawn once.
        if (tempE.employeeData.es == EmployeeState.ReadWork)
        {
            tempE.RefeshShow();
        }
        else
        {
            tempE.StartCoroutine(tempE.ShowTxt());
        }


    }
    /// <summary>
    /// 发送员工加速消息
    /// </summary>
    /// <param name="ed"></param>
    public void SendUseSkillMsg(EmployeeData ed)
    {
        // Only room employees pass their employeeId with the message; the other two types send a
        // bare message name.
        switch (ed.et)
        {
            case EmployeeType.E1:
                MsgDispather.Instance.SendMessage("HamalASMsg");
                break;
            case EmployeeType.E2:
                MsgDispather.Instance.SendMessage("ElevatorASMsg");
                break;
            case EmployeeType.roomEmloyee:
                MsgDispather.Instance.SendMessage("RoomASMsg",ed.employeeId);
                break;
        }
    }
    /// <summary>
    /// 发送技能进入CD
    /// </summary>
    public void SendSkillEnterCDMsg(EmployeeData ed)
    {
        MsgDispather.Instance.SendMessage("SkillEnterCDMsg", ed);
    }
    /// <summary>
    /// 发送技能CD完成
    /// </summary>
    public void SendSkillCDCompletMsg(EmployeeData ed)
    {
        MsgDispather.Instance.SendMessage("SkillCDCompletMsg", ed);
    }
    #endregion

    /// <summary>
    /// 每秒回调一次
    /// </summary>
    void Update()
    {
        if (!needTimers)
        {
            return;
        }

        // Frame time accumulates until a full second has passed, then every record is ticked by
        // one.
        tempTimes += Time.deltaTime;
        if (tempTimes >= 1)
        {
            for (int i = 0; i < employeeDataList.Count; i++)
            {
                switch (employeeDataList[i].es)
                {
                    case EmployeeState.ReadWork:
                        break;
                    case EmployeeState.Work:
                        employeeDataList[i].StatePersistentTime--;
                        // The equality test means a counter must be at least 1 when ticking
                        // starts, otherwise it passes zero and the state never changes.
                        if (employeeDataList[i].StatePersistentTime == 0)
                        {
                            // After the active counter reaches zero the record enters cooldown,
                            // the listeners are told, and the counter is reset to 30 for the next
                            // use.
                            employeeDataList[i].es = EmployeeState.Idle;
                            SendSkillEnterCDMsg(employeeDataList[i]);
                            employeeDataList[i].StatePersistentTime = 30;
                        }
                        break;
                    case EmployeeState.Idle:
                        employeeDataList[i].StateCDTimes--;
                        if (employeeDataList[i].StateCDTimes == 0)
                        {
                            // Cooldown is over: the record is ready again and its cooldown counter
                            // is reset to 30.
                            employeeDataList[i].es = EmployeeState.ReadWork;
                            SendSkillCDCompletMsg(employeeDataList[i]);
                            employeeDataList[i].StateCDTimes = 30;
                        }

                        break;
                    default:
                        break;
                }
            }
            tempTimes = 0f;
        }
        // Ticking stops once no record is left outside ReadWork, until UseSkill turns it on again.
        needTimers = employeeDataList.Find(data => data.es != EmployeeState.ReadWork) == null ? false : true;
    }
    /// <summary>
    /// 恢复员工数据
    /// </summary>
    void RefreshData()
    {
        // Runs once at start, using StateStartTime as the reference; it is set when the skill is
        // used and is not changed by the ticking.
        for (int i = 0; i < employeeDataList.Count; i++)
        {
            switch (employeeDataList[i].es)
            {
                case EmployeeState.ReadWork:
                    break;
                case EmployeeState.Work:
                    int workElapsed = TimeManager.GetNowTimeInt() - employeeDataList[i].StateStartTime;
                    if (workElapsed < 0)
                    {
                        Debug.LogError("存时间出了问题");
                    }
                    if (workElapsed < 30)
                    {
                        employeeDataList[i].StatePersistentTime = 30 - workElapsed;
                    }
                    // Once active time and cooldown have both passed since the skill was used, the
                    // record is ready again with both counters back at 30.
                    if (workElapsed >= 30 + employeeDataList[i].StateCDTimes)
                    {
                        employeeDataList[i].es = EmployeeState.ReadWork;
                        employeeDataList[i].StatePersistentTime = 30;
                        employeeDataList[i].StateCDTimes = 30;
                    }
                    // Example with saved counters 30 and 30 and 40 seconds passed: neither earlier
                    // test applies, so the record becomes Idle with StateCDTimes = 30 + 30 - 40 =
                    // 20 seconds of cooldown left.
                    if (workElapsed >= 30 && workElapsed < 30 + employeeDataList[i].StateCDTimes)
                    {
                        employeeDataList[i].es = EmployeeState.Idle;
                        employeeDataList[i].StatePersistentTime = 30;
                        employeeDataList[i].StateCDTimes = employeeDataList[i].StatePersistentTime + employeeDataList[i].StateCDTimes - workElapsed;
                    }
                    break;
                case EmployeeState.Idle:
                    // For a record saved in cooldown the elapsed time is also counted from the
                    // moment the skill was used, not from the start of the cooldown.
                    int idleElapsed = TimeManager.GetNowTimeInt() - employeeDataList[i].StateStartTime;
                    if (idleElapsed < 0)
                    {
                        Debug.LogError("存时间出了问题");
                    }
                    if (idleElapsed >= employeeDataList[i].StatePersistentTime + 30)
                    {
                        employeeDataList[i].es = EmployeeState.ReadWork;
                        employeeDataList[i].StatePersistentTime = 30;
                        employeeDataList[i].StateCDTimes = 30;
                    }
                    else if (idleElapsed >= employeeDataList[i].StatePersistentTime)
                    {
                        employeeDataList[i].es = EmployeeState.Idle;
                        employeeDataList[i].StateCDTimes = employeeDataList[i].StatePersistentTime + 30 - idleElapsed;
                    }
                    else
                    {
                        Debug.LogError("存时间出了问题");
                    }
                    break;
                default:
                    break;
            }
        }
        // Ticking starts right away if any restored record is still active or cooling down.
        needTimers = employeeDataList.Find(data => data.es != EmployeeState.ReadWork) == null ? false : true;
    }
    /// <summary>
    /// 保存员工数据
    /// </summary>
    public void SaveEmployeeData()
    {
        // With no records nothing is written, so an existing save file stays as it was.
        if (employeeDataList.Count == 0)
        {
            return;
        }
        string tempData = string.Empty;
        for (int i = 0; i < employeeDataList.Count; i++)
        {
            // Every record is followed by '#', the separator ReadLocalEmployeeData splits on.
            tempData += Json.ToJson(employeeDataList[i]) + "#";
        }
        FileManager.Instance.SaveFile(GamePath.Instance.UserDataPath + "Employee.txt", tempData, true);
    }

    void OnDestroy()
    {
        SaveEmployeeData();
    }
    #endregion
}
