/*
 * Scene root controller. On Awake it preloads the express banner ad and destroys any feed ad. On
 * Start it spawns the mineral panel stretched over this object, and one second later it starts the
 * guide for users at level 1 or below.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIControl : MonoBehaviour
{
    private GameObject mineralWin;
 
    private void Awake()
    {
        BDADS.Instance.LoadExpressBannerAd();
        BDADS.Instance.DestroyFeedAd();
    }


    // Use this for initialization
    void Start()
    {
        mineralWin = GameObject.Instantiate(ResourceManager.Instance.ResourceLoad<GameObject>("Prefabs/UI/mineralBg"));
        mineralWin.transform.SetParent(transform);
        // Zero offsets on both corners make the panel fill its new parent's rect.
        mineralWin.transform.GetComponent<RectTransform>().offsetMin = new Vector2(0f, 0f);
        mineralWin.transform.GetComponent<RectTransform>().offsetMax = new Vector2(0f, 0f);
        mineralWin.transform.localScale = Vector3.one;

       
        StartCoroutine(CheckGuide());
    }

    IEnumerator CheckGuide()
    {
        yield return new WaitForSeconds(1.0f);
        if (GameManager.GetInstance().userData.level <= 1)
        {
            GuidesModel.instance.CreatGuidesWinDatas();
            GuidesModel.instance.StartGuide(0);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
