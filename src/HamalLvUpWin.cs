/*
 * Level-up window for a level capped at LimMaxLv (100), priced at a flat dataTest (100) coins per
 * level. The base class builds the UI and calls the overridden hooks; each choice handler checks
 * the cap, sets curSelectBtn and lets ShowBtnAph run ShowSwitchUIChanges, which turns the chosen
 * button's name into a level count and cost, red when coins fall short. SendLvUpMsg checks the cap
 * and coin total, raises the local level and broadcasts the cost and level count; each coin-total
 * message reruns the display.
 */
using UnityEngine;
using UnityEngine.UI;

public class HamalLvUpWin : LevelUpWinBase
{
    /// <summary> 当前搬砖等级 </summary>
    private int curHamalLv;
    /// <summary> 要升级的等级 </summary>
    private int curNeedUpLv;
    /// <summary> 可升级的等级 </summary>
    private int curCanGetLv;
    /// <summary> 暂时测试的价格 </summary>
    private int dataTest = 100;
    /// <summary> 搬砖等级上限 </summary>
    private int LimMaxLv = 100;

    /// <summary> 初始化界面 </summary>
    public override void OnInit(object param)
    {
        // param must be a boxed int; OpenWindow calls this before the base Start builds the UI, so
        // InitName already sees the level.
        curHamalLv = (int)param;

    }

    /// <summary> 初始化数据 </summary>
    protected override void InitData()
    {
        // Matches the one-level button that InitUI selects by default.
        curNeedUpLv = 1;
    }

    /// <summary> 初始化显示的等级名字 </summary>
    protected override void InitName()
    {
        nameTra.GetComponent<Text>().text = string.Format("仓库等级:{0}", curHamalLv);
    }

    /// <summary> 初始化显示的图标 </summary>
    protected override void InitIcon()
    {
        base.InitIcon();
    }

    /// <summary> 初始化显示升级花费多少money </summary>
    protected override void InitMoney()
    {
        money.text = dataTest.ToString();
    }

    #region ---选择1级----
    protected override void OnClickOneLvUpBtn()
    {
        // Re-selecting the current choice returns early without recomputing the display.
        if (curSelectBtn == addOneLvBtn)
            return;
        // Only one free level is needed; at the cap the selection stays, with no dialog.
        if (LimMaxLv - curHamalLv < 1)
            return;
        curSelectBtn = addOneLvBtn;
        ShowBtnAph(curSelectBtn);
    }
    #endregion

    #region ---选择10级----
    protected override void OnClickTenLvUpBtn()
    {
        if (curSelectBtn == addTenLvsBtn)
            return;
        // E.g. at level 95 only 5 levels remain, fewer than 10, so a dialog shows and the
        // selection stays.
        if (LimMaxLv - curHamalLv < 10)
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "升级溢出最大等级！");
            return;
        }
        curSelectBtn = addTenLvsBtn;
        ShowBtnAph(curSelectBtn);
    }
    #endregion

    #region ---选择50级----
    protected override void OnClickFiftyLvUpBtn()
    {
        if (curSelectBtn == addFiftyLvBtn)
            return;
        if (LimMaxLv - curHamalLv < 50)
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "升级溢出最大等级！");
            return;
        }
        curSelectBtn = addFiftyLvBtn;
        ShowBtnAph(curSelectBtn);
    }
    #endregion

    #region ---选择最大级----
    protected override void OnClickMaxLvUpBtn()
    {
        if (curSelectBtn == addMaxLvBtn)
            return;
        // Blocked only at or above the cap; the count itself is worked out in ShowSwitchUIChanges.
        if (LimMaxLv - curHamalLv <= 0)
            return;
        curSelectBtn = addMaxLvBtn;
        ShowBtnAph(curSelectBtn);
    }
    #endregion

    /// <summary>切换显示UI界面 </summary>
    protected override void ShowSwitchUIChanges()
    {
        // The button object names "1", "10", "50" and "max" pick the branch; any other name leaves
        // cost and count as they were.
        switch (curSelectBtn.name)
        {
            case "1":
                money.text = dataTest.ToString();
                money.color = CoinsControl.GetInstance().totalCoinsNum >= dataTest ? Color.white : Color.red;
                curNeedUpLv = 1;
                break;
            case "10":
                money.text = (10 * dataTest).ToString();
                money.color = CoinsControl.GetInstance().totalCoinsNum >= 10 * dataTest ? Color.white : Color.red;
                curNeedUpLv = 10;
                break;
            case "50":
                money.text = (50 * dataTest).ToString();
                money.color = CoinsControl.GetInstance().totalCoinsNum >= 50 * dataTest ? Color.white : Color.red;
                curNeedUpLv = 50;
                break;
            case "max":
                // Integer division gives the levels the coins pay for, e.g. 2350 coins give 23.
                curCanGetLv = CoinsControl.GetInstance().totalCoinsNum / dataTest;
                if (curCanGetLv == 0)
                {
                    // With under 100 coins the count becomes 1, so the cost shows 100 in red
                    // instead of 0.
                    curCanGetLv = 1;
                }
                else if (curCanGetLv > 0)
                {
                    // Clamped to the levels left: at level 90 with 23 affordable, 90 + 23 >= 100
                    // gives 100 - 90 = 10.
                    curCanGetLv = (curCanGetLv + curHamalLv) >= LimMaxLv ? LimMaxLv - curHamalLv : curCanGetLv;
                }
                curNeedUpLv = curCanGetLv;
                money.text = (curCanGetLv * dataTest).ToString();
                money.color = CoinsControl.GetInstance().totalCoinsNum >= curCanGetLv * dataTest ? Color.white : Color.red;
                break;
            default:
                break;
        }
        lvText.GetComponent<Text>().text = "X" + curNeedUpLv;
    }

    
    /// <summary>发送升级消息 </summary>
    protected override void SendLvUpMsg()
    {
        int cost = curNeedUpLv * dataTest;
        // The cap is checked before the cost, e.g. level 60 with 50 chosen gives 110 > 100 and a
        // dialog.
        if (curNeedUpLv + curHamalLv > LimMaxLv)
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "升级溢出最大等级！");
            return;
        }
        if (cost > CoinsControl.GetInstance().totalCoinsNum)
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "金币不足！");
            return;
        }
        // No coins are deducted here; the cost travels in the message for its listeners.
        curHamalLv += curNeedUpLv;
        InitName();
        //------发送升级消息------ hamalLv升级
        MsgDispather.Instance.SendMessage("HamalLvUpMsg", new object[] { cost, curNeedUpLv });
	    // Reaching the cap shows a dialog and closes, which also removes the coin listener.
	    if(curHamalLv >= LimMaxLv)
	    {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "已到最大等级！");
            CloseThisWin();
        }
    }


    /// <summary> 处理事件 </summary>
    protected override void RecvMsgUIChange(object[] param)
    {
        //-------------------切换购买数量刷新显示值------------
        ShowSwitchUIChanges();
    }
}
