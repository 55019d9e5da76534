/*
 * Sizes itself to the screen, wires a return button, and opens or closes a banner ad only when no
 * other window is open and the current scene is not the login scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class PlayingWin: GTWindow
{
    private Button returnBtn;



    private void Start()
    {
        transform.GetComponent<RectTransform>().sizeDelta = new Vector2(UItoolTip.Instance.curSceenWidth, UItoolTip.Instance.curScreenHeight);
        returnBtn = transform.Find("tabBg/returnBtn/btn").GetComponent<Button>();
        returnBtn.onClick.AddListener(OnClickReturn);
        LoadCompelet();
        if (!GTUIManager.Instance.CheckHasOtherWinOpened()) { if (GTSceneManager.Instance.currentScene != "loginScene") { StartCoroutine(StartOpenBanner()); } }
    }
    IEnumerator StartOpenBanner()
    {
        // Waits 0.1 seconds after start-up before the banner is opened.
        yield return new WaitForSeconds(0.1f);
        UIbtnManager.instance.OpenBanner();
    }
    void OnClickReturn()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");
        if (!GTUIManager.Instance.CheckHasOtherWinOpened()) { if (GTSceneManager.Instance.currentScene != "loginScene") { UIbtnManager.instance.CloseBanner(); } }
        Close();

    }
}
