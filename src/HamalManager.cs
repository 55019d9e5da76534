/*
 * Lazily created singleton that links a HamalData record to the scene objects "rightHouse" and
 * "hamal", and to the level-up button and employee icon under rightHouse. InitNecessaryData must
 * be called before Init, because every init step reads hamalData. Init looks up the objects,
 * subscribes to dispatcher messages, and then sets up the hamal's tap handler, the employee icon
 * and the level-up button. Coins carried by the hamal build up in hamalCoinsNum through
 * RefeshHamalCoins. SwitchMoney, which HamalMove calls after unloading, moves them into the global
 * total.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;
//扛表工
public class HamalManager
{
    /// <summary>
    /// Created on the first read of Instance and then reused, so every caller shares the same
    /// fields.
    /// </summary>
    private static HamalManager instance;
    public static HamalManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new HamalManager();
            }
            return instance;
        }
    }
    /// <summary>
    /// Stays null until InitNecessaryData runs; level changes and hasManager writes made here are
    /// visible through hamalData.
    /// </summary>
    private HamalData _hamalData;
    public HamalData hamalData
    {
        get
        {
            return _hamalData;
        }
    }

    /// <summary>
    /// Coin threshold for the level-up hint: with a total of 99 the "tab" hint is hidden, and with
    /// 100 or more it is shown. ClickUpLvEvent uses the hint's visibility as its affordability
    /// check.
    /// </summary>
    private int dataTest = 100;

    private EmployeeData employeeData;

    private Transform rightHouse;
    private Transform hamal;
    private Transform emicon;
    private Transform lvUpBtn;
    /// <summary>
    /// Coins the hamal has picked up that are not yet in the global total; SwitchMoney resets it to
    /// 0.
    /// </summary>
    public int hamalCoinsNum = 0;


    //外部映射数据
    public void InitNecessaryData(HamalData hd)
    {
        _hamalData = hd;
    }

    //初始化 相关对象
    public void Init()
    {
        rightHouse = GameObject.Find("rightHouse").transform;
        lvUpBtn = rightHouse.Find("upbtn");
        emicon = rightHouse.Find("em");
        hamal = GameObject.Find("hamal").transform;

        // The E1 employee with id 0, or null if the list has none; InitEmicon uses null to skip
        // the manager display.
        employeeData = EmployeeManager.Instance.employeeDataList.Find(data => data.employeeId == 0 && data.et == EmployeeType.E1);

        // These calls depend on the transforms found above; the Init* steps choose the initial
        // visibility, and the listeners handle later changes.
        ResMsg();
        InitHamal();
        InitEmicon();
        InitLvUpBtn();

    }

    private void ResMsg()
    {
        MsgDispather.Instance.AddEventListener("HamalLvUpMsg", RecvHamalLvUpMsg);
        MsgDispather.Instance.AddEventListener("HamalASMsg", RecvUseSkillMsg);
        MsgDispather.Instance.AddEventListener("SkillEnterCDMsg", RecvSkillCDMsg);
        MsgDispather.Instance.AddEventListener("TotalCoinsMsg", ShowBtnTab);

        // Unlock listeners are added only while the feature is still locked; if it is already
        // unlocked, InitEmicon and InitLvUpBtn show the controls directly.
        if (!GameManager.GetInstance().unLockEmployee)
        {
            MsgDispather.Instance.AddEventListener("LvUnLockEpMsg", InitCarryEmployee);
        }

        if (!GameManager.GetInstance().unLockLvTen)
        {
            MsgDispather.Instance.AddEventListener("LvTenUnlockMsg", ShowLvUpBtn);
        }

        MsgDispather.Instance.AddEventListener("HamalAddManagerMsg", ReshEmployeeAddedShow);
    }

    private void RecvHamalLvUpMsg(object[] param)
    {
        // param[1] holds the level increment: level 5 with param[1] = 3 becomes 8, and the button
        // text shows the new level.
        int v = (int)param[1];
        hamalData.level += v;
        lvUpBtn.Find("value").GetComponent<Text>().text = hamalData.level.ToString();
    }

    private void RecvUseSkillMsg(object[] param)
    {
        // Only sets a flag; HamalMove reads it when unloading finishes, so the faster speed starts
        // on the next trip.
        HamalMove hm = hamal.GetComponent<HamalMove>();
        hm.UseSpeeding = true;
    }

    private void RecvSkillCDMsg(object[] param)
    {
        EmployeeData emd = (EmployeeData)param[0];
        // Only the cooldown of the E1 employee with id 0 clears the speed flag; cooldowns of other
        // employees are ignored.
        if (emd.employeeId == 0 && emd.et == EmployeeType.E1)
        {
            HamalMove hm = hamal.GetComponent<HamalMove>();
            hm.UseSpeeding = false;
        }
    }


    //显示升级按钮
    private void ShowLvUpBtn(object[] param)
    {
        lvUpBtn.gameObject.SetActive(true);

        // Unsubscribes after the first unlock, so repeated messages cannot attach the click
        // listener more than once.
        MsgDispather.Instance.RemoveEventListener("LvTenUnlockMsg", ShowLvUpBtn);

        lvUpBtn.Find("value").GetComponent<Text>().text = hamalData.level.ToString();
        lvUpBtn.Find("tab").gameObject.SetActive(CoinsControl.GetInstance().totalCoinsNum >= dataTest);
        lvUpBtn.GetComponent<Button>().onClick.AddListener(ClickUpLvEvent);

    }
    //显示升级按钮提示
    private void ShowBtnTab(object[] param)
    {
        // Runs on every TotalCoinsMsg so the hint keeps up with the coin total, even while the
        // button is hidden.
        lvUpBtn.Find("tab").gameObject.SetActive(CoinsControl.GetInstance().totalCoinsNum >= dataTest);
    }

    //初始化 升级按钮
    private void InitLvUpBtn()
    {
        // While locked, the button is hidden and has no click listener; ShowLvUpBtn attaches one
        // when LvTenUnlockMsg arrives.
        if (!GameManager.GetInstance().unLockLvTen)
        {
            lvUpBtn.gameObject.SetActive(false);
            return;
        }
        lvUpBtn.Find("value").GetComponent<Text>().text = hamalData.level.ToString();
        lvUpBtn.Find("tab").gameObject.SetActive(CoinsControl.GetInstance().totalCoinsNum >= dataTest);
        lvUpBtn.GetComponent<Button>().onClick.AddListener(ClickUpLvEvent);
    }
    //点击升级按钮
    private void ClickUpLvEvent()
    {
        // Affordability is read from the hint's visibility, which ShowBtnTab refreshes, not from
        // the coin total directly.
        if (!lvUpBtn.Find("tab").gameObject.activeSelf)
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "金币不足！");
            return;
        }
        GTUIManager.Instance.OpenWindow(typeof(HamalLvUpWin), "Prefabs/LevelUp", true, null, hamalData.level);
    }

    #region hamal
    
    //点击按钮 使用技能
    private void InitHamal()
    {
        // Without a manager, tapping the hamal starts a trip; with one, HamalMove loops trips on
        // its own.
        if (!_hamalData.hasManager)
        {
            UITools.AddButtonClickEvent(hamal.gameObject, OnClickHamal);
        }
        else
        {
            HamalMove hm = hamal.GetComponent<HamalMove>();
            hm.autoMove = _hamalData.hasManager;
        }
    }
    #endregion

    #region emicon

    private void InitCarryEmployee(object[] param)
    {
        emicon.gameObject.SetActive(true);
        UITools.AddButtonClickEvent(emicon.Find("emicon").gameObject, AddManager);
    }

    private void InitEmicon()
    {
        // With no manager and employees still locked, the icon keeps its scene state until
        // LvUnLockEpMsg.
        if (!_hamalData.hasManager && !GameManager.GetInstance().unLockEmployee)
        {
            return;
        }

        // If hasManager is true but no employee record was found, this falls through to the
        // add-manager icon when employees are unlocked.
        if (_hamalData.hasManager && employeeData != null)
        {
            emicon.gameObject.SetActive(true);
            emicon.Find("emicon").gameObject.SetActive(false);
            EmployeeManager.Instance.InitEmployee(emicon, (int)EmployeeType.E1, 0, true);
            // Re-fetched after InitEmployee so the field points at the list's current entry.
            employeeData = EmployeeManager.Instance.employeeDataList.Find(data => data.employeeId == 0 && data.et == EmployeeType.E1);
        }
        else if (GameManager.GetInstance().unLockEmployee)
        {
            emicon.gameObject.SetActive(true);
            UITools.AddButtonClickEvent(emicon.Find("emicon").gameObject, AddManager);
        }
    }
    //点击使用技能
    private void OnClickHamal()
    {
        HamalMove hm = hamal.GetComponent<HamalMove>();
        if (hm.isInPlaying) return;

        hm.StartWork();
    }
    //接收消息 经理加入 
    private void ReshEmployeeAddedShow(object[] param)
    {
        // Switches the hamal to automatic mode and starts a trip at once unless one is already
        // running.
        emicon.Find("emicon").gameObject.SetActive(false);
        _hamalData.hasManager = true;
        HamalMove hm = hamal.GetComponent<HamalMove>();
        hm.autoMove = _hamalData.hasManager;
        if (!hm.isInPlaying)
        {
            hm.StartWork();
        }
        EmployeeManager.Instance.InitEmployee(emicon, (int)EmployeeType.E1, 0, false);
        employeeData = EmployeeManager.Instance.employeeDataList.Find(data => data.employeeId == 0 && data.et == EmployeeType.E1);
        
        // The tap handler is removed because the manager now drives every trip.
        UITools.RemoveButtonClickEvent(hamal.gameObject);
    }
    //添加经理
    private void AddManager()
    {
        // A new E1 employee with id -1 is handed to the ReManager window.
        EmployeeData emd = new EmployeeData(-1,EmployeeType.E1);
        GTUIManager.Instance.OpenWindow(typeof(ReManagerWin), "Prefabs/ReManager", true, null, emd);
    }

    #endregion

    //刷新 hamal 金币 显示
    public void RefeshHamalCoinsTextShow(bool show)
    {
        // The coin bubble's text is updated whether it is being shown or hidden.
        hamal.Find("coin").gameObject.SetActive(show);
        hamal.Find("coin/num").GetComponent<Text>().text = hamalCoinsNum.ToString();
    }
    //刷新 hamal 获取金币
    public void RefeshHamalCoins(int money)
    {
        // Zero or negative amounts are ignored and leave the bubble unchanged.
        if (money <= 0) return;
        hamalCoinsNum += money;
        RefeshHamalCoinsTextShow(true);
    }
    //hamal 结算金币
    public void SwitchMoney()
    {
        // For example, with 40 held coins: the total gains 40, the count drops to 0 and the bubble
        // is hidden.
        if (hamalCoinsNum <= 0) return;
        CoinsControl.GetInstance().AddTotalMoney(hamalCoinsNum);
        hamalCoinsNum = 0;
        RefeshHamalCoinsTextShow(false);
    }
}
