/*
 * Base for level-up windows with four level-count choices, a confirm button and an exit button.
 * Start calls InitData, then InitUI, which finds fixed child paths, wires each choice to its
 * virtual handler, calls InitName, InitIcon, InitMoney and InitPro and reports ready; then it
 * subscribes RecvMsgUIChange to the coin-total message. ShowBtnAph highlights the chosen button
 * and reruns ShowSwitchUIChanges, and CloseThisWin unsubscribes before closing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelUpWinBase : GTWindow
{
    #region ---变量定义---
    protected Transform iconTra;
    protected Transform nameTra;
    protected Transform bottom;
    protected Transform proTra;
    protected Text money;

    protected Button addOneLvBtn;
    protected Button addTenLvsBtn;
    protected Button addFiftyLvBtn;
    protected Button addMaxLvBtn;
    protected Button curSelectBtn;
    protected Button lvUpBtn;

    protected Text lvText;
    protected List<Button> selectBtnsList;//按钮集合
    #endregion

    #region ---窗口控制方法---

    // Use this for initialization
	void Start ()
	{
        // InitData comes first so the hooks InitUI calls see initialized data.
        InitData();
        InitUI();
        ResMsg();
    }

    private void ResMsg()
    {
        // Removed only in CloseThisWin, with the same method group.
        MsgDispather.Instance.AddEventListener("TotalCoinsMsg", RecvMsgUIChange);
    }

    /// <summary>
    /// 初始化UI界面
    /// </summary>
    protected virtual void InitUI()
    {
        nameTra = transform.Find("bg/head/name");
        bottom = transform.Find("bg/bottom");
        iconTra = transform.Find("bg/mid/icon");
        proTra = transform.Find("bg/pro");
        money = bottom.Find("money/value").GetComponent<Text>();
        lvText = bottom.Find("up/lv").GetComponent<Text>();

        addOneLvBtn = bottom.Find("bg/1").GetComponent<Button>();
        addTenLvsBtn = bottom.Find("bg/10").GetComponent<Button>();
        addFiftyLvBtn = bottom.Find("bg/50").GetComponent<Button>();
        addMaxLvBtn = bottom.Find("bg/max").GetComponent<Button>();
        lvUpBtn = bottom.Find("up").GetComponent<Button>();
        //注册事件
        transform.Find("bg/head/exit").GetComponent<Button>().onClick.AddListener(CloseThisWin);
        lvUpBtn.onClick.AddListener(SendLvUpMsg);
        selectBtnsList = new List<Button>() { addOneLvBtn,addTenLvsBtn,addFiftyLvBtn,addMaxLvBtn};

        //第一级
        selectBtnsList[0].onClick.AddListener(OnClickOneLvUpBtn);
        //第十级
        selectBtnsList[1].onClick.AddListener(OnClickTenLvUpBtn);
        //第五十级
        selectBtnsList[2].onClick.AddListener(OnClickFiftyLvUpBtn);
        //第最大级
        selectBtnsList[3].onClick.AddListener(OnClickMaxLvUpBtn);
        // Sets the default choice without calling ShowBtnAph, so highlights stay as the prefab has
        // them until a click.
        curSelectBtn = addOneLvBtn;
        
        //----------------------------其他初始化----------------------------

        //1.--初始化名字
        InitName();
        //2.初始化显示的图标
        InitIcon();
        //3.初始化显示升级花费多少money
        InitMoney();
        //4.初始化显示属性变化
        InitPro();
        // Reported ready only after all hooks have run.
        LoadCompelet();
    }

    /// <summary>初始化显示的名字</summary>
    protected virtual void InitName()
    {
    }
    /// <summary>初始化显示升级花费多少money</summary>
    protected virtual void InitMoney()
    {
    }
    /// <summary>初始化数据</summary>
    protected virtual void InitData()
    {
    }
    /// <summary>初始化显示属性变化</summary>
    protected virtual void InitPro()
    {

    }
    /// <summary>初始化显示的图标</summary>
    protected virtual void InitIcon()
    {

    }

    /// <summary>点击1级升级按钮</summary>
    protected virtual void OnClickOneLvUpBtn()
    {

    }
    /// <summary>点击10级升级按钮</summary>
    protected virtual void OnClickTenLvUpBtn()
    {

    }
    /// <summary>点击50级升级按钮</summary>
    protected virtual void OnClickFiftyLvUpBtn()
    {

    }
    /// <summary>点击最大级升级按钮</summary>
    protected virtual void OnClickMaxLvUpBtn()
    {

    }

    /// <summary>选中对应等级的显示(传入对应按钮)</summary>
    protected void ShowBtnAph(Button btn)
    {
        // Rejects buttons that are not one of the four choices.
        if (!selectBtnsList.Contains(btn)) { Debug.LogError("btn is NUll！"); return; }
        for (int i = 0; i < selectBtnsList.Count; i++)
        {
            //若当前按钮则透明度改为1
            int alpha = selectBtnsList[i] == curSelectBtn ? 1 : 0;
            // Alpha is 1 or 0, so only curSelectBtn's image shows; the btn argument just passes
            // the check, so callers set curSelectBtn first.
            selectBtnsList[i].GetComponent<Image>().color = new Color(1f, 1f, 1f, alpha);
        }
        //--刷新显示数据
        ShowSwitchUIChanges();
    }

    /// <summary>切换显示UI界面</summary>
    protected virtual void ShowSwitchUIChanges()
    {

    }

    /// <summary>发送升级消息 </summary>
    protected virtual void SendLvUpMsg()
    {
        
    }

    /// <summary> 处理事件 </summary>
    protected virtual void RecvMsgUIChange(object[] param)
    {
        
    }

    /// <summary>关闭当前窗口</summary>
    protected void CloseThisWin()
    {
        MsgDispather.Instance.RemoveEventListener("TotalCoinsMsg", RecvMsgUIChange);
        Close();
    }
    #endregion

    // Update is called once per frame
    void Update ()
    {
		
	}      
}
