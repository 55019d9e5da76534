/// <summary>
/// 经理类型; the numbers are the type codes passed to EmployeeManager.InitEmployee
/// </summary>
public enum EmployeeType
{
    E1 = 1,          // 仓库主管 (hamal)
    E2 = 2,          // 升降梯主管 (elevator)
    roomEmloyee = 3, // 矿层主管 (room)
}

/// <summary>
/// 经理技能状态 (saved as numbers in Employee.txt)
/// </summary>
public enum EmployeeState
{
    ReadWork, // 可使用
    Work,     // 加速中
    Idle,     // 冷却中
}

/// <summary>
/// 经理品级 (no rank is used in this version)
/// </summary>
public enum RankType
{
}
