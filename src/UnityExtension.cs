/*
 * Adds an extension that returns a GameObject's component of type T and adds one only when none
 * exists, so repeated calls never stack duplicates.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// unity扩展类
/// </summary>
public static class UnityExtension
{
    /// <summary>
    /// 获取或添加组件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static T GetOrAddComponent<T>(this GameObject obj) where T : Component
    {
        T comp = obj.GetComponent<T>();

        if (comp == null)
        {
            comp = obj.AddComponent<T>();
        }

        return comp;
    }
}
