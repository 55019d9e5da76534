/*
 * Loads scenes with SceneManager.LoadSceneAsync and reports on them through three events:
 * sceneLoadStart when a queued load begins, sceneProgress on every frame while it runs, and
 * loadSceneComlete while nothing is loading. Update takes one SceneInfo from loadQueue only when
 * curAsync is null, so queued loads run one at a time. EnterScene starts a load directly, and
 * curAsync does not track it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GTSceneManager : MonoBehaviour
{
    private static GTSceneManager _instance;
    Queue<SceneInfo> loadQueue = new Queue<SceneInfo>();
    private string _currentScene;
    private string _nextGoScene;
    private AsyncOperation curAsync;
    public static GTSceneManager Instance
    {
        get
        {
            // Returns the instance that Start stored; if it is asked for before any Start has run,
            // it builds one with new and logs a message.
            if (_instance == null)
            {
                _instance = new GTSceneManager();
                Debug.Log("this in start is not give");
            }
            return _instance;
        }
    }

    public string currentScene
    {
        get
        {
            return _currentScene;
        }
        set
        {
            _currentScene = value;
        }
    }

    public string nextGoScene
    {
        get
        {
            return _nextGoScene;
        }
        set
        {
            _nextGoScene = value;
        }
    }

    private System.Action<string> _loadSceneComlete;
    public event System.Action<string> loadSceneComlete
    {
        add
        {
            _loadSceneComlete += value;
        }
        remove
        {
            _loadSceneComlete -= value;
        }
    }

    private System.Action<string> _sceneLoadStart;
    public event System.Action<string> sceneLoadStart
    {
        add
        {
            _sceneLoadStart += value;
        }
        remove
        {
            _sceneLoadStart -= value;
        }
    }

    private System.Action<string, float> _sceneProgress;
    public event System.Action<string, float> sceneProgress
    {
        add
        {
            _sceneProgress += value;
        }
        remove
        {
            _sceneProgress -= value;
        }
    }

    public void EnterScene(string name)
    {
        SceneInfo info = new SceneInfo(name);
        _currentScene = name;
        SceneManager.LoadSceneAsync(info.sceneName);
    }

    void Start()
    {
        _instance = this;
        _currentScene = SceneManager.GetActiveScene().name;
        DontDestroyOnLoad(this);
    }

    void Update()
    {
        if (loadQueue.Count > 0)
        {
            if (null == curAsync)
            {
                SceneInfo info = loadQueue.Dequeue();
                curAsync = SceneManager.LoadSceneAsync(info.sceneName);
                // _currentScene is updated only when a start listener exists; otherwise it keeps
                // its previous value, which is null after a tracked load finishes.
                if (null != _sceneLoadStart)
                {
                    _sceneLoadStart(info.sceneName);
                    _currentScene = info.sceneName;
                }
            }
        }
        else
        {
            // Raised on every frame in which the queue is empty and no load is tracked, not only
            // once after a load, and it passes _currentScene, which is null after a tracked load
            // finishes.
            if (curAsync == null && null != _loadSceneComlete)
            {
                _loadSceneComlete(_currentScene);
            }
        }

        if (curAsync != null)
        {
            // A load counts as finished only when activation is allowed and isDone is true; until
            // then its progress is reported on every frame.
            if (curAsync.allowSceneActivation == true && curAsync.isDone)
            {
                curAsync = null;
                _currentScene = null;
            }
            else
            {
                float progress = curAsync.progress;
                if (null != _sceneProgress)
                {
                    _sceneProgress(_currentScene, progress);
                }
            }
        }
    }
}

public class SceneInfo
{
    private string _sceneName;

    public SceneInfo(string name)
    {
        _sceneName = name;
    }

    public string sceneName
    {
        get
        {
            return _sceneName;
        }
        set
        {
            _sceneName = value;
        }
    }
}
