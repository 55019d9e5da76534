/*
 * Runs the same worker loop as npc1MoveControl but begins on the lower row: after 3 seconds it
 * walks to npcEndLocalPos2, triggers ShowGetMineal, rides the pipe under pipeParent, walks the
 * upper row to npcEndLocalPos1 and back, and ends parented under pipeParent. The Animator "next"
 * value again steps from 1 to 8. It never calls ResetDT and starts nothing after its last tween,
 * so each cycle needs a new StartWork call.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class npcMoveControl : MonoBehaviour
{
    private Tweener tw;
    private Animator animator;
    public void StartWork()
    {
        animator = transform.GetComponent<Animator>();
        StartCoroutine(PlayRightNull());
    }
    private IEnumerator PlayRightNull()
    {

        yield return new WaitForSeconds(3f);
        animator.SetInteger("next", 1);
        transform.SetParent(pipeManager.instance.transform.parent);
        // The parent is changed before localPosition is written, so npc1OriLocalPos2 is read in
        // the space of pipeManager's parent; the two SetAsLastSibling calls then leave the pipe
        // drawn over the worker.
        transform.localPosition = pipeManager.instance.npc1OriLocalPos2;
        transform.SetAsLastSibling();
        pipeManager.instance.transform.SetAsLastSibling();
        tw = transform.DOLocalMoveX(pipeManager.instance.npcEndLocalPos2.x, 2.5f).SetEase(Ease.Linear);
        tw.OnComplete(() => {
            animator.SetInteger("next", 2);
            StartCoroutine(waitForGetMining());
        });
        tw.SetAutoKill();
    }
    private IEnumerator waitForGetMining()
    {
        UIbtnManager.instance.ShowGetMineal();
        yield return new WaitForSeconds(1f);
        animator.SetInteger("next", 3);
        // The return target is 80 units right of the lower start x: a start x of -300 ends the
        // walk at -220, and then the worker is moved to npcOriLocalPos1.
        tw = transform.DOLocalMoveX(pipeManager.instance.npc1OriLocalPos2.x + 80, 2.5f).SetEase(Ease.Linear);
        tw.OnComplete(() => {
            animator.SetInteger("next", 4);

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
        animator.SetInteger("next", 5);
        transform.SetParent(pipeManager.instance.transform.parent);
        transform.localPosition = pipeManager.instance.npc1OriLocalPos1;
        transform.SetAsLastSibling();
        pipeManager.instance.transform.SetAsLastSibling();
        tw = transform.DOLocalMoveX(pipeManager.instance.npcEndLocalPos1.x, 2.5f).SetEase(Ease.Linear);
        tw.OnComplete(() => {
            animator.SetInteger("next", 6);
            StartCoroutine(PlayLeftNull());
        });
    }
    private IEnumerator PlayLeftNull()
    {

        yield return new WaitForSeconds(1.0f);
        animator.SetInteger("next", 7);
        tw = transform.DOLocalMoveX(pipeManager.instance.npc1OriLocalPos1.x + 80, 2.5f).SetEase(Ease.Linear);
        tw.OnComplete(() => {
            animator.SetInteger("next", 8);
            transform.SetParent(pipeManager.instance.pipeParent);
            transform.SetAsFirstSibling();
            transform.localPosition = pipeManager.instance.npcOriLocalPos1;
        });
        tw.SetAutoKill();
    }

    void Update()
    {

    }
}
