/*
 * Drives TimeManager once per frame from one persistent GameObject, passing the current local time
 * to TimeManager.CheckTime. EveryHandleData wraps a TimeManager.EveryHandle in an accumulator that
 * fires the handle when the accumulated time reaches maxTime, then resets. Nothing ticks until
 * CreateTimer has been called. Dispose destroys the object, which allows a new one to be created.
 */
using UnityEngine;
using System;
/// <summary>
/// 定时每帧处理
/// </summary>
public class EveryHandleData
{
    /// <summary>
    /// 处理器
    /// </summary>
    public TimeManager.EveryHandle handle;
    /// <summary>
    /// 最大时间
    /// </summary>
    public int maxTime;
    /// <summary>
    /// 时间
    /// </summary>
    public float curTime;
    /// <summary>
    /// 构造
    /// </summary>
    /// <param name="h">处理器</param>
    /// <param name="t">调用时间</param>
    public EveryHandleData(TimeManager.EveryHandle h, int t = 1)
    {
        this.handle = h;
        this.maxTime = t;
        this.curTime = 0.0f;
    }

    /// <summary>
    /// 调用
    /// </summary>
    /// <param name="id">标识Id</param>
    /// <param name="time">调用时间</param>
    /// <param name="addTime">增加时间</param>
    public void Call(int id, int time, float addTime = 1.0f)
    {
        // Example: maxTime 3 with the default step of 1 fires on the third call; the reset to zero
        // discards overshoot, so a step of 2 fires on the second and fourth calls.
        curTime += addTime;
        if (curTime >= maxTime)
        {
            handle(id, time);
            curTime = 0.0f;
        }
    }
}
public class Timer : MonoBehaviour
{
    #region 成员变量
    // 全局使用
    private static Timer _instance;

    // 时间
    private DateTime now;
    #endregion
    #region 静态方法
    /// <summary>
    /// 创建计时器
    /// </summary>
    public static void CreateTimer()
    {
        // The guard stops a second call from creating another object, which would run CheckTime
        // twice per frame.
        if (_instance == null)
        {
            GameObject timerObj = new GameObject();
            timerObj.name = "timer";
            _instance = timerObj.AddComponent<Timer>();
        }
    }

    /// <summary>
    /// 释放
    /// </summary>
    public static void Dispose()
    {
        if (_instance != null)
        {
            GameObject.Destroy(_instance.gameObject);
            _instance = null;
        }
    }
    #endregion
    #region 系统方法
    /// <summary>
    /// DontDestroyOnLoad keeps this object, and so the clock, alive across scene loads.
    /// </summary>
    void Awake()
    {
        //切换场景时不销毁
        DontDestroyOnLoad(this.gameObject);  
    }
    void Start() { }

    void Update()
    {
        now = DateTime.Now;
        TimeManager.CheckTime(now);
    }
    #endregion
}
