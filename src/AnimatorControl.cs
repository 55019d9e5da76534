/*
 * Spawns the mining animation prefab for the player's current level stage and places it behind the
 * other children of this object. Callers can set the playback speed of that prefab and three named
 * children to 2 or back to 1. Update watches the prefab's base layer and, near the end of each
 * loop, asks the UIbtnManager on this object to show the go-to-house prompt. Start also enables
 * banners after a 0.1 second delay and requests an express banner ad. The ad's callback closes the
 * banner when a withdraw record or treasure box window is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimatorControl : MonoBehaviour
{
    int node;
    Animator anim;
    Animator minerAnim;
    Animator tramcarAnim;
    Animator progressBarAnim;
    float currentTime;
    GameObject curAnimatorObj;
    /// <summary>
    /// Next whole normalized-time value to watch for, since the integer part of normalizedTime
    /// counts completed loops of the current state.
    /// </summary>
    int loopTimes = 1;
  

    void Start()
    {
        UpdateUI();
        InitBanner();
    }
    private void InitBanner()
    {
        StartCoroutine(StartShowBanner());
    }
    IEnumerator StartShowBanner()
    {
        yield return new WaitForSeconds(0.1f);
        UIbtnManager.instance.canShowBanner = true;
        BDADS.Instance.ShowExpressBannerAd(0, LoadBannerCallBack);
    }
    void LoadBannerCallBack()
    {
        Debug.Log("LoadBannerCallBack");
        // Removes this callback from openADEvent, so a later ad opening does not run it again.
        BDADS.Instance.openADEvent -= LoadBannerCallBack;
        if (GTUIManager.Instance.GetWindow<WithDrawRecordWin>() != null || GTUIManager.Instance.GetWindow<TreasureBoxWin>() != null)
        {
            UIbtnManager.instance.CloseBanner();
        }
    }
    public void LevelUpUpdateShowAnimatorUI()
    {
        // The old prefab is destroyed immediately so that only the new one from UpdateUI remains
        // under this object. loopTimes goes back to 1 because the new animator's normalized time
        // starts again from zero.
        DestroyImmediate(curAnimatorObj);
        curAnimatorObj = null;
        UpdateUI();
        loopTimes = 1;
    }
    public void AddSpeed()
    {
        if (curAnimatorObj != null)
        {
            anim = curAnimatorObj.GetComponent<Animator>();
            // These lookups run on every call, so the prefab must contain children named
            // npc10mining, Tramcar5_e and progressBar, each with an Animator.
            minerAnim = curAnimatorObj.transform.Find("npc10mining").GetComponent<Animator>();
            tramcarAnim = curAnimatorObj.transform.Find("Tramcar5_e").GetComponent<Animator>();
            progressBarAnim = curAnimatorObj.transform.Find("progressBar").GetComponent<Animator>();
            anim.speed = 2;
            minerAnim.speed = 2;
            tramcarAnim.speed = 2;
            progressBarAnim.speed = 2;
        }
    }
    public void RegainSpeed()
    {
        if (curAnimatorObj != null)
        {
            anim = curAnimatorObj.GetComponent<Animator>();
            minerAnim = curAnimatorObj.transform.Find("npc10mining").GetComponent<Animator>();
            tramcarAnim = curAnimatorObj.transform.Find("Tramcar5_e").GetComponent<Animator>();
            progressBarAnim = curAnimatorObj.transform.Find("progressBar").GetComponent<Animator>();
            anim.speed = 1;
            minerAnim.speed = 1;
            tramcarAnim.speed = 1;
            progressBarAnim.speed = 1;
        }
    }

    void UpdateUI()
    {
        // The level stage is 1-based and the prefab index is 0-based, so stage 3 loads
        // Prefabs/animator/mining_2.
        node = GameManager.GetInstance().getUserLevelStage() - 1;
        string perfabsPath ="Prefabs/animator/mining_" + node;
        curAnimatorObj = Instantiate(ResourceManager.Instance.ResourceLoad<GameObject>(perfabsPath));
        curAnimatorObj.transform.SetParent(transform);
        curAnimatorObj.transform.localPosition = new Vector3(0, -100, 0);
        curAnimatorObj.transform.localScale = Vector3.one;
        // As the first sibling it is drawn before, and so behind, the other UI children of this
        // object.
        curAnimatorObj.transform.SetAsFirstSibling();
    }
    void Update()
    {
        if (curAnimatorObj!=null)
        {
            anim = curAnimatorObj.GetComponent<Animator>();
            if (anim != null)
            {
                AnimatorStateInfo animatorInfo = anim.GetCurrentAnimatorStateInfo(0);
                currentTime = animatorInfo.normalizedTime;
                // Fires once within the 0.1 window before each whole number. With loopTimes 1, a
                // frame at 0.95 fires and raises loopTimes to 2, so a following frame at 0.98 no
                // longer matches.
                if (currentTime > loopTimes - 0.1f && currentTime <= loopTimes)
                {
                    loopTimes += 1;
                    transform.GetComponent<UIbtnManager>().ShowGoToHouse();
                }
            }
        }
      
    }
}
