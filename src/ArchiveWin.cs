/*
 * Shows a scrollable archive of ten icons, each covering a band of five levels, and marks the band
 * that holds the level passed to OnInit. OnInit stores the level before Start builds the list,
 * reports loading done and opens the banner after a 0.1 second delay. Closing plays a click,
 * closes the banner and then the window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ArchiveWin : GTWindow
{
    private Button closeBtn;
    private Transform content;

    private int level;

    public ArchiveWin()
    {
    }

    public override void OnInit(object param)
    {
        // The parameter must be a boxed int; any other type makes this cast throw.
        level = (int) param;
    }

    // Use this for initialization
    private void Start()
    {
        InitUI();
        InitScroll();
        LoadCompelet();

        StartCoroutine(StartOpenBanner());
    }

    private IEnumerator StartOpenBanner()
    {
        yield return new WaitForSeconds(0.1f);
        UIbtnManager.instance.OpenBanner();
    }


    private void InitUI()
    {
        closeBtn = transform.Find("bg/tab/close/btn").GetComponent<Button>();
        closeBtn.onClick.AddListener(CloseWin);

        content = transform.Find("bg/Scroll View/bg/Viewport/Content");
    }

    private void InitScroll()
    {
        for (var i = 0; i < 10; i++)
        {
            var go = Instantiate(ResourceManager.Instance.ResourceLoad<GameObject>("Prefabs/UI/singleMineICon"));
            go.transform.SetParent(content);
            go.transform.localScale = Vector3.one;
            go.name = (i + 1).ToString();

            UITools.ResourceLoadIconByName("Archive/" + go.name, go.transform.Find("icon"));
            // Band i+1 covers levels 5i+1 to 5i+5. Level 12 gives ceil(2.4) = 3, so item "3"
            // (11~15) gets the select mark. Level 0, or any level above 50, matches no item.
            if (Mathf.CeilToInt((float) level / 5) == i + 1)
                UITools.ResourceLoadIconByName("Archive/select", go.transform);

            go.transform.Find("Text").GetComponent<Text>().text =
                string.Format("矿工等级{0}~{1}", (i * 5 + 1).ToString(), ((i + 1) * 5).ToString());
        }
    }


    private void CloseWin()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");
        UIbtnManager.instance.CloseBanner();
        Close();
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
