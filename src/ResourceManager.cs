/*
 * Loads assets from Resources through one lazily created shared instance and keeps two caches. One
 * holds sprite sheets split into named sprites, which expire; the other holds SpriteAtlas assets,
 * which stay cached for the life of the instance. InitManifest creates the sheet cache and
 * registers a TimeManager callback that evicts sheets, then runs a GC and
 * Resources.UnloadUnusedAssets. Before InitManifest, ResourceLoadSprite still returns sprites but
 * reloads the whole sheet on every call, because nothing can be cached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

/// <summary>
/// 资源管理器
/// </summary>
public class ResourceManager
{
    #region 成员变量与属性

    // 资源管理器
    private static ResourceManager _Instance = null;
    #region 成员变与属性
    // 资源回收间隔
    private const int checkResTime = 5;
    // 图集最大缓存数
    private const int atlasMaxCount = 10;
    // 图集字典
    private Dictionary<string, SpriteAtlasData> m_AtlasDic = null;
    /// <summary>
    /// 资源包根目录
    /// </summary>
    private static string bundleResPath = "Assets/BundleRes";
    /// <summary>
    /// 编辑器资源时，有用到的后缀
    /// </summary>
    private static string[] editorResEx = { "prefab", "png", "jpg", "txt", "mat", "mp3", "wav", "asset", "controller", "exr" };

    /// <summary>
    /// 资源管理器实例
    /// </summary>
    public static ResourceManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new ResourceManager();
            }
            return _Instance;
        }
    }

    /// <summary>
    /// Id of the registered clock callback, or -1 while none is registered; AddTimeListener drops
    /// the earlier registration, and the callback compares against this id.
    /// </summary>
    private int timeId = -1;
    #endregion

    #endregion

    #region 路径获取

    

    /// <summary>
    /// 获取图集数据
    /// </summary>
    /// <param name="atlasPath">图集路径</param>
    /// <returns></returns>
    private SpriteAtlasData GetAtlasData(string atlasPath)
    {
        // Null covers three cases: not initialised, an empty path, and a sheet that is not cached;
        // callers treat null as a signal to load the sheet.
        if (!string.IsNullOrEmpty(atlasPath) &&
            m_AtlasDic != null &&
            m_AtlasDic.ContainsKey(atlasPath))
        {
            return m_AtlasDic[atlasPath];
        }
        return null;
    }
    /// <summary>
    /// 添加图集数据
    /// </summary>
    /// <param name="atlasPath"></param>
    /// <param name="atlasData"></param>
    private void AddAtlasData(string atlasPath, SpriteAtlasData atlasData)
    {
        if (!string.IsNullOrEmpty(atlasPath) &&
            atlasData != null &&
            m_AtlasDic != null)
        {
            // Indexer assignment replaces an existing entry for the same path instead of throwing.
            m_AtlasDic[atlasPath] = atlasData;
        }
    }
    /// <summary>
    /// 移除图集数据
    /// </summary>
    /// <param name="atlasPath"></param>
    private void RemoveAtlasData(string atlasPath)
    {
        if (!string.IsNullOrEmpty(atlasPath) &&
            m_AtlasDic != null &&
            m_AtlasDic.ContainsKey(atlasPath))
        {
            m_AtlasDic.Remove(atlasPath);
        }
    }


    #endregion

    #region 资源加载

    #region 1、加载Resource下面的资源
    /// <summary>
    /// 初始化
    /// </summary>
    public void InitManifest()
    {
        // A second call replaces the dictionary and drops every cached sheet, and AddTimeListener
        // removes the previous callback, so only one stays registered.
        m_AtlasDic = new Dictionary<string, SpriteAtlasData>();

        // 增加定时回调检查长时间不使用的图集资源
        AddTimeListener();
    }

    /// <summary>
    /// 加载Resource下的素材资源
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path"></param>
    /// <returns></returns>
    public T ResourceLoad<T>(string path) where T : UnityEngine.Object
    {
        if (!string.IsNullOrEmpty(path))
        {
            return Resources.Load<T>(path);
        }
        return null;
    }


    /// <summary>
    /// 获取图集 UI/Artwork/UIElementAtlas
    /// </summary>
    /// <param name="AtlasName"></param>
    /// <returns></returns>
    public SpriteAtlas LoadSpriteAtlas(string AtlasName)
    {
        SpriteAtlas sa;
        // A null load result is cached too, so a missing atlas name keeps returning null without
        // calling Resources.Load again; the name must not be null, because Dictionary lookups
        // throw on a null key.
        if (!dicSpriteAtlas.TryGetValue(AtlasName, out sa))
        {
            sa = ResourceLoad<SpriteAtlas>("UI/Atlas/" + AtlasName);
            dicSpriteAtlas.Add(AtlasName, sa);
        }
        return sa;
    }
    //管理图集
    private Dictionary<string, SpriteAtlas> dicSpriteAtlas = new Dictionary<string, SpriteAtlas>();
    /// <summary>
    /// 加载Resource下的素材文件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path"></param>
    /// <returns></returns>
    public T[] ResourceLoadAll<T>(string path) where T : UnityEngine.Object
    {
        if (!string.IsNullOrEmpty(path))
        {
            return Resources.LoadAll<T>(path);
        }
        return null;
    }

    /// <summary>
    /// 加载一个图片资源
    /// </summary>
    /// <param name="resPath"></param>
    /// <param name="spriteName"></param>
    /// <returns></returns>
    public Sprite ResourceLoadSprite(string resPath, string spriteName)
    {
        Sprite res = null;
        if (!string.IsNullOrEmpty(resPath))
        {
            // With a sprite name, the path is treated as a sheet: every Sprite under it is loaded
            // once, indexed by name and cached. Without a name, the path is loaded as one Sprite
            // and nothing is cached.
            if (!string.IsNullOrEmpty(spriteName))
            {
                SpriteAtlasData atlasData = GetAtlasData(resPath);
                if (atlasData == null)
                {
                    Sprite[] sprites = ResourceLoadAll<Sprite>(resPath);
                    // An empty or missing sheet is not cached, so the next call tries to load it
                    // again.
                    if (sprites != null && sprites.Length > 0)
                    {
                        atlasData = new SpriteAtlasData(resPath, sprites);
                        AddAtlasData(resPath, atlasData);
                    }
                }
                if (atlasData != null)
                {
                    // GetOneSprite also refreshes the sheet's last-use time, and that time decides
                    // whether UnloadSpriteAtlas evicts the sheet.
                    res = atlasData.GetOneSprite(spriteName);
                }
            }
            else
            {
                res = ResourceLoad<Sprite>(resPath);
            }
        }
        return res;
    }
    #endregion

    #region 2、加载AssetBundle资源

    /// <summary>
    /// 【AB模式】加载数据路径资源
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="abName"></param>
    /// <returns></returns>
    [Obsolete("AB Model oading method，try not to call this method", false)]
    public T LoadAssetDataPath<T>(string abName) where T : UnityEngine.Object
    {
        T res = null;
        // Delegates straight to ResourceLoad, so the result is identical to loading from
        // Resources.
        res = ResourceLoad<T>(abName);
        if (res == null)
        {
        }
        return res;
    }
    #endregion

    #endregion

    #region 资源卸载
    /// <summary>
    /// 添加回收Time监听
    /// </summary>
    private void AddTimeListener()
    {
        if (timeId >= 0)
        {
            TimeManager.RemoveTime(timeId);
        }
        timeId = TimeManager.SetEveryMinute((id, time) =>
        {
            // A callback whose id is not the current registration returns at once, so a callback
            // left from an earlier registration does no work.
            if(timeId < 0)
            {
                return;
            }
            if (timeId != id)
            {
                return;
            }
            // Sheets leave the cache before the GC and UnloadUnusedAssets run, so the cache no
            // longer holds their sprites during that pass.
            UnloadSpriteAtlas();

            // 主动进行gc
            GC.Collect();
            Resources.UnloadUnusedAssets();
        }, checkResTime);
    }
    /// <summary>
    /// 释放图集资源
    /// </summary>
    private void UnloadSpriteAtlas()
    {
        // Two policies apply. Above atlasMaxCount (10) sheets, the least recently used surplus is
        // evicted whatever its age. At or below that count, only sheets unused for more than 300
        // seconds of real time are evicted.
        if (m_AtlasDic != null && m_AtlasDic.Count > 0)
        {
            int count = m_AtlasDic.Count;
            if (count > atlasMaxCount)
            {
                List<SpriteAtlasData> alist = new List<SpriteAtlasData>(m_AtlasDic.Values);
                // Sorts ascending by LastTime, so the oldest sheets come first and are the ones
                // removed.
                alist.Sort((a, b) => { return a.LastTime > b.LastTime ? 1 : -1; });
                // Example: with 13 cached sheets, the loop runs for i = 0..2 and evicts the three
                // oldest, leaving 10; the list is a copy, so removing entries from the dictionary
                // does not shift it.
                for (int i = 0; i < alist.Count - atlasMaxCount; i++)
                {
                    SpriteAtlasData ali = alist[i];
                    // Removal goes by the path stored in the sheet, which is the key AddAtlasData
                    // used.
                    string alp = ali.AtlasPath;
                    ali.Dispose();
                    RemoveAtlasData(alp);
                }
            }
            else
            {
                // Keys are copied first because entries are removed inside the loop, and removing
                // from a Dictionary while enumerating it throws.
                List<string> keyList = new List<string>(m_AtlasDic.Keys);
                string akey = string.Empty;
                SpriteAtlasData atlasData = null;
                for (int i = 0; i < keyList.Count; ++i)
                {
                    akey = keyList[i];
                    atlasData = GetAtlasData(akey);
                    // 图片5分钟之内没有用到的话，则释放掉该图片资源
                    if (atlasData != null && 
                        (Time.realtimeSinceStartup - atlasData.LastTime) > 300.0f)
                    {
                        atlasData.Dispose();
                        RemoveAtlasData(akey);
                    }
                }
            }
        }
    }
    #endregion
}
