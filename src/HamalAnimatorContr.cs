/*
 * Drives a porter's Animator through the integer parameter "towalk": 1 for working, 2 for idle, 3
 * for walking back. Unless finish is true, PlayIdleAnim waits loadingTimes seconds, then switches
 * to walking back and calls StartBack on the HamalMove on the same object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HamalAnimatorContr : MonoBehaviour {

    Animator animator;
   
    private float loadingTimes = 0.5f;

    // Use this for initialization
    void Start () {
        animator = transform.GetComponent<Animator>();
    }
	
    public void PlayWorkAnim()
    {
        animator.SetInteger("towalk", 1);
    }

    public void PlayIdleAnim(bool finish=false)
    {
        animator.SetInteger("towalk", 2);
        if (!finish)
        {
            StartCoroutine(PlayBackAnim());
        }
    }

    public void PauseAnim()
    {
        // Speed zero freezes the current state in place, and StartAnim resumes it at normal speed.
        animator.speed = 0;
    }

    public void StartAnim()
    {
        animator.speed = 1;
    }
    IEnumerator PlayBackAnim()
    {
        yield return new WaitForSeconds(loadingTimes);
        animator.SetInteger("towalk", 3);      
        HamalMove hm = transform.GetComponent<HamalMove>();
        hm.StartBack();
    }

	// Update is called once per frame
	void Update () {
		
	}
}
