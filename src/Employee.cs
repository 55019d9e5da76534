/*
 * Shows one employee's speed-up skill button and starts the skill. The EmployeeData it shows is
 * assigned by EmployeeManager.InitEmployee, which also owns and ticks the counters. This component
 * only reads them once a second while the skill is active or cooling down, and writes the state
 * when the button is pressed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Employee:MonoBehaviour,IEmployee
{
    public EmployeeData employeeData { get; set; }

    public void RefeshShow() {
        switch (employeeData.es)
        {
            case EmployeeState.ReadWork:
                transform.Find("btn").GetComponent<Button>().enabled = true;
                if (transform.Find("btn").GetComponent<Button>() != null) {
                    // Removing before adding keeps exactly one UseSkill listener, however often
                    // this state is redrawn.
                    transform.Find("btn").GetComponent<Button>().onClick.RemoveListener(UseSkill);
                    transform.Find("btn").GetComponent<Button>().onClick.AddListener(UseSkill);
                }
                transform.Find("btn/t1").GetComponent<Text>().text = "可加速";
                break;
            case EmployeeState.Work:
                transform.Find("btn").GetComponent<Button>().enabled = false;
                // StatePersistentTime counts down the remaining active seconds, ticked by
                // EmployeeManager.Update; StateCDTimes below does the same for the cooldown.
                transform.Find("btn/t1").GetComponent<Text>().text = "加速中:" + UITools.ConversionDisplayTime(employeeData.StatePersistentTime);
                break;
            case EmployeeState.Idle:
                transform.Find("btn").GetComponent<Button>().enabled = false;
                transform.Find("btn/t1").GetComponent<Text>().text = "冷却中" + UITools.ConversionDisplayTime(employeeData.StateCDTimes);
                break;
            default:
                break;
        }
    }
    //开启倒计时 
    public IEnumerator ShowTxt()
    {
        // Redraws every second until the manager's ticking returns the state to ReadWork, then
        // draws the ready label once more.
        while (employeeData.es != EmployeeState.ReadWork)
        {
            RefeshShow();
            yield return new WaitForSeconds(1f);
        }
        RefeshShow();
        StopCoroutine("ShowTxt");
    }
    public void CreateEmloyee(GameObject obj)
    {
        
    }
    
    void UseSkill() {
        employeeData.es = EmployeeState.Work;
        // The start time is kept so that, after a restart, EmployeeManager.RefreshData can work
        // out how far the skill has run.
        employeeData.StateStartTime = TimeManager.GetNowTimeInt();
        // Turns on the manager's per-second ticking; its Update switches it off again once every
        // employee is ready.
        EmployeeManager.Instance.needTimers = true;
        StartCoroutine(ShowTxt());

        EmployeeManager.Instance.SendUseSkillMsg(employeeData);
    }

    public void Destroy()
    {
    }

    public void PutEmloyee()
    {
    }

    public void SkillCD()
    {
    }

    public void SkillCDCompelt()
    {
    }

    void Start()
    {
        MsgDispather.Instance.AddEventListener("SkillEnterCDMsg", RecvSkillCDMsg);
        MsgDispather.Instance.AddEventListener("SkillCDCompletMsg", RecvSkillCDCompletMsg);
    }

    void RecvSkillCDMsg(object[] param)
    {
        EmployeeData tempEd = (EmployeeData)param[0];
        // These messages reach every Employee, so each one matches on both id and type.
        if (tempEd.employeeId==employeeData.employeeId&&tempEd.et==employeeData.et)
        {
            

        }
    }

    void RecvSkillCDCompletMsg(object[] param)
    {
        EmployeeData tempEd = (EmployeeData)param[0];
        if (tempEd.employeeId == employeeData.employeeId&&tempEd.et==employeeData.et)
        {
           

        }
    }

    void Update()
    {

    }
}
