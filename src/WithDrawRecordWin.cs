/*
 * Lists the withdrawal records passed to OnInit as a List of WithDrawRecordData. Each record gets
 * one SingleMSG item under the scroll view content, showing its creation time, a status label and
 * its message.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WithDrawRecordWin : GTWindow
{
    private Button closeBtn;

    List<WithDrawRecordData> data;
    private Transform content;

    // Use this for initialization
    void Start()
    {
        InitUI();
        LoadCompelet();
    }

    public override void OnInit(object param)
    {
        // A null parameter leaves data null, and InitUI then creates no items at all.
        if (param == null)
        {
            this.data = null;
        }
        else
        {
            this.data = (List<WithDrawRecordData>)param;
        }

    }

    private void InitUI()
    {
        closeBtn = transform.Find("bg/tab/close/btn").GetComponent<Button>();
        closeBtn.onClick.AddListener(CloseWin);

        content = transform.Find("bg/Scroll View/Viewport/Content");
        if (data != null)
        {
            for (int i = 0; i < data.Count; i++)
            {
                GameObject go = GameObject.Instantiate(ResourceManager.Instance.ResourceLoad<GameObject>("Prefabs/UI/SingleMSG"));
                go.transform.SetParent(content);
                // Items are named by their index, in the same order as the records.
                go.transform.name = i.ToString();
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;

                go.transform.Find("tab/Text").GetComponent<Text>().text = data[i].created_at;
                go.transform.Find("content/tips").GetComponent<Text>().text = GetTabByState(data[i].status);
                go.transform.Find("content/des").GetComponent<Text>().text = data[i].msg;
                // Only the last item's noData child is shown; for every earlier item it is hidden.
                go.transform.Find("noData").gameObject.SetActive(i == data.Count - 1);
            }
        }
    }

    private string GetTabByState(int state)
    {
        string res = string.Empty;
        // Status 0, 1 and 2 map to failed, succeeded and processing labels; any other value gives
        // an empty label.
        switch (state)
        {
            case 0:
                res = "提现失败"; break;
            case 1:
                res = "提现成功"; break;
            case 2:
                res = "提现处理中"; break;
        }
        return res;
    }

    private void CloseWin()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");
        Close();
    }
}
