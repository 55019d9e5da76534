/*
 * Lists the player's friends in two tabs, direct and diffuse, read from GameManager, and loads
 * each friend's avatar from its URL. Start selects the direct tab, which builds one row per
 * friend. Switching tabs restyles both tab labels, destroys every row and rebuilds from the other
 * list. Downloaded avatars are kept per tab in two dictionaries keyed by row index, so returning
 * to a tab reuses them instead of downloading again. Closing plays a click, reopens the banner and
 * closes the window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DigClubFriendsWin : GTWindow
{
    private Button closeBtn;
    private Button directBtn;
    private Button diffBtn;
    private Button curSelect;

    private Transform content;

    /// <summary>
    /// The key is the row's position in the friend list, not a friend id, so a cached sprite stays
    /// tied to that index whenever the rows are rebuilt.
    /// </summary>
    private Dictionary<int, Sprite> curDirectImages = new Dictionary<int, Sprite>();
    private Dictionary<int, Sprite> curDiffImages = new Dictionary<int, Sprite>();

    public DigClubFriendsWin() { }

    // Use this for initialization
    private void Start()
    {
        closeBtn = transform.Find("bg/tab/close/btn").GetComponent<Button>();
        closeBtn.onClick.AddListener(OnClickWin);

        directBtn = transform.Find("bg/Scroll View/directBtn").GetComponent<Button>();
        directBtn.onClick.AddListener(OnClickDirectBtn);

        diffBtn = transform.Find("bg/Scroll View/diffBtn").GetComponent<Button>();
        diffBtn.onClick.AddListener(OnClickDiffBtn);

        content = transform.Find("bg/Scroll View/Viewport/Content");

        OnClickDirectBtn();

        LoadCompelet();
    }

    private void OnClickWin()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");
        UIbtnManager.instance.OpenBanner();
        Close();
    }

    private void OnClickDirectBtn()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");

        // Clicking the tab that is already selected only plays the sound; the first call from
        // Start finds curSelect null and builds the list.
        if (curSelect == null || curSelect != directBtn)
        {
            curSelect = directBtn;
            curSelect.GetComponent<Text>().fontSize = 40;
            curSelect.GetComponent<Text>().text = "<color=#0E9BECFF>直接矿友</color>";
            curSelect.transform.Find("line").gameObject.SetActive(true);

            diffBtn.GetComponent<Text>().fontSize = 30;
            diffBtn.GetComponent<Text>().text = "<color=#666666>扩散矿友</color>";
            diffBtn.transform.Find("line").gameObject.SetActive(false);
            // DestroyImmediate removes the child at once, so childCount drops on each pass; a
            // deferred destroy would leave the count unchanged and the loop would never end.
            while (content.childCount > 0)
            {
                DestroyImmediate(content.GetChild(0).gameObject);
            }

            content.localPosition = Vector3.zero;
            var friends = GameManager.GetInstance().curDirectFriends;
            for (var i = 0; i < friends.Count; i++)
            {
                var go = Instantiate(ResourceManager.Instance.ResourceLoad<GameObject>("Prefabs/UI/SingleFriend"));
                go.transform.SetParent(content);
                go.transform.name = i.ToString();
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;

                if (curDirectImages.ContainsKey(i)) go.transform.Find("head").GetComponent<Image>().sprite = curDirectImages[i];
                else StartCoroutine(GetImage(go.transform.Find("head").GetComponent<Image>(), friends[i].user_headimgurl, i, 1));

                go.transform.Find("info/name").GetComponent<Text>().text = friends[i].user_nickname;
                // The state marker shows for any friend whose user_verified is not 1.
                go.transform.Find("info/name/state").gameObject.SetActive(friends[i].user_verified != 1);
                go.transform.Find("info/creat").GetComponent<Text>().text = friends[i].created_at;
                go.transform.Find("lv").GetComponent<Text>().text = "LV." + friends[i].level;
                // Only the last row shows its noData element; an empty list builds no rows, so
                // nothing is shown.
                go.transform.Find("noData").gameObject.SetActive(i == friends.Count - 1);
            }
        }
    }

    private void OnClickDiffBtn()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");

        if (curSelect == null || curSelect != diffBtn)
        {
            curSelect = diffBtn;
            curSelect.GetComponent<Text>().fontSize = 40;
            curSelect.GetComponent<Text>().text = "<color=#0E9BECFF>扩散矿友</color>";
            curSelect.transform.Find("line").gameObject.SetActive(true);

            directBtn.GetComponent<Text>().fontSize = 30;
            directBtn.GetComponent<Text>().text = "<color=#666666>直接矿友</color>";
            directBtn.transform.Find("line").gameObject.SetActive(false);
            while (content.childCount > 0)
            {
                DestroyImmediate(content.GetChild(0).gameObject);
            }

            content.localPosition = Vector3.zero;
            // Same steps as the direct tab, using the diffuse list and cache type 2.
            var friends = GameManager.GetInstance().curDiffuseFriends;
            for (var i = 0; i < friends.Count; i++)
            {
                var go = Instantiate(ResourceManager.Instance.ResourceLoad<GameObject>("Prefabs/UI/SingleFriend"));
                go.transform.SetParent(content);
                go.transform.name = i.ToString();
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;

                if (curDiffImages.ContainsKey(i)) go.transform.Find("head").GetComponent<Image>().sprite = curDiffImages[i];
                else StartCoroutine(GetImage(go.transform.Find("head").GetComponent<Image>(), friends[i].user_headimgurl, i, 2));

                go.transform.Find("info/name").GetComponent<Text>().text = friends[i].user_nickname;
                go.transform.Find("info/name/state").gameObject.SetActive(friends[i].user_verified != 1);
                go.transform.Find("info/creat").GetComponent<Text>().text = friends[i].created_at;
                go.transform.Find("lv").GetComponent<Text>().text = "LV." + friends[i].level;
                go.transform.Find("noData").gameObject.SetActive(i == friends.Count - 1);
            }
        }
    }

    /// <summary>
    /// Downloads one avatar and turns it into a sprite with its pivot at the bottom-left corner. An
    /// empty URL or a failed request leaves the row's sprite unchanged and caches nothing, so the
    /// next rebuild of that tab tries again. If a tab switch destroyed the row before the download
    /// finished, Unity's null check skips the assignment, but the sprite is still cached. Type 1
    /// caches for direct, type 2 for diffuse, and any other value caches nothing.
    /// </summary>
    private IEnumerator GetImage(Image head, string url, int id, int type)
    {
        if (string.IsNullOrEmpty(url)) yield break;
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            var tex = www.texture;
            var sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
            if (head != null)
            {
                head.sprite = sprite;
            }

            if (type == 1) curDirectImages[id] = sprite;
            if (type == 2) curDiffImages[id] = sprite;
        }
        // The request is released whether it succeeded or not.
        www.Dispose();
    }

    /// <summary>
    /// Downloads the avatar of each direct friend with a non-empty URL, waiting for each request
    /// before starting the next. It then sets each row's head sprite from curDirectImages, finding
    /// the rows by their names 0 up to the cache count.
    /// </summary>
    private IEnumerator GetDirectFriendsImages()
    {
        var data = GameManager.GetInstance().curDirectFriends;
        if (data.Count <= 0) yield break;
        for (var i = 0; i < data.Count; i++)
        {
            if (!string.IsNullOrEmpty(data[i].user_headimgurl))
            {
                WWW www = new WWW(data[i].user_headimgurl);
                yield return www;

                if (string.IsNullOrEmpty(www.error))
                {
                    var tex = www.texture;
                    var sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
                }
                www.Dispose();
            }
        }

        // Indexing by i requires the cache to hold every key from 0 to Count-1; a gap throws
        // KeyNotFoundException.
        for (var i = 0; i < curDirectImages.Count; i++)
        {
            content.Find(i + "/head").GetComponent<Image>().sprite = curDirectImages[i];
        }
    }

    /// <summary>
    /// Same sequence as GetDirectFriendsImages, for the diffuse list and curDiffImages.
    /// </summary>
    private IEnumerator GetDiffFriendsImages()
    {
        var data = GameManager.GetInstance().curDiffuseFriends;
        if (data.Count <= 0) yield break;
        for (var i = 0; i < data.Count; i++)
        {
            if (!string.IsNullOrEmpty(data[i].user_headimgurl))
            {
                WWW www = new WWW(data[i].user_headimgurl);
                yield return www;

                if (string.IsNullOrEmpty(www.error))
                {
                    var tex = www.texture;
                    var sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
                }
                www.Dispose();
            }
        }

        for (var i = 0; i < curDiffImages.Count; i++)
        {
            content.Find(i + "/head").GetComponent<Image>().sprite = curDiffImages[i];
        }
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
