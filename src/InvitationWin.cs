/*
 * Invitation window that shows the player's share code and invitee counts from GameManager's
 * current invitation data and opens either a view of the existing inviter or a form to enter one.
 * Start reads the data, builds and wires the UI, reports ready, then opens a banner 0.1 s later;
 * the close button hides it again. UpdateShow rereads the data to refresh the inviter button
 * label. The invite-friends button shares a link, throttled by time, and reports the result in a
 * dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class InvitationWin : GTWindow
{
    InvitationWinData data;

    UnityEngine.UI.Text code;
    UnityEngine.UI.Text directNum;
    UnityEngine.UI.Text diffNum;

    Button closeBtn;
    Button inviterBtn;
    Button copyCodeBtn;
    Button invitFriendBtn;

    bool hasInviter;

    int clickShareBtnTimes;

    // Use this for initialization
    void Start()
    {
        // Read before InitUI, which fills the texts from data and hasInviter.
        data = GameManager.GetInstance().curInvitationWinData;
        hasInviter = data.isBind;
        InitUI();
        LoadCompelet();
        StartCoroutine(StartOpenBanner());
    }

    IEnumerator StartOpenBanner()
    {
        // The banner opens one short delay after the window reports ready.
        yield return new WaitForSeconds(0.1f);
        UIbtnManager.instance.OpenBanner();
    }

    /// <summary>
    /// Only the inviter label is refreshed; the code and counts keep the values set in InitUI.
    /// </summary>
    public void UpdateShow()
    {
        data = GameManager.GetInstance().curInvitationWinData;
        hasInviter = data.isBind;
        inviterBtn.transform.parent.Find("name").GetComponent<Text>().text = hasInviter ? "我的邀请者" : "填写邀请人";
    }

    void OnClickCopyBtn()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn", false);
        // Copies the same share_app_id shown in the code text.
        CopyString(data.share_app_id);
        GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "复制成功");
    }

    void OnClickInvitBtn()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn", false);
        // hasInviter picks between viewing the inviter and filling one in.
        if (hasInviter)
        {
            GTUIManager.Instance.OpenWindow(typeof(MyInviterWin), "Prefabs/UI/Inviter");
        }
        else
        {
            GTUIManager.Instance.OpenWindow(typeof(FillInviterWin), "Prefabs/UI/FillInviter");
        }
    }
    /// <summary> 邀请好友按钮 </summary>
    void OnClickInvitFriendBtn()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn", false);
        // clickShareBtnTimes starts at 0, so the first click passes; later clicks less than 2
        // apart in GetNowTimeInt's units are ignored.
        if (TimeManager.GetNowTimeInt() - clickShareBtnTimes < 2)
            return;
        Umeng.Analytics.Event("shareGames");
        clickShareBtnTimes = TimeManager.GetNowTimeInt();

        // Without a share_url nothing is shared, though the click has already been counted and
        // timed.
        if(!string.IsNullOrEmpty(GameManager.GetInstance().curVersionData.share_url))
        {
            // The user's share id goes into the link as the invitorid query parameter.
            string url = GameManager.GetInstance().curVersionData.share_url + "?invitorid=" + GameManager.GetInstance().curPersonCenterUserInfo.share_app_id;
            TelnoTec.Social.DirectShare(TelnoTec.Platform.WEIXIN, "闪金大亨邀你来拿红包哦!!", string.Empty, "闪金大亨", url, WXShareCallback);
        }
        
    }


    private void WXShareCallback(string code, string msg)
    {
        Debug.Log("WXShareCallback.");
        // A non-empty code means failure and is shown in the dialog; null or empty means success.
        if (code != null && code.Length > 0)
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "分享失败!"+ code);
        }
        else
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "分享成功!");
        }
    }
    //初始化显示
    void InitUI()
    {
        // Children are found by fixed paths in the prefab; a missing child makes GetComponent
        // throw.
        code = transform.Find("bg/content/code/code").GetComponent<Text>();
        code.text = data.share_app_id;

        directNum = transform.Find("bg/content/direct/nums").GetComponent<Text>();
        directNum.text = data.parents.ToString();

        diffNum = transform.Find("bg/content/diff/nums").GetComponent<Text>();
        diffNum.text = data.grandpa.ToString();

        inviterBtn = transform.Find("bg/top/inviterBtn/btn").GetComponent<Button>();
        inviterBtn.transform.parent.Find("name").GetComponent<Text>().text = hasInviter ? "我的邀请者" : "填写邀请人";

        copyCodeBtn = transform.Find("bg/content/code/copyBtn").GetComponent<Button>();
        invitFriendBtn = transform.Find("bg/invitFriendBtn").GetComponent<Button>();

        closeBtn = transform.Find("bg/top/close/btn").GetComponent<Button>();
        // Closing also hides the banner opened in Start.
        closeBtn.onClick.AddListener(() =>
        {
            AudioManager.GetInstance().PlaySound("ClickBtn", false);
            UIbtnManager.instance.CloseBanner();
            Close();
        });
        inviterBtn.onClick.AddListener(OnClickInvitBtn);
        copyCodeBtn.onClick.AddListener(OnClickCopyBtn);
        invitFriendBtn.onClick.AddListener(OnClickInvitFriendBtn);
    }

    void CopyString(string str)
    {
        TelnoTec.Social.copyToClipboard(str);
    }
}
