/*
 * Holds the player's coin total in a plain singleton rather than a scene component, shows it in
 * the totalCoin/num text, and mirrors it into prefData.money as a string. InitNecessaryData must
 * be called before Init, because InitUI reads prefData.money. Upgrade and manager messages
 * subtract their first parameter from the total, while AddTotalMoney adds to it. Both paths write
 * the result back to prefData, refresh the text and broadcast TotalCoinsMsg with the new total.
 */
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CoinsControl 
{
    //总共拥有的金币
    Text totalCoins;
    Transform exit;
    private int _totalCoinsNum;

    [HideInInspector]
    public   int totalCoinsNum { get { return _totalCoinsNum; } }

    [HideInInspector]
    public PrefData prefData;

    public static CoinsControl instance=null;
  
    public void Init()
    {
        exit = GameObject.Find("Exit").transform;
        totalCoins = GameObject.Find("totalCoin").transform.Find("num").GetComponent<Text>();
        RegMsg();
        InitUI();
    }
    public static CoinsControl GetInstance()
    {
        if (instance==null)
        {
            instance = new CoinsControl();
        }
        return instance;
    }
    //---------------------------------------------------------------UI表现--------------------------------------------------
    void ShowTotalCoins(string money)
    {
        // Re-parsing the string keeps _totalCoinsNum equal to the displayed text. A non-numeric
        // money string makes int.Parse throw.
        _totalCoinsNum = int.Parse(money);
        totalCoins.text = money;
    }
    /// <summary>
    /// 注册升级消息
    /// </summary>
    void RegMsg()
    {
        // All seven messages share this one handler, so each sender must put the cost in param[0]
        // as a boxed int.
        MsgDispather.Instance.AddEventListener("RoomLvUpMsg", ReduceCoinsComplet);//room升级消息
        MsgDispather.Instance.AddEventListener("ElevatorLvUpMsg", ReduceCoinsComplet);//elevator升级消息
        MsgDispather.Instance.AddEventListener("HamalLvUpMsg", ReduceCoinsComplet);//hamal升级消息
        MsgDispather.Instance.AddEventListener("RoomCreateMsg", ReduceCoinsComplet);//新room升级消息
        MsgDispather.Instance.AddEventListener("EleAddManagerMsg", ReduceCoinsComplet);//eleManager升级消息
        MsgDispather.Instance.AddEventListener("HamalAddManagerMsg", ReduceCoinsComplet);//hamalManager升级消息
        MsgDispather.Instance.AddEventListener("RoomAddMangerMsg", ReduceCoinsComplet);// roomManager升级消息
    }

    //从存档中读取账户的金钱
    public void InitNecessaryData(PrefData pd)
    {
        prefData = pd;
    }

    private void InitUI()
    {
        ShowTotalCoins(prefData.money);
        exit.GetComponent<Button>().onClick.AddListener(ExitApp);
    }

   

    void ExitApp()
    {
        GameManager.GetInstance().Exit();
    }

    /// <summary>
    /// 扣除花费的金币
    /// </summary>
    private void ReduceCoinsComplet(object[] param)
    {
        // The unboxing cast needs exactly an int. For example, with a total of 500 and param[0] of
        // 120, the total becomes 380 and prefData.money becomes "380".
        int money = (int)param[0];
        _totalCoinsNum -= money;
        prefData.money = totalCoinsNum.ToString();
        ShowTotalCoins(prefData.money);
        SendChangeCoinsMsg();
    }

    private void SendChangeCoinsMsg()
    {
        MsgDispather.Instance.SendMessage("TotalCoinsMsg", new object[] { totalCoinsNum });//金额改变消息
    }

    void OnDestroy()
    {
    }

    public void AddTotalMoney(int money)
    {
        // Uses the same write-back, display and broadcast sequence as ReduceCoinsComplet, with the
        // sign of the change reversed.
        _totalCoinsNum +=money;
        prefData.money = _totalCoinsNum.ToString();
        ShowTotalCoins(prefData.money);
        SendChangeCoinsMsg();
    }
}
