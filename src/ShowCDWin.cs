/*
 * Small notice window whose layout depends on an int type from OnInit. Type 1 shows the
 * description text and moves the OK button lower; any other value hides it. Both buttons close the
 * window and the feed ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowCDWin : GTWindow
{
    // Use this for initialization
    void Start()
    {
        InitUI();
        LoadCompelet();
    }

    private int type;
    private Button close;
    private Button okBtn;
    private Text des;

    //show CD 为0 show CD but 复活 为1
    public override void OnInit(object param)
    {
        // Start reads type through InitUI, so OnInit has to run first.
        type = (int)param;
    }

    private void InitUI()
    {
        close = transform.Find("bg/bg/closeBtn/btn").GetComponent<Button>();
        close.onClick.AddListener(OnClickClose);

        okBtn = transform.Find("bg/bg/okBtn").GetComponent<Button>();
        okBtn.onClick.AddListener(OnClickClose);

        des = transform.Find("bg/bg/des").GetComponent<Text>();
        des.gameObject.SetActive(type == 1 ? true : false);
        okBtn.transform.localPosition = type == 1 ? new Vector3(0, -183, 0) : new Vector3(0, -133, 0);
    }

    private void OnClickClose()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");
        UIbtnManager.instance.CloseFeedAd();
        Close();
    }
}
