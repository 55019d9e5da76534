/*
 * The tutorial's window (prefab "Prefabs/UI/GuideHollow"): "bg" is the dimmed mask with the step's
 * "msg" text, tapped to go on; "hollow" is the frame kept over the object to tap, shown only while
 * that object is (the sell button appears when the warehouse is full). Close() is what the game
 * calls when the highlighted tap is taken, so it ends the step.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuideHollowWin : GTWindow
{
    private GuidesWinData data;
    private Transform hollow;

    public override void OnInit(object param)
    {
        data = (GuidesWinData)param;
    }

    void Start()
    {
        Transform bg = transform.Find("bg");
        hollow = transform.Find("hollow");
        bg.gameObject.SetActive(data.isFull);
        hollow.gameObject.SetActive(false);
        transform.Find("msg").gameObject.SetActive(data.isFull);
        transform.Find("msg").GetComponent<Text>().text = data.msg;
        if (data.isFull)
        {
            UITools.AddButtonClickEvent(bg.gameObject, OnClickNext);
        }
        LoadCompelet();
    }

    void Update()
    {
        if (data.isFull || hollow == null)
        {
            return;
        }
        bool show = data.click != null && data.click.gameObject.activeInHierarchy;
        hollow.gameObject.SetActive(show);
        if (show)
        {
            hollow.position = data.click.position;
        }
    }

    private void OnClickNext()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");
        GTUIManager.Instance.Close(this);
        GuidesModel.instance.curGuide.GuideDone(data);
    }

    public override void Close()
    {
        base.Close();
        GuidesModel.instance.curGuide.GuideDone(data);
    }
}
