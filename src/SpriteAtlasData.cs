/*
 * Holds the sprites of one sheet, indexed by sprite name, together with the real time the sheet
 * was last used. ResourceManager reads that time to choose which sheets to evict. The time is set
 * on construction and refreshed on every lookup.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 图集数据
/// </summary>
public class SpriteAtlasData
{

    #region 成员变量及属性

    // 最后使用时间
    private float m_LastTime = 0;
    // 图集路径
    private string m_AtlasPath = string.Empty;
    // 精灵数据
    private Dictionary<string, Sprite> m_SpriteDic =
        new Dictionary<string, Sprite>();

    /// <summary>
    /// 获取时间戳
    /// </summary>
    public float LastTime
    {
        get
        {
            return m_LastTime;
        }
    }
    /// <summary>
    /// 图集路径
    /// </summary>
    public string AtlasPath
    {
        get
        {
            return m_AtlasPath;
        }
    }

    #endregion

    #region 接口
    /// <summary>
    /// 设置图集数据
    /// </summary>
    /// <param name="atlasPath"></param>
    /// <param name="sprites"></param>
    public SpriteAtlasData(string atlasPath, Sprite[] sprites)
    {
        // Set even for an empty or null array; in that case the path stays empty and the
        // dictionary holds nothing.
        m_LastTime = Time.realtimeSinceStartup;
        // 设置数据
        if (sprites != null &&
            sprites.Length > 0)
        {
            m_AtlasPath = atlasPath;
            // - 精灵数据
            Sprite cursp = null;
            string spName = string.Empty;
            m_SpriteDic.Clear();
            for (int i = 0; i < sprites.Length; ++i)
            {
                cursp = sprites[i];
                spName = cursp.name;
                // Indexer assignment means a later sprite with a duplicate name replaces the
                // earlier one instead of throwing.
                m_SpriteDic[spName] = cursp;
            }
        }
    }
    /// <summary>
    /// 获取一个精灵
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public Sprite GetOneSprite(string key)
    {
        // Refreshed before the lookup, so a miss also counts as use and delays eviction.
        m_LastTime = Time.realtimeSinceStartup;
        Sprite resSp = null;
        if (!string.IsNullOrEmpty(key) &&
            m_SpriteDic != null &&
            m_SpriteDic.ContainsKey(key))
        {
            resSp = m_SpriteDic[key];
        }
        return resSp;
    }
    /// <summary>
    /// 释放
    /// </summary>
    public void Dispose()
    {
        // 清空精灵字典
        m_SpriteDic.Clear();
    }
    #endregion
}
