/*
 * Window for hiring a manager for one employee slot, built from the EmployeeData passed to OnInit.
 * Start shows either an empty placeholder or the hired employee's icon, depending on whether
 * employeeId is -1. Hiring asks for confirmation at a fixed cost of testMoney. On OK it sends a
 * type-specific message with that cost and switches the view to the hired state. Cancelling only
 * shows a notice.
 */
using UnityEngine;
using UnityEngine.UI;


public class ReManagerWin : GTWindow
{
    private EmployeeData ed;
    private Transform employee;
    private Transform tab;
    private Transform bottom;
    private Transform closeTra;
    private Transform nobody;

    /// <summary>
    /// True once a manager is shown; AddManager uses it to refuse a second hire.
    /// </summary>
    private bool hasMan;

    private int testMoney = 200;
    public override void OnInit(object param)
    {
        // The caller must pass an EmployeeData. Start reads ed, so OnInit has to run before it.
        ed = (EmployeeData)param;
    }

    // Use this for initialization
    void Start()
    {
        closeTra = transform.Find("bg/head/exit");
        tab = transform.Find("bg/head/name");
        employee = transform.Find("bg/head/employee");
        bottom = transform.Find("bg/bottom");
        nobody = transform.Find("bg/mid/bg/no");

        tab.GetComponent<Text>().text = ed.GetTabNameByType(ed.et);
        bottom.Find("money/value").GetComponent<Text>().text = testMoney.ToString();
        bottom.Find("btn").GetComponent<Button>().onClick.AddListener(AddManager);
        closeTra.GetComponent<Button>().onClick.AddListener(CloseThisWin);

        if (ed.employeeId == -1) { hasMan = false; nobody.gameObject.SetActive(true); employee.gameObject.SetActive(false); }
        else { InitHead(); }
        LoadCompelet();
    }

    void InitHead()
    {
        hasMan = true;
        nobody.gameObject.SetActive(false);
        employee.gameObject.SetActive(true);
        UITools.ResourceLoadIconByName(ed.GetIconNameByType(ed.et), employee.Find("icon"));
        employee.Find("cancel").GetComponent<Button>().onClick.AddListener(CancelManager);
    }
    void AddManager()
    {
        if (hasMan)
        {
           
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose,"无数据，添加多个雇员功能暂未开发！");
            return;
        }
        string msg = string.Empty;

        // Picks the message name by employee type; for any other type msg stays empty.
        switch (ed.et)
        {
            case EmployeeType.E1:
                msg = "HamalAddManagerMsg";
                break;
            case EmployeeType.E2:
                msg = "EleAddManagerMsg";
                break;
            case EmployeeType.roomEmloyee:
                msg = "RoomAddMangerMsg";
                break;
        }

        GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OKCancel, string.Format("是否消耗{0}金币来雇佣主管？",testMoney), (GTUIManager.DialogButton btn) =>
         {
             switch (btn)
             {
                 case GTUIManager.DialogButton.OK:
                     MsgDispather.Instance.SendMessage(msg,testMoney);
                     // The view switches to the hired state right after the message is sent,
                     // without waiting for any reply.
                     InitHead(); break;
                 case GTUIManager.DialogButton.Close: break;
                 case GTUIManager.DialogButton.Cancel: break;
                 default: break;
             }
         });
        
    }
    void CancelManager()
    {
        GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "取消雇员功能暂未开放！");
    }
    void CloseThisWin()
    {
        CloseScale();
    }
}
