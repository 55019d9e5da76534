/*
 * At start, finds three buttons by fixed child paths. The OK button plays a click sound and closes
 * the window. The two description buttons play a click sound and open the suggestion and privacy
 * text prefabs in a PlayingWin. They stay clickable while this window remains open.
 */
using UnityEngine;
using UnityEngine.UI;

public class AgreeWin : GTWindow
{

    private Button agreeBtn;
    private Button suggestBtn;
    private Button privacyBtn;
    // Use this for initialization
    void Start()
    {
        agreeBtn = transform.Find("bg/bg/okBtn").GetComponent<Button>();
        agreeBtn.onClick.AddListener(() =>
        {
            AudioManager.GetInstance().PlaySound("ClickBtn", false);
            Close();
        });
       
        // These two buttons open the same prefabs as the suggestion and privacy buttons in
        // AboutApkWin.
        suggestBtn = transform.Find("bg/bg/des/btn1").GetComponent<Button>();
        suggestBtn.onClick.AddListener(() =>
        {
            AudioManager.GetInstance().PlaySound("ClickBtn", false);
            GTUIManager.Instance.OpenWindow(typeof(PlayingWin), "Prefabs/UI/SuggestTxt", false, null, null);
        });

        privacyBtn = transform.Find("bg/bg/des/btn2").GetComponent<Button>();
        privacyBtn.onClick.AddListener(() =>
        {
            AudioManager.GetInstance().PlaySound("ClickBtn", false);
            GTUIManager.Instance.OpenWindow(typeof(PlayingWin), "Prefabs/UI/PrivacyTxt", false, null, null);
        });
    }

}
