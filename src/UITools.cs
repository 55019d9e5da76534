/*
 * Static helpers that attach click or drag listener components to objects, format a number of
 * seconds as text, and put an icon sprite on an Image. The add helpers reuse a listener that is
 * already on the object or add a new one, then assign its callbacks, so a second call replaces the
 * earlier handlers instead of stacking them. RemoveButtonClickEvent destroys that listener
 * immediately.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class UITools
{

    public static void AddButtonClickEvent(GameObject go, Action clickCall)
    {
        if (go == null || clickCall == null)
        {
            // A null object or callback is ignored silently, and any existing listener is left
            // untouched.
            return;
        }
        UGUIClickEventListener _listener = go.GetComponent<UGUIClickEventListener>();
        if (_listener == null)
        {
            _listener = go.AddComponent<UGUIClickEventListener>();
        }
        _listener.onClick = clickCall.Invoke;
    }

    /// <summary>
    /// 移除按钮监听事件.</summary>
    public static void RemoveButtonClickEvent(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        UGUIClickEventListener _listener = go.GetComponent<UGUIClickEventListener>();
        if (_listener == null)
        {
            return;
        }
        // DestroyImmediate removes the component this frame, so a later AddButtonClickEvent in the
        // same frame adds a fresh listener.
        UnityEngine.Object.DestroyImmediate(_listener);
    }

    /// <summary>
    /// 将一秒转换为 Timer显示时间.</summary>

    public static string ConversionDisplayTime(int seconds)
    {
        // Integer division splits the value into parts; for example, 3725 gives 1 hour, 2 minutes
        // and 5 seconds.
        int _hour = seconds / 3600;
        int _minute = (seconds - _hour * 3600) / 60;
        int _second = seconds - _hour * 3600 - _minute * 60;

        string _reHourStr = _hour.ToString();
        // Minutes and seconds are zero-padded to two digits, while hours are not padded.
        string _reMinuteStr = _minute >= 10 ? _minute.ToString() : "0" + _minute;
        string _reSecondStr = _second >= 10 ? _second.ToString() : "0" + _second;

        // Zero hours and zero minutes are dropped, so 3725 becomes 1小时02分钟05 秒 and 45 becomes 45
        // 秒. Seconds are always shown.
        _reHourStr = _reHourStr == "0" ? string.Empty : _reHourStr + "小时";
        _reMinuteStr = _reMinuteStr == "00" ? string.Empty : _reMinuteStr + "分钟";
        _reSecondStr = _reSecondStr + " 秒";
        return _reHourStr + _reMinuteStr + _reSecondStr;
    }
    /// <summary>
    /// 给组件添加事件
    /// </summary>
    /// <param name="go"></param>
    /// <param name="onBeginDrag"></param>
    /// <param name="onDrag"></param>
    /// <param name="onEndDrag"></param>
    public static void AddDragEvent(GameObject go, Action<PointerEventData> onBeginDrag, Action<PointerEventData> onDrag, Action<PointerEventData> onEndDrag)
    {
        // All three callbacks are required; if any of them is null, nothing is attached.
        if (go == null || onBeginDrag == null || onDrag == null || onEndDrag == null)
        {
            return;
        }
        UGUIDragEventListener _listener = go.GetComponent<UGUIDragEventListener>();
        if (_listener == null)
        {
            _listener = go.AddComponent<UGUIDragEventListener>();
        }
        _listener.onDrag = onDrag.Invoke;
        _listener.onBeginDrag = onBeginDrag.Invoke;
        _listener.onEndDrag = onEndDrag.Invoke;
    }

    public static void ResourceLoadIconByName(string name, Transform tra)
    {
        // The icon is loaded from the Icon resource folder. A missing sprite or a missing Image
        // logs an error and leaves the image unchanged.
        string path = "Icon/" + name;
        Sprite sprite = ResourceManager.Instance.ResourceLoad<Sprite>(path);
        if (sprite == null)
        {
            Debug.LogError("Icon 文件夹找不到" + name);
            return;
        }

        if (tra.GetComponent<Image>() == null)
        {
            Debug.LogError("对象无Image组件");
            return;
        }

        tra.GetComponent<Image>().sprite = sprite;
    }
}
