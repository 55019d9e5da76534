/*
 * Loading screen that fills a bar image in 0.01 steps with a percent label, then waits a second
 * and, if GameManager reports both data loads complete, enters the "game" scene and closes itself
 * when the scene manager reports the load done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingPressWin : GTWindow
{
    Transform loadTra;
    Text percent;

	// Use this for initialization
	void Start ()
	{
        loadTra = transform.Find("load");
        percent = transform.Find("load/per").GetComponent<Text>();
        StartCoroutine(ShowProgressLoad());
        LoadCompelet();
	}

    private IEnumerator ShowProgressLoad()
    {

        // Each 0.01 step waits 0.01 s, so from empty the bar takes 100 steps, at least about a
        // second.
        while (loadTra.GetComponent<Image>().fillAmount < 1f)
        {
            loadTra.GetComponent<Image>().fillAmount += 0.01f;
            percent.text = (int) (loadTra.GetComponent<Image>().fillAmount*100f) + "%";
            yield return new WaitForSeconds(0.01f);
        }
        yield return new WaitForSeconds(1f);
        // If either flag is false, the coroutine ends and the window stays open.
        if (GameManager.GetInstance().dataComple && GameManager.GetInstance().userDataComple)
        {
            GTSceneManager.Instance.EnterScene("game");                   
            GTSceneManager.Instance.loadSceneComlete += LoadSceneComlete;
        }
    }
	
	private void LoadSceneComlete(string name)
	{
	    // Unsubscribing first makes the handler run once.
	    GTSceneManager.Instance.loadSceneComlete -= LoadSceneComlete;
        Close();
	}
	
	private void ShowProgress(string name, float progress)
	{
	    GTSceneManager.Instance.sceneProgress -= ShowProgress;
	    loadTra.GetComponent<Image>().fillAmount = progress;
	}
}
