/*
 * Shows who invited the player, read from GameManager's curInvitationWinData: a level and nickname
 * label, an avatar downloaded from the record's URL, and a close button that plays the click
 * sound. Start reads the record only once, so it must be filled before the window opens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MyInviterWin : GTWindow
{
    private Text des;
    private Image head;
    private Button closeBtn;
    public MyInviterWin()
    {
    }

    void Start()
    {
        des = transform.Find("bg/bg/des").GetComponent<Text>();
        // The label is "LV." followed by the level, one space, then the nickname, for example
        // "LV.3 Name".
        des.text = "LV."+GameManager.GetInstance().curInvitationWinData.lv + " " + GameManager.GetInstance().curInvitationWinData.user_nickname;
        head = transform.Find("bg/bg/head").GetComponent<Image>();
        string url = GameManager.GetInstance().curInvitationWinData.user_headimgurl;
        StartCoroutine(GetImage(url, head));
        closeBtn = transform.Find("bg/bg/closeBtn/btn").GetComponent<Button>();
        closeBtn.onClick.AddListener(() =>
        {
            AudioManager.GetInstance().PlaySound("ClickBtn");
            Close();
        });
        LoadCompelet();
    }

    /// <summary>
    /// Runs as a coroutine. An empty URL or a download error leaves the placeholder sprite
    /// unchanged. On success, the sprite covers the whole texture and has a bottom-left pivot.
    /// </summary>
    IEnumerator GetImage(string url,Image _head)
    {
        if (string.IsNullOrEmpty(url))
        {
            yield break;
        }
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            Texture2D texture = www.texture;
            Sprite sp = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
            _head.sprite = sp;
        }
        www.Dispose();
    }
}
