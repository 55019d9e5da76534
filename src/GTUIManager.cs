/*
 * Opens UI windows by loading a prefab from a resource path, instantiating it under a shared
 * tooltip transform and attaching the given GTWindow subclass as a component, then recording each
 * window under an increasing id. A window reports readiness through LoadComplete, which fires the
 * callback given to OpenWindow and any open listeners registered for its type. Close destroys the
 * object, drops its records and fires close listeners keyed by the class name. Dialogs are
 * ordinary windows opened with GTDialog and one of three prefabs. Everything is reached through a
 * lazily created singleton.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Gt;

public class GTUIManager
{
    //==================================================================
    private static Dictionary<string, GameObject> pathPrefabDic;
    /// <summary>
    /// Next window id, post-incremented in OpenWindow, so ids start at 0 and do not repeat for this
    /// manager.
    /// </summary>
    private int tempId;
    private static GTUIManager instance;
    /// <summary>
    /// Parent of every window, looked up lazily: OpenWindow takes it from UItoolTip, OpenMask finds
    /// the object named "tooltip".
    /// </summary>
    private Transform toolTip;

    //由于有些窗口之前打开了，还没加载完成就被关闭了，这个时候回调应该不触发,
    //所以用这个字典，key是窗口ID,value里面是路径和回调
    private Dictionary<int, WindowInfo> windowInfosDic;

    /// <summary>
    /// Also replaces the static pathPrefabDic; Instance creates the manager only once, on first
    /// access.
    /// </summary>
    public GTUIManager()
    {
        tempId = 0;
        windowInfosDic = new Dictionary<int, WindowInfo>();
        pathPrefabDic = new Dictionary<string, GameObject>();
    }

    //窗口类型打开回调
    private Dictionary<Type, List<OpenWinCallBack>> windowOpenEvent = new Dictionary<Type, List<OpenWinCallBack>>();

    //窗口类型关闭回调
    private Dictionary<string, CloseWinCallBack> windowCloseEvent = new Dictionary<string, CloseWinCallBack>();

    public static GTUIManager Instance
    {
        get
        {
            // Created on first read, without locking.
            if (instance == null)
                instance = new GTUIManager();
            return instance;
        }
    }

    public void Init()
    {
    }

    //打开窗口
    public void OpenWindow(Type type, string path, bool hasScaleEffects = false, OpenWinCallBack callBack = null,
        object param = null)
    {
        // Loading and instantiation are synchronous; the open callback does not run here but
        // later, when the window script calls LoadCompelet.
        var targetPrefab = ResourceManager.Instance.ResourceLoad<GameObject>(path);
        var targetObj = UnityEngine.Object.Instantiate(targetPrefab);

        if (toolTip == null)
            toolTip = UItoolTip.Instance.toolTip;

        // As last sibling the tooltip, and so every window under it, draws above its sibling UI.
        toolTip.SetAsLastSibling();
        // Assigning parent keeps the world transform, which is why local position and scale are
        // reset right after.
        targetObj.transform.parent = toolTip;

        targetObj.transform.localPosition = Vector3.zero;
        // With scale effects the window starts at zero scale and the tween below grows it.
        targetObj.transform.localScale = hasScaleEffects ? Vector3.zero : Vector3.one;
        // A child named "bg" with a RectTransform is sized to UItoolTip's current screen width and
        // height.
        if (targetObj.transform.Find("bg") != null &&
            targetObj.transform.Find("bg").GetComponent<RectTransform>() != null)
        {
            //这一行计算只是为了让遮罩铺满全屏，才不得不这么弄，但是遮罩的mask图片的适配调整要注意，会自动适配屏幕，长宽比有限制
            targetObj.transform.Find("bg").GetComponent<RectTransform>().sizeDelta =
                new Vector2(UItoolTip.Instance.curSceenWidth, UItoolTip.Instance.curScreenHeight);
        }

        // The newest window becomes the last child of the tooltip, so it draws above earlier
        // windows.
        targetObj.transform.SetAsLastSibling();
        WindowInfo window = new WindowInfo {type = type, param = param, path = path, callBack = callBack, winId = tempId++};
        if (hasScaleEffects)
        {
            // Pops to 1.1 over 0.1 s, then settles to 1.0 over 0.05 s; the tween runs on while
            // this method continues, so OnInit sees a window still at scale zero.
            targetObj.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.1f)
                .OnComplete(() => { targetObj.transform.DOScale(Vector3.one, 0.05f); });
        }

        //每个窗口都有各自的脚本，所以每次打开不可能是现成脚本，所以必须通过Type获得脚本继承GTWindow,是脚本都行，所以类比如是GTWindow子类
        var winScript = targetObj.AddComponent(type) as GTWindow;
        // type must derive from GTWindow; otherwise the as-cast gives null and these assignments
        // throw.
        winScript.winId = window.winId;
        winScript.path = window.path;
        window.win = winScript;
        // AddComponent has already run the component's Awake, but Start comes later, so subclasses
        // can keep param here for use in Start.
        winScript.OnInit(param);
        // Recorded after OnInit; LoadComplete and Close find the window here by winId.
        windowInfosDic[window.winId] = window;
        pathPrefabDic[path] = targetObj;
    }

    /// <summary> 检查当前是否存在弹出窗口 </summary>
    public bool CheckHasWinOpened()
    {
        // Counts every recorded window, dialogs included.
        return windowInfosDic != null && windowInfosDic.Count > 0;
    }

    /// <summary> 判断是否存在除大厅外其它的窗口界面 </summary>
    public bool CheckHasOtherWinOpened()
    {
        // True only when at least two windows are recorded.
        return windowInfosDic != null && windowInfosDic.Count > 1;
    }

    /// <summary>
    /// Set whenever a dialog opens; nothing in this class clears it.
    /// </summary>
    public bool dialogHasOpened;

    //打开dialog窗口
    public void OpenDialog(DialogType type, string text, Action<DialogButton> clickBack = null)
    {
        var dialogInfo = new DialogInfo {type = type, text = text, btnOnclickEvent = clickBack};
        dialogHasOpened = true;
        // The DialogInfo reaches GTDialog as OnInit's param; a type value outside the three cases
        // opens nothing, though the flag is already set.
        switch (type)
        {
            case DialogType.OK:
                OpenWindow(typeof(GTDialog), "Prefabs/DialogOK", false, null, dialogInfo);
                break;
            case DialogType.OKCancel:
                OpenWindow(typeof(GTDialog), "Prefabs/DialogOKCancel", false, null, dialogInfo);
                break;
            case DialogType.AutoClose:
                OpenWindow(typeof(GTDialog), "Prefabs/DialogAutoClose", false, null, dialogInfo);
                break;
        }
    }


    //关闭窗口，目前只有自己调用
    public void Close(GTWindow win, bool hasScaleEffects = false)
    {
        GameObject obj = win.path != null ? win.gameObject : null; // its own object: windows of one path share pathPrefabDic's entry
        // Windows opened through OpenWindow always get a path, so this only rejects windows that
        // were not.
        if (obj == null)
        {
            Debug.LogError("关闭的窗口没有缓存起来为NULL");
            return;
        }
        if (hasScaleEffects)
        {
            // The object shrinks to zero over 0.1 s and is destroyed and unrecorded only when the
            // tween ends, so until then GetWindow can still return it.
            obj.transform.DOScale(Vector3.zero, 0.1f).OnComplete(() =>
            {
                // Detaching first takes it out of the tooltip hierarchy at once, since Destroy
                // takes effect at the end of the frame.
                obj.transform.parent = null;
                obj.SetActive(false);
                UnityEngine.Object.Destroy(obj);
                if (windowInfosDic.ContainsKey(win.winId))
                {
                    windowInfosDic.Remove(win.winId);
                }
                if (pathPrefabDic.ContainsKey(win.path))
                {
                    pathPrefabDic.Remove(win.path);
                }
            });
        }
        else
        {
            obj.transform.parent = null;
            obj.SetActive(false);
            UnityEngine.Object.Destroy(obj);
            if (windowInfosDic.ContainsKey(win.winId))
            {
                windowInfosDic.Remove(win.winId);
            }
            // This removes the path entry even when it now points at a later window of the same
            // path.
            if (pathPrefabDic.ContainsKey(win.path))
            {
                pathPrefabDic.Remove(win.path);
            }
        }

        // Close listeners fire at once, before a scaled close has finished, and are looked up by
        // the class name without namespace.
        Type type = win.GetType();
        bool hasType = windowCloseEvent.ContainsKey(type.Name);
        if (hasType)
            windowCloseEvent[type.Name](win);
    }

    public T GetWindow<T>() where T : GTWindow
    {
        // Returns the first recorded window whose type equals T exactly; subclasses of T do not
        // match, and with several of one type the choice follows dictionary enumeration order.
        var enumerator = windowInfosDic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            WindowInfo info = enumerator.Current.Value;
            if (info.type == typeof(T))
                return (T) info.win;
        }
        return null;
    }


    public void LoadComplete(GTWindow win)
    {
        // The per-open callback runs only while the window is still recorded, so a window closed
        // before reporting ready gets none.
        if (windowInfosDic.ContainsKey(win.winId) && windowInfosDic[win.winId].callBack != null)
            windowInfosDic[win.winId].callBack(win);

        List<OpenWinCallBack> list = null;
        bool hasKey = windowOpenEvent.TryGetValue(win.GetType(), out list);
        if (hasKey && list.Count > 0)
        {
            // Iterating a copy lets a listener register or unregister for this type during the
            // call without disturbing the loop.
            List<OpenWinCallBack> newList = new List<OpenWinCallBack>(list);
            for (int i = 0; i < newList.Count; i++)
                newList[i](win);
        }
    }

    public void RegisterWindowOpenListener<T>(OpenWinCallBack callBack) where T : GTWindow
    {
        Type type = typeof(T);
        List<OpenWinCallBack> list = null;
        bool hasKey = windowOpenEvent.TryGetValue(type, out list);
        if (hasKey)
        {
            // The same callback is added only once per window type.
            if (!list.Contains(callBack))
                list.Add(callBack);
        }
        else
        {
            list = new List<OpenWinCallBack>();
            list.Add(callBack);
            windowOpenEvent.Add(type, list);
        }
    }

    public void UnRegisterWindowOpenListener<T>(OpenWinCallBack callBack) where T : GTWindow
    {
        Type type = typeof(T);
        List<OpenWinCallBack> list = null;
        bool hasKey = windowOpenEvent.TryGetValue(type, out list);
        if (hasKey && list.Contains(callBack))
        {
            list.Remove(callBack);
            // Removing the last callback drops the type key, so LoadComplete only finds non-empty
            // lists.
            if (list.Count == 0)
                windowOpenEvent.Remove(type);
        }
    }

    public void RegisterWindowCloseListener(string winName, CloseWinCallBack callBack)
    {
        // Close listeners are combined delegates keyed by name string; unlike open listeners,
        // registering one callback twice makes it run twice.
        if (!windowCloseEvent.ContainsKey(winName))
            windowCloseEvent[winName] = callBack;
        else
            windowCloseEvent[winName] += callBack;
    }

    public void UnRegisterWindowCloseListener(string winName, CloseWinCallBack callBack)
    {
        if (windowCloseEvent.ContainsKey(winName))
        {
            windowCloseEvent[winName] -= callBack;
            // Removing the last delegate leaves null, and the key is then removed.
            if (windowCloseEvent[winName] == null)
                windowCloseEvent.Remove(winName);
        }
    }

    public void OpenMask()
    {
        if (toolTip == null)
            toolTip = GameObject.Find("tooltip").transform;
        // Only brings the tooltip layer to the front; no window is opened.
        toolTip.SetAsLastSibling();
    }

    public delegate void OpenWinCallBack(GTWindow win);

    public delegate void CloseWinCallBack(GTWindow win);

    //窗口信息
    private class WindowInfo
    {
        public int winId;
        public Type type;
        public OpenWinCallBack callBack;
        public object param;
        public string path;
        public GTWindow win;
    }

    public class DialogInfo
    {
        public DialogType type;
        public string text;
        /// <summary>
        /// Handed to GTDialog together with the dialog's type and text.
        /// </summary>
        public Action<DialogButton> btnOnclickEvent;
    }


    public enum DialogType
    {
        OK,
        OKCancel,
        AutoClose
    }

    public enum DialogButton
    {
        OK,
        Cancel,
        Close
    }
}
