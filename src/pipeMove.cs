/*
 * Moves the pipe's parent down to pipeParentEndPos.y and back up to pipeParentOriPos.y with
 * 2-second linear tweens and 1-second pauses, while Update sets the Animator's "open" flag to true
 * only near each target. PlayDown and PlayUp start each other from OnComplete, and twTimes limits
 * one StartWork call to three down-and-up cycles.
 */
using DG.Tweening;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class pipeMove : MonoBehaviour
{
    private bool uping;
    private bool downing;
    private Animator animator;
    private Tweener tw;
    int twTimes;
    public void StartWork()
    {
        animator = transform.GetComponent<Animator>();
        animator.SetBool("open", true);
        StartCoroutine(PlayDown());
    }
    private IEnumerator PlayDown()
    {
        // twTimes counts the descents started: it goes to 1, 2 and 3, and the fourth PlayDown sees
        // 3, resets it to 0 for the next StartWork and ends the loop.
        if (twTimes >= 3)
        {
            twTimes = 0;
            yield break;
        }
            yield return new WaitForSeconds(1f);
            twTimes++;

            animator.SetBool("open", false);
            downing = true;
            tw = transform.parent.DOLocalMoveY(pipeManager.instance.pipeParentEndPos.y, 2f).SetEase(Ease.Linear);
            tw.OnComplete(() => {
                downing = false;
                animator.SetBool("open", false);
                StartCoroutine(PlayUp());
            });
            tw.SetAutoKill();
      
    }
    private IEnumerator PlayUp()
    {
        yield return new WaitForSeconds(1f);
        uping = true;
        animator.SetBool("open", false);
        tw = transform.parent.DOLocalMoveY(pipeManager.instance.pipeParentOriPos.y, 2f).SetEase(Ease.Linear);
        tw.OnComplete(() => {
            uping = false;
            animator.SetBool("open", false);
            StartCoroutine(PlayDown());
        });
        tw.SetAutoKill();
    }
    void Update()
    {
        if (downing)
        {
            // Positions are truncated to int before comparing; with an end y of -600 the flag is
            // true from -450 down to -600 and false above that band.
            if ((int)transform.parent.localPosition.y <= pipeManager.instance.pipeParentEndPos.y + 150)
            {
                if ((int)transform.parent.localPosition.y >= pipeManager.instance.pipeParentEndPos.y)
                {
                    animator.SetBool("open", true);
                }
                else
                {
                    animator.SetBool("open", false);
                }
            }
            else
            {
                animator.SetBool("open", false);
            }
        }
        if (uping)
        {
            // Mirrors the descent band: the flag is open within 150 units below the original y,
            // and this check replaces the value set in PlayUp on every frame while uping is true.
            if ((int)transform.parent.localPosition.y >= pipeManager.instance.pipeParentOriPos.y - 150)
            {
                if ((int)transform.parent.localPosition.y <= pipeManager.instance.pipeParentOriPos.y)
                {
                    animator.SetBool("open", true);
                }
                else
                {
                    animator.SetBool("open", false);
                }
            }
            else
            {
                animator.SetBool("open", false);
            }
        }
    }
}
