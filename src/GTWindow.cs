/*
 * Base component for every window GTUIManager opens: the manager sets winId and path after adding
 * it and calls OnInit, while Close, CloseScale and LoadCompelet hand the window back to the
 * manager.
 */
using UnityEngine;

public class GTWindow : MonoBehaviour
{
    public int winId;
    public string path;
    private Transform _cachedTransform;

    private Transform cachedTransform
    {
        get { return _cachedTransform; }
    }

    public virtual void OnInit(object param)
    {
    }

    void Awake()
    {
        _cachedTransform = transform;
    }

    void Start()
    {
    }

    public virtual void Close()
    {
        GTUIManager.Instance.Close(this);
    }

    public virtual void CloseScale()
    {
        GTUIManager.Instance.Close(this, true);
    }

    public virtual void LoadCompelet()
    {
        GTUIManager.Instance.LoadComplete(this);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
