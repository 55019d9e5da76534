/*
 * Lets the player bind an inviter in two steps. The first panel (bg/bg) asks the server about a
 * typed code, or about the configured "Inviter" code. On success it swaps to the second panel
 * (bg/bg1), which shows that user's avatar, level and nickname. Confirming there sends a bind
 * request for the code held in curSelectCode, which carries the code from the inquiry step to the
 * bind step. A successful bind refreshes the personal-center data, updates any open InvitationWin
 * and closes the window.
 */
using System.Collections;
using System.Collections.Generic;
using Gt;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class FillInviterWin : GTWindow
{
    private Transform bgTra;
    private Transform bg1Tra;
    private InputField codeText;
    private Button closeBtn;
    private Button recommendBtn;
    private Button inquireBtn;
    private Image head;
    private Button subBtn;
    private Text infoDes;
    private Button closeBtn1;
    private bool isBind = false;
    /// <summary>
    /// Code used by the recommend button, read once in Start from the SystemConstant entry whose
    /// constant is "Inviter".
    /// </summary>
    private string robotCode;
    /// <summary>
    /// Set when an inquiry is sent, not when it succeeds, so a failed inquiry still replaces the
    /// code that the bind button will use.
    /// </summary>
    private string curSelectCode;
    /// <summary>
    /// Time of the last accepted bind press; starting at 0 lets the first press through.
    /// </summary>
    private int lastOnClickSubBtnTimes = 0;
    private int lastOnClickTimes = 0;

    void Start()
    {
    
        bgTra = transform.Find("bg/bg");
        bg1Tra = transform.Find("bg/bg1");
        // values is turned into a string here so it can go through the same inquiry path as a
        // typed code.
        robotCode = GameManager.GetInstance().gcf.SystemConstant.Find(data => data.constant == "Inviter").values.ToString();
        codeText = bgTra.Find("codeText").GetComponent<InputField>();
        closeBtn = bgTra.Find("closeBtn/btn").GetComponent<Button>();
        closeBtn.onClick.AddListener(() =>
        {
            AudioManager.GetInstance().PlaySound("ClickBtn");
            Close();
        });
        recommendBtn = transform.Find("bg/bg/recommend").GetComponent<Button>();
        recommendBtn.onClick.AddListener(OnClickRecommendBtn);
        inquireBtn = transform.Find("bg/bg/inquireBtn").GetComponent<Button>();
        inquireBtn.onClick.AddListener(OnClickInquireBtn);

        head = transform.Find("bg/bg1/head").GetComponent<Image>();
        subBtn = transform.Find("bg/bg1/subBtn").GetComponent<Button>();
        subBtn.onClick.AddListener(OnClickSubBtn);
        infoDes = transform.Find("bg/bg1/des").GetComponent<Text>();
        closeBtn1 = transform.Find("bg/bg1/closeBtn/btn").GetComponent<Button>();
        closeBtn1.onClick.AddListener(() =>
        {
            AudioManager.GetInstance().PlaySound("ClickBtn");
            // Going back only swaps the panels; codeText and curSelectCode keep their values.
            bg1Tra.gameObject.SetActive(false);
            bgTra.gameObject.SetActive(true);
        });
        LoadCompelet();
    }

    private void OnClickInquireBtn()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");
        // The text is not trimmed, so whitespace-only input passes this check and is sent to the
        // server.
        var id = codeText.text;
        if (string.IsNullOrEmpty(id))
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose,"请输入正确的邀请码！");
            return;
        }

        SendInquireMsg(id);
    }

    /// <summary>
    /// 发送询问消息
    /// </summary>
    /// <param name="id"></param>
    private void SendInquireMsg(string id)
    {
        // Checked again here because the recommend path reaches this method without the
        // input-field check.
        if (string.IsNullOrEmpty(id))
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose,"请输入正确的邀请码！");
            return;
        }
        curSelectCode = id;
        SeverAPI.Instance.RequestInquireInviter(id, InquireCallBack);
    }

    /// <summary>
    /// 发送绑定消息
    /// </summary>
    /// <param name="id"></param>
    private void SendBindMsg(string id)
    {
        SeverAPI.Instance.RequestBindInviter(id, BindCallBack);
    }

    /// <summary>
    /// 绑定回调
    /// </summary>
    /// <param name="data"></param>
    private void BindCallBack(RequestCallBackData data)
    {
        // Both branches show the server's msg; only success goes on to refresh the data.
        if (data.result)
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, data.msg);
            // The window closes only from RefeshData, so if this follow-up request fails, the
            // window stays open after a successful bind.
            SeverAPI.Instance.RequestPersonCenterCode(RefeshData);
        }
        else
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose,data.msg);
        }
    }

    private void RefeshData(RequestCallBackData data)
    {
        if (data.result)
        {
            // UpdateShow is called only when an InvitationWin is open; Close runs either way.
            if (GTUIManager.Instance.GetWindow<InvitationWin>() != null)
            {
                GTUIManager.Instance.GetWindow<InvitationWin>().UpdateShow();
            }
            Close();
        }
    }
    /// <summary>
    /// 询问回调
    /// </summary>
    /// <param name="data"></param>
    private void InquireCallBack(RequestCallBackData data)
    {
        if (data.result)
        {
            // The inviter details are read from GameManager.curMyInviterData, not from the
            // callback's data.
            MyInviterData dataManager = GameManager.GetInstance().curMyInviterData;
            bgTra.gameObject.SetActive(false);
            bg1Tra.gameObject.SetActive(true);
            // The avatar loads asynchronously, so the level and name text appear before the image.
            StartCoroutine(GetImage(dataManager.user_headimgurl, head));
            infoDes.text = "LV." + dataManager.level + " " + dataManager.user_nickname;
        }
        else if (data.msg == "5001")
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "该用户不存在！");
        }
        else
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, data.msg);
        }
        
    }
    /// <summary>
    /// 绑定
    /// </summary>
    private void OnClickSubBtn()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");
        // Throttle: if the last press was at 100, a press at 101 gives 1 < 2 and is ignored, while
        // a press at 102 is accepted and becomes the new reference time.
        if (TimeManager.GetNowTimeInt() - lastOnClickSubBtnTimes < 2)
        {
            return;
        }

        lastOnClickSubBtnTimes = TimeManager.GetNowTimeInt();
        SendBindMsg(curSelectCode);
    }

    /// <summary>
    /// 机器人
    /// </summary>
    private void OnClickRecommendBtn()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");
        if (TimeManager.GetNowTimeInt() - lastOnClickTimes < 2)
        {
            return;
        }

        lastOnClickTimes = TimeManager.GetNowTimeInt();
        // Reuses the inquiry flow, so the second panel shows the configured user before anything
        // is bound.
        SendInquireMsg(robotCode);
    }

    /// <summary>
    /// Downloads an image from _url and puts it on _head; an empty URL or a download error leaves
    /// the current sprite unchanged.
    /// </summary>
    IEnumerator GetImage(string _url,Image _head)
    {
        if (string.IsNullOrEmpty(_url))
        {
            yield break;
        }
        WWW www = new WWW(_url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            Texture2D texture = www.texture;
            // Builds the sprite from the whole texture, with its pivot at the bottom-left corner
            // (0,0).
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0,0));
            _head.sprite = sprite;
        }
        www.Dispose();
    }

}
