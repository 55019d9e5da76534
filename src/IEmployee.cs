using System.Collections;
using UnityEngine;

/// <summary>
/// 经理: the skill button of one manager
/// </summary>
public interface IEmployee
{
    EmployeeData employeeData { get; set; }

    void RefeshShow();

    IEnumerator ShowTxt();

    void CreateEmloyee(GameObject obj);

    void Destroy();

    void PutEmloyee();

    void SkillCD();

    void SkillCDCompelt();
}
