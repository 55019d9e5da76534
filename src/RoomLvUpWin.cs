/*
 * Level-up window for one mine room, identified by the int id passed to OnInit. The base class
 * drives it: the one, ten, fifty and max buttons choose how many levels to buy.
 * ShowSwitchUIChanges turns that choice into a cost of testData coins per level, coloured by
 * affordability. SendLvUpMsg checks the level cap and the coin total before sending the upgrade
 * message. curRoomLv is read once from RoomManager and then advanced locally after each upgrade.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 矿房升级窗口
/// </summary>
public class RoomLvUpWin : LevelUpWinBase
{
    /// <summary>
    /// Coin cost of a single level; every price shown here is a multiple of it.
    /// </summary>
    [HideInInspector]
    public int testData = 30;
    //当前矿房id
    private int roomId = 0;

    private int curRoomLv = 0;
    /// <summary>
    /// Number of levels the next upgrade buys; starts at 1 and is then set by the selected button.
    /// </summary>
    private int curNeedUpLv = 0;
    private int curCanGetLv;

    [HideInInspector]
    public int LimMaxLv = 100;

    public override void OnInit(object param)
    {
        roomId = (int)param;

    }

    protected override void InitData()
    {
        curRoomLv = RoomManager.GetInstance().roomDataDic[roomId].level;
        curNeedUpLv = 1;
    }
    protected override void OnClickOneLvUpBtn()
    {
        if (curSelectBtn == addOneLvBtn) { return; }
        if (LimMaxLv - curRoomLv < 1) { return; }//超出允许范围
        curSelectBtn = addOneLvBtn;
        ShowBtnAph(curSelectBtn);
    }
    protected override void OnClickTenLvUpBtn()
    {
        if (curSelectBtn == addTenLvsBtn) { return; }
        // At level 95 with LimMaxLv 100, 100 - 95 = 5 < 10, so ten levels are refused with a
        // notice; the one-level check above refuses silently.
        if (LimMaxLv - curRoomLv < 10)
        {
            //超出允许范围                                                         
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "升级溢出最大等级！");
            return;
        }
        curSelectBtn = addTenLvsBtn;
        ShowBtnAph(curSelectBtn);
    }
    protected override void OnClickFiftyLvUpBtn()
    {
        if (curSelectBtn == addFiftyLvBtn) { return; }
        if (LimMaxLv - curRoomLv < 50)
        {
            //超出允许范围
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "升级溢出最大等级！");
            return;
        }
        curSelectBtn = addFiftyLvBtn;
        ShowBtnAph(curSelectBtn);
    }
    protected override void OnClickMaxLvUpBtn()
    {
        if (curSelectBtn == addMaxLvBtn) { return; }
        if (LimMaxLv - curRoomLv <= 0) { return; }//超出允许范围
        curSelectBtn = addMaxLvBtn;
        ShowBtnAph(curSelectBtn);
    }

    protected override void ShowSwitchUIChanges()
    {
        // The switch keys on the selected button's GameObject name, so the buttons must be named
        // 1, 10, 50 and max.
        switch (curSelectBtn.name)
        {
            case "1":
                money.text = testData.ToString();
                money.color = (CoinsControl.GetInstance().totalCoinsNum >= testData) ? Color.white : Color.red;
                curNeedUpLv = 1;
                break;
            case "10":
                money.text = (10 * testData).ToString();
                money.color = (CoinsControl.GetInstance().totalCoinsNum >= 10 * testData) ? Color.white : Color.red;
                curNeedUpLv = 10;
                break;
            case "50":
                money.text = (50 * testData).ToString();
                money.color = (CoinsControl.GetInstance().totalCoinsNum >= 50 * testData) ? Color.white : Color.red;
                curNeedUpLv = 50;
                break;
            case "max":
                // Integer division gives how many whole levels the coins cover. For example, 250
                // coins at 30 each buy 8 levels; at level 95 that is capped to 100 - 95 = 5 levels
                // costing 150.
                curCanGetLv = CoinsControl.GetInstance().totalCoinsNum / testData;
                if (curCanGetLv == 0) { curCanGetLv = 1; }//至少升一级
                else if (curCanGetLv > 0) //足够升级考虑等级不足的情况
                { curCanGetLv = (curCanGetLv + curRoomLv) >= LimMaxLv ? LimMaxLv - curRoomLv : curCanGetLv; }
                curNeedUpLv = curCanGetLv;
                money.text = (curCanGetLv * testData).ToString();
                money.color = (CoinsControl.GetInstance().totalCoinsNum >= curCanGetLv * testData) ? Color.white : Color.red;
                break;
        }
        lvText.GetComponent<Text>().text = "X" + curNeedUpLv;
    }


    protected override void InitName()
    {
        nameTra.GetComponent<Text>().text = (roomId + 1).ToString() + "号矿房,等级:" + curRoomLv;
    }
    protected override void InitIcon()
    { base.InitIcon(); }
    protected override void InitMoney()
    {
        money.text = testData.ToString();
    }
    protected override void SendLvUpMsg()
    {
        // The cap is checked before the coins, so an over-cap choice shows the cap notice even
        // when coins are also short.
        int needMoney = curNeedUpLv * testData;//获取实际所需金币
        if (curNeedUpLv + curRoomLv > LimMaxLv)
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "升级溢出最大等级！");
            return;
        }
        if (needMoney > CoinsControl.GetInstance().totalCoinsNum)
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "金币不足！");
            return;
        }
        // The local level is advanced before the message is sent, and the name label is refreshed
        // from it.
        curRoomLv += curNeedUpLv;
        InitName();
        MsgDispather.Instance.SendMessage("RoomLvUpMsg", needMoney, curNeedUpLv);
        // Reaching the cap closes the window, since no further upgrade is allowed.
        if (curRoomLv >= LimMaxLv)
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "已到最大等级！");

            CloseThisWin();
        }
    }

    protected override void RecvMsgUIChange(object[] param)
    {
        // Whenever the base class forwards a message, the cost text and colour are recomputed so
        // they track the current coin total.
        ShowSwitchUIChanges();
    }


    void Update()
    {

    }
}
