/*
 * Holds a fixed table of tutorial steps keyed by step number and drives one GuideBase through
 * them. CreatGuidesWinDatas must fill the table before StartGuide or StartNextGuide runs, because
 * both read it without a null check. StartGuide opens a given step. StartNextGuide reports the
 * finished step to Umeng and AppsFlyer, then opens the following step. Running past the last key
 * ends the tour. StartNextGuide uses the GuideBase that StartGuide creates, so StartGuide must be
 * called first.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 新手引导数据
/// </summary>
public class GuidesWinData
{
    public int index;   //记录
    public bool isFull; //true:代表半透背景  false:背景全透 
    public string msg;  //显示的内容
    public Transform click; //被点击的对象
}

public class GuidesModel : MonoBehaviour
{
    private static GuidesModel _instance;
    /// <summary>
    /// 新手引导step
    /// </summary>
    [HideInInspector]
    public Dictionary<int, GuidesWinData> guidesWinDatas;
    /// <summary>
    /// 当前的引导
    /// </summary>
    private GuideBase _curGuide;
    /// <summary>
    /// 是否在引导状态
    /// </summary>
    private bool _isInGuide;
    /// <summary>
    /// 当前引导
    /// </summary>
    private int _curIndex;

    [HideInInspector]
    public static GuidesModel instance
    {
        get { return _instance; }
    }
    [HideInInspector]
    public GuideBase curGuide
    {
        get { return _curGuide; }
    }

    [HideInInspector]
    public bool isInGuide
    {
        get { return _isInGuide; }
    }
    [HideInInspector]
    public int curIndex
    {
        get { return _curIndex; }
    }

    /// <summary>
    /// Reused for every analytics event, so it only ever carries the single "step" entry, which
    /// each call overwrites.
    /// </summary>
    Dictionary<string, string> temp = new Dictionary<string, string>();

    // Use this for initialization
    void Start()
    {
        // The static instance is only assigned here, so callers that run before this Start see
        // null.
        _instance = this;
        // Keeps this object, and the guide state it holds, alive across scene loads.
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// 创建新手引导窗口数据
    /// </summary>
    public void CreatGuidesWinDatas()
    {
        guidesWinDatas = new Dictionary<int, GuidesWinData>();
        guidesWinDatas.Add(0, new GuidesWinData { index = 0, isFull = true, msg = "您的矿场时刻都在挖掘矿物，仓库进度条满后，点击出售矿物即可获得金币。" });
        guidesWinDatas.Add(1, new GuidesWinData { index = 1, isFull = false });
        guidesWinDatas.Add(2, new GuidesWinData { index = 2, isFull = true, msg = "消耗金币可以升级矿场，升级后可挖更多矿物" });
        guidesWinDatas.Add(3, new GuidesWinData { index = 3, isFull = false });
        guidesWinDatas.Add(4, new GuidesWinData { index = 4, isFull = true, msg = "升级矿场成功后还可以领到现金红包哦！" });
        guidesWinDatas.Add(5, new GuidesWinData { index = 5, isFull = true, msg = "闪金大亨送你一个红包，快去领取吧" });
        guidesWinDatas.Add(6, new GuidesWinData { index = 6, isFull = false});
        guidesWinDatas.Add(7, new GuidesWinData { index = 7, isFull = true, msg = "恭喜获得红包，努力升级将获得更多红包" });
    }

    /// <summary>
    /// 开始新手引导
    /// <param name="_index">step</param>
    /// </summary>
    public void StartGuide(int _index)
    {
        // Created once and then reused for every later step.
        if (_curGuide == null)
        {
            _curGuide = new GuideBase();
        }

        // An unknown index leaves every field unchanged and shows nothing.
        if (guidesWinDatas.ContainsKey(_index))
        {
            _curIndex = _index;
            _curGuide.GuideBegain(guidesWinDatas[_index]);
           
            _isInGuide = true;
        }
    }

    /// <summary>
    /// 引导下一步窗口
    /// <param name='_index'>step</param>
    /// </summary>
    public void StartNextGuide(int _index)
    {
        // For example, finishing step 3 sends step "3" and opens step 4. Finishing step 7 finds no
        // key 8 and ends the tour without sending an event.
        if (guidesWinDatas.ContainsKey(_index + 1))
        {
            temp["step"] = _index.ToString();
            Umeng.Analytics.Event("novice_guide",temp);
            
			AppsFlyer.trackRichEvent ("novice_guide", temp);

            _curIndex = _index + 1;
            _curGuide.GuideBegain(guidesWinDatas[_curIndex]);
            _isInGuide = true;
        }
        else
        {
            GuidesEnd();
        }
    }

    /// <summary>
    /// 引导结束
    /// </summary>
    public void GuidesEnd()
    {
        _isInGuide = false;
        if (guidesWinDatas!=null)
        {
            // After this, StartGuide finds no keys and does nothing until CreatGuidesWinDatas
            // rebuilds the table.
            guidesWinDatas.Clear();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
