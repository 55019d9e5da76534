/*
 * Thin wrapper that sets the Animator's "start" bool and its "next" integer, each method writing
 * one fixed state number; PlayNullBackAnim and PlaytoLeftNull both write 2.
 */
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;

public class npcAnimatorControl : MonoBehaviour
{
    private Animator anima;

    void Start()
    {
        anima = transform.GetComponent<Animator>();
    }

    public void PlayStartAnima(bool start = false)
    {
        anima.SetBool("start", start);
    }

    public void PlayNullBackAnim()
    {
        anima.SetInteger("next", 2);
    }

    public void PlayLeftToIdle()
    {
        anima.SetInteger("next", 3);
    }

    public void PlayIdleToRight()
    {
        anima.SetInteger("next", 4);
    }

    public void PlayFullToLeft()
    {
        anima.SetInteger("next", 5);
    }

    public void PlayLeftFullToIdle()
    {
        anima.SetInteger("next", 6);
    }

    public void PlayRightFullAnim()
    {
        // Fetches the Animator here when Start has not run yet, so this call can come first on a
        // new object; the other methods rely on Start having cached it.
        if (null == anima)
        {
            anima = transform.GetComponent<Animator>();
        }
        anima.SetInteger("next", 1);
    }

    public void PlayRightFullAnim1()
    {
        anima.SetInteger("next", 7);
    }

    public void PlaytoLeftNull()
    {
        anima.SetInteger("next", 2);
    }

    void Update()
    {

    }
}
