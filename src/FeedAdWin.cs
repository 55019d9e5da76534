/*
 * After 0.5 seconds, it shows the tab only for type 1, and 5 seconds later it calls UIbtnManager's
 * CloseFeedAdCallBack; the window itself closes only through CloseFeedAdWin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FeedAdWin : GTWindow
{
	Transform tab;
	int type;

	public override void OnInit(object param)
	{
		type = (int)param;
	}

	// Use this for initialization
	void Start () 
	{
		tab = transform.Find ("bg/tab");
		StartCoroutine (autoClose ());
        LoadCompelet();
    }
	
	IEnumerator autoClose()
	{
		yield return new WaitForSeconds (0.5f);
		tab.gameObject.SetActive (type == 1);
		yield return new WaitForSeconds (5f);
		UIbtnManager.instance.CloseFeedAdCallBack ();
	}

	public void CloseFeedAdWin()
	{
		Close ();
	}
}
