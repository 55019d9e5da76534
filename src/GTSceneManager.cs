/*
 * Loads scenes with SceneManager.LoadSceneAsync and reports on them through three events:
 * sceneLoadStart when a queued load begins, sceneProgress on every frame while it runs, and
 * loadSceneComlete once when it has finished. Update takes one SceneInfo from loadQueue only when
 * curAsync is null, so queued loads run one at a time. EnterScene starts a load directly, and
 * curAsync tracks it too.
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
    private bool loadFinished; // a tracked load has finished and loadSceneComlete has not yet been raised for it
    public static GTSceneManager Instance
    {
        get
        {
            // Returns the instance that Start stored; if it is asked for before any Start has run,
            // it makes one on a new object and logs a message.
            if (_instance == null)
            {
                _instance = new GameObject("GTSceneManager").AddComponent<GTSceneManager>();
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
        curAsync = SceneManager.LoadSceneAsync(info.sceneName);
    }

    void Start()
    {
        // The scene that holds this object may be loaded again: the kept instance stays.
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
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
                _currentScene = info.sceneName;
                if (null != _sceneLoadStart)
                {
                    _sceneLoadStart(info.sceneName);
                }
            }
        }
        else
        {
            // Raised once, on the first frame in which the queue is empty and no load is tracked
            // after a load has finished, with the loaded scene's name.
            if (curAsync == null && loadFinished && null != _loadSceneComlete)
            {
                loadFinished = false;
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
                loadFinished = true;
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
