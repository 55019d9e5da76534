/*
 * Lists reward and withdrawal messages, received as a List<PersonCenterMsg> through OnInit. InitUI
 * creates one SingleMSG prefab per message under the scroll content and fills in its date, a title
 * and a description chosen by TidingsType. The banner opens shortly after Start and closes along
 * with the window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PersonMsgWin : GTWindow 
{
    enum RedPackType
    {
        //每日红包
        dailyRed = 1,
        
        //广告分红
        ADRed = 2,
        
        //团队奖励
        groupRed = 3,
        
        //提现成功
        withDrawRed = 5
    }
    
    
    private Button closeBtn;

    private List<PersonCenterMsg> data;
    private Transform content;
    public PersonMsgWin()
    {
    }
    
    public override void OnInit(object param)
    {
        // A null parameter leaves data null, so no items are built. Any type other than
        // List<PersonCenterMsg> throws on the cast.
        if (param == null)
            data = null;
        else
        {
            data = (List<PersonCenterMsg>)param;
        }
    }

    void Start()
    {
        InitUI();
        LoadCompelet();
        StartCoroutine(StartOpenBanner());
    }

    private IEnumerator StartOpenBanner()
    {
        yield return new WaitForSeconds(0.1f);
        UIbtnManager.instance.OpenBanner();
    }

    private void InitUI()
    {
        closeBtn = transform.Find("bg/tab/close/btn").GetComponent<Button>();
        closeBtn.onClick.AddListener(CloseWin);
        
        content =  transform.Find("bg/Scroll View/Viewport/Content");

        if (data != null)
        {
            for (int i = 0; i < data.Count; i++)
            {
                GameObject go = GameObject.Instantiate(ResourceManager.Instance.ResourceLoad<GameObject>("Prefabs/UI/SingleMSG"));
                go.transform.SetParent(content);
                    // Items are added in list order and named by their index, starting at "0".
                    go.transform.name = i.ToString();
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.one;

                    go.transform.Find("tab/Text").GetComponent<Text>().text = data[i].created_at;
                    // TidingsType is cast to RedPackType without any check. Values other than 1,
                    // 2, 3 and 5, such as 4, match no case and give an empty title and
                    // description.
                    go.transform.Find("content/tips").GetComponent<Text>().text = GetRedPackTabByType((RedPackType) data[i].TidingsType);
                    go.transform.Find("content/des").GetComponent<Text>().text = GetRedPackDesByType((RedPackType)data[i].TidingsType, data[i].RedPacke,data[i].Money);
                    // The noData child is shown only on the last item; for example, with three
                    // messages only item "2" shows it.
                    go.transform.Find("noData").gameObject.SetActive(i == data.Count-1);


            }
        }
    }

    /// <summary>
    /// 返回类型细分
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    string GetRedPackTabByType(RedPackType type)
    {
        // Each enum value has its own title; unknown types return the empty string.
        string ret = string.Empty;
        switch (type)
        {
            case RedPackType.dailyRed:
                ret = "获得红包";

                break;
            case RedPackType.ADRed:
                ret = "广告分红";
                
                break;
            case RedPackType.groupRed:
                ret = "挖矿团奖励";
                
                break;
            case RedPackType.withDrawRed:
                ret = "提现成功";
                break;
        }

        return ret;
    }
    
    /// <summary>
    /// 消息类型分
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    string GetRedPackDesByType(RedPackType type, int redPack,int money)
    {
        string ret = string.Empty;
        // Both amounts are divided by 100, so a RedPacke of 150 shows as 1.5. Only the withdrawal
        // text uses money, where it is the amount actually received after the fee.
        float needData = redPack / 100f;
        float realData = money / 100f;
        switch (type)
        {
            case RedPackType.dailyRed:
                ret = string.Format("恭喜您获得红包￥{0}元", needData);

                break;
            case RedPackType.ADRed:
                ret = string.Format("恭喜您获得平台广告分红￥{0}元", needData);
                
                break;
            case RedPackType.groupRed:
                ret = string.Format("恭喜您完成挖矿团阶段好友收益，获得阶段奖励￥{0}元",needData);
                
                break;
            case RedPackType.withDrawRed:
                ret = string.Format("您提现￥{0}元，已提现成功，扣除手续费实际到账{1}元，请在微信领取查看。",needData,realData);
                break;
        }

        return ret;
    }
    
    private void CloseWin()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");
        // Closing hides the banner that Start opened.
        UIbtnManager.instance.CloseBanner();

        Close();
    }
    private void Update()
    {
            
    }
}
