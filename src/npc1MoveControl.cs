/*
 * Drives one worker through a full round trip as a chain of DOTween moves and coroutine waits,
 * each step setting the Animator's "next" integer from 1 up to 8 in order. The worker walks out
 * and back on the upper row, rides under pipeParent while the pipe travels, walks the lower row,
 * triggers ShowGetMineal at the far end, rides the pipe back, and then returns to its start and
 * calls ResetDT on pipeManager. Each step starts only from the previous tween's OnComplete or
 * coroutine, so StartWork begins exactly one trip.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class npc1MoveControl : MonoBehaviour
{

    private Tweener tw;
    private Animator animator;
    public void StartWork()
    {
        animator = transform.GetComponent<Animator>();
        PlayRightHas();
    }
    private void PlayRightHas()
    {
        animator.SetInteger("next", 1);
        tw = transform.DOLocalMoveX(pipeManager.instance.npcEndLocalPos1.x, 2.5f).SetEase(Ease.Linear);
        tw.OnComplete(() => {
            animator.SetInteger("next", 2);
            StartCoroutine(PlayLeftNull());
        });
        tw.SetAutoKill();
    }
    private IEnumerator PlayLeftNull()
    {

        yield return new WaitForSeconds(1.0f);
        animator.SetInteger("next", 3);
        tw = transform.DOLocalMoveX(pipeManager.instance.npc1OriLocalPos1.x + 80, 2.5f).SetEase(Ease.Linear);
        tw.OnComplete(() => {
            animator.SetInteger("next", 4);
            // Parenting under pipeParent as first sibling makes the worker move with the pipe and
            // draw behind the pipe's other children; localPosition is set after SetParent so it is
            // read in pipeParent's space.
            transform.SetParent(pipeManager.instance.pipeParent);
            transform.SetAsFirstSibling();
            transform.localPosition = pipeManager.instance.npcOriLocalPos1;

            StartCoroutine(PlayRightNull());
        });
        tw.SetAutoKill();
    }
    private IEnumerator PlayRightNull()
    {

        yield return new WaitForSeconds(3.0f);
        animator.SetInteger("next", 5);
        transform.SetParent(pipeManager.instance.transform.parent);
        transform.localPosition = pipeManager.instance.npc1OriLocalPos2;
        transform.SetAsLastSibling();
        // Raising pipeManager after the worker keeps the pipe drawn over the worker in their
        // shared parent.
        pipeManager.instance.transform.SetAsLastSibling();
        tw = transform.DOLocalMoveX(pipeManager.instance.npcEndLocalPos2.x, 2.5f).SetEase(Ease.Linear);
        tw.OnComplete(() => {
            animator.SetInteger("next", 6);
            StartCoroutine(waitForGetMining());
        });
        tw.SetAutoKill();
    }
    private IEnumerator waitForGetMining()
    {
        UIbtnManager.instance.ShowGetMineal();
        yield return new WaitForSeconds(1f);


        animator.SetInteger("next", 7);
        tw = transform.DOLocalMoveX(pipeManager.instance.npc1OriLocalPos2.x + 80, 2.5f).SetEase(Ease.Linear);
        tw.OnComplete(() => {
        animator.SetInteger("next", 8);

            transform.SetParent(pipeManager.instance.pipeParent);
            transform.SetAsFirstSibling();
            transform.localPosition = pipeManager.instance.npcOriLocalPos1;
            StartCoroutine(waitForPipeUp());
        });
        tw.SetAutoKill();
    }
    private IEnumerator waitForPipeUp()
    {
        yield return new WaitForSeconds(3f);
        transform.SetParent(pipeManager.instance.transform.parent);
        transform.localPosition = pipeManager.instance.npc1OriLocalPos1;
        transform.SetAsLastSibling();
        pipeManager.instance.transform.SetAsLastSibling();
        pipeManager.instance.ResetDT();
    }
}
