/*
 * Shows the app version from ConfigParameters and hooks the close, suggestion and privacy buttons,
 * all found by fixed child paths at start. A banner is requested from UIbtnManager a tenth of a
 * second after start and is closed again when the window closes. The suggestion and privacy
 * buttons each play a click sound, then open a PlayingWin built from the matching text prefab.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AboutApkWin : GTWindow
{

    private Button closeBtn;
    private Transform version;
    private Button suggestBtn;
    private Button privacyBtn;

    // Use this for initialization
    void Start ()
    {
        InitUI();
        LoadCompelet();
        StartCoroutine(StartOpenBanner());
    }

    IEnumerator StartOpenBanner()
    {
        yield return new WaitForSeconds(0.1f);
        UIbtnManager.instance.OpenBanner();
    }
    private void InitUI()
    {
        // Find returns null if a path no longer matches the prefab hierarchy, and the chained
        // GetComponent or text access then throws.
        closeBtn = transform.Find("bg/tab/close/btn").GetComponent<Button>();
        version = transform.Find("bg/bg/content/version");
        version.Find("value").GetComponent<Text>().text = ConfigParameters.instance.CurAppVersion;
        suggestBtn = transform.Find("bg/bg/content/suggest").GetComponent<Button>();
        privacyBtn = transform.Find("bg/bg/content/privacy").GetComponent<Button>();

        closeBtn.onClick.AddListener(OnClickClose);
        suggestBtn.onClick.AddListener(OnClickSuggestBtn);
        privacyBtn.onClick.AddListener(OnClickPrivacyBtn);
    }
    private void OnClickClose()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn",false);
        // The banner opened in StartOpenBanner is closed here before the window itself closes.
        UIbtnManager.instance.CloseBanner();
        Close();
    }

    private void OnClickVersion()
    {

    }

    private void OnClickSuggestBtn()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn", false);
        // The prefab path decides which text is shown; both buttons use the same PlayingWin type.
        GTUIManager.Instance.OpenWindow(typeof(PlayingWin), "Prefabs/UI/SuggestTxt", false, null, null);
    }
    private void OnClickPrivacyBtn()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn", false);
        GTUIManager.Instance.OpenWindow(typeof(PlayingWin), "Prefabs/UI/PrivacyTxt", false, null, null);
    }

}
