/*
 * Keeps one tooltip root alive across scene loads and exposes it through the static Instance,
 * along with its "tooltip" child and the AudioSource on its "camera" child; on Start it records
 * the screen size in the root RectTransform's units.
 */
using UnityEngine;

public class UItoolTip : MonoBehaviour
{
    public static UItoolTip Instance;

    [HideInInspector]
    public Transform toolTip;

    [HideInInspector]
    public int curSceenWidth;
    [HideInInspector]
    public int curScreenHeight;

    [HideInInspector]
    public AudioSource audioSource;

    void Awake()
    {
        // The scene that holds this root may be loaded again: the kept root stays, the new one goes.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        toolTip = transform.Find("tooltip");

        audioSource = transform.Find("camera").GetComponent<AudioSource>();
        curSceenWidth = getScreenWidth();
        curScreenHeight = getScreenHeight();
        Debug.Log("screen:" + this.curSceenWidth + ",unity:" + Screen.width);
    }

    //获取screen宽
    public int getScreenWidth()
    {
        int nWidth = 0;

        // Scales by rect height over screen height: a 1920-high rect on a 1080x2400 screen gives
        // ratio 0.8 and width ceil(864) = 864, while the height method returns about the rect's
        // own height.
        RectTransform rect = this.transform.GetComponent<RectTransform>();
        float ratio = rect.sizeDelta.y / Screen.height;
        nWidth = Mathf.CeilToInt(Screen.width * ratio);
        return nWidth;
    }
    //获取screen高
    public int getScreenHeight()
    {
        int nHeight = 0;

        RectTransform rect = this.transform.GetComponent<RectTransform>();
        float ratio = rect.sizeDelta.y / Screen.height;
        nHeight = Mathf.CeilToInt(Screen.height * ratio);

        return nHeight;
    }
}
