using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;

/// <summary>
/// Fields start as false and null until a caller sets them; the empty constructor leaves them so.
/// </summary>
public class RequestCallBackData
{
    // 请求成功失败  
    public bool result;
    // 错误提示 
    public string msg;
    // 返回码
    public string code;
    // 用于回调传参
    public object param;

    public RequestCallBackData()
    {
    }
}

/// <summary>
/// Const error texts, fixed at compile time and copied into any code that uses them.
/// </summary>
public class MsgErrro
{
    public const string httpError = "网络出小差！";
    public const string formatError = "服务器DATA数据格式错误！";
    public const string configError = "配置表转换错误！";
    public const string tokenError = "token错误！";
}
