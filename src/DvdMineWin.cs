/*
 * Shows a mine summary from the RedPackeMineData passed to OnInit, so OnInit must run before
 * Start, because InitUI reads that data while binding each text. InitUI also fills a scroll list
 * with one prefab per user entry and starts a picture download for each head. Downloaded textures
 * and sprites are kept in a list and destroyed in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class DvdMineWin : GTWindow 
{
	private RedPackeMineData data;

	private Text yesTodayIncome;
	private Text hisIncome;

	private Text yesterdayPreIncomeUnit;
	private Text yesterdayPreIncomeDime;

	private Text myMineDaysUnit;
	private Text myMineDaysDime;

	private Text person;
	private Text outPuted;
	private Text forOutPut;


	private Transform UserRedMineInfoTra;


	private Button closeBtn;
	private Button moreBtn;

	private Button detailsBtn;

	private Button detailsBtn1;

	// The head pictures' textures and sprites made by GetImage, destroyed with the window.
	private List<Object> heads = new List<Object> ();

	public override void OnInit (object param)
	{
		// Passing a parameter of any other type makes the cast throw.
		data = (RedPackeMineData)param;
	}

	void Start () 
	{
		AudioManager.GetInstance().ShieldSingleAudio();
		InitUI ();
		LoadCompelet ();
		base.StartCoroutine (StartOpenBanner ());
	}

	IEnumerator StartOpenBanner()
	{
		yield return new WaitForSeconds (0.1f);
		UIbtnManager.instance.OpenBanner ();
	}

	private void InitUI()
	{
		yesTodayIncome = transform.Find ("bg/topDes/yesToday/value").GetComponent<Text> ();
		// Yesterday's profit and total profit are in hundredths, so 1234 shows as 12.34; the
		// pre-income below is in thousandths.
		yesTodayIncome.text = (data.YesterdayProfit / 100f).ToString ();
		hisIncome = transform.Find ("bg/topDes/history/value").GetComponent<Text> ();
		hisIncome.text = (data.TotalProfit / 100f).ToString ();
		yesterdayPreIncomeUnit = transform.Find ("bg/midDes/topLeftDes/unit").GetComponent<Text> ();
		// Example: 2500 gives 2.5, shown as "2." and "5"; a whole value such as 3000 gives "3."
		// and "00".
		float income = (float)data.YesterdayPreIncome / 1000;
		yesterdayPreIncomeUnit.text = ((int)income).ToString () + ".";
		yesterdayPreIncomeDime = transform.Find ("bg/midDes/topLeftDes/dime").GetComponent<Text> ();
		yesterdayPreIncomeDime.text = income.ToString ().Contains (".") ? income.ToString ().Substring (income.ToString ().IndexOf ('.') + 1) : "00";
		myMineDaysUnit = transform.Find ("bg/midDes/topRightDes/unit").GetComponent<Text> ();
		myMineDaysUnit.text = data.MyRedPackeMine.ToString();
		person = transform.Find ("bg/midDes/bottomDes/total/value").GetComponent<Text> ();
		person.text = (data.RPMineTotal).ToString();
		outPuted = transform.Find ("bg/midDes/bottomDes/today/value").GetComponent<Text> ();
		outPuted.text = (data.RPMineToday).ToString();
		forOutPut = transform.Find ("bg/midDes/bottomDes/waiting/value").GetComponent<Text> ();
		forOutPut.text = (data.RPMinePending).ToString();

		// Container that the list items are parented under.
		UserRedMineInfoTra = transform.Find ("bg/bottomDes/Scroll View/Viewport/Content");

		closeBtn = transform.Find ("bg/TopBG/close").GetComponent<Button> ();
		closeBtn.onClick.AddListener (() =>
		{
			AudioManager.GetInstance().PlaySound("ClickBtn",false);
			AudioManager.GetInstance().OpenSingleAudio();
			UIbtnManager.instance.CloseBanner ();
			Close ();
		}
		);

		moreBtn = transform.Find ("bg/TopBG/more").GetComponent<Button> ();
		moreBtn.onClick.AddListener (OpenPlayingMethod);

		detailsBtn = transform.Find ("bg/topDes/details").GetComponent<Button> ();
		detailsBtn.onClick.AddListener (OpenPlayingMethod);

		detailsBtn1 = transform.Find ("bg/midDes/details").GetComponent<Button> ();
		detailsBtn1.onClick.AddListener (OpenPlayingMethod);

		InitScrollView ();
	}

	private void InitScrollView()
	{
		// A null or empty list leaves the scroll view empty.
		if (data.redMineUserInfos == null || data.redMineUserInfos.Count <= 0) 
		{
			return;
		}
		for (int i = 0; i< data.redMineUserInfos.Count;i++)
		{
			// Each item is loaded from the resource path, placed under the content at scale one
			// and zero local position, and named by its index.
			GameObject SingleDividendName = GameObject.Instantiate (ResourceManager.Instance.ResourceLoad<GameObject> ("Prefabs/UI/SingleDividendName"));
			SingleDividendName.transform.SetParent (UserRedMineInfoTra);
			SingleDividendName.transform.localScale = Vector3.one;
			SingleDividendName.transform.localPosition = Vector3.zero;
			SingleDividendName.transform.name = i.ToString ();
			SingleDividendName.transform.Find ("name").GetComponent<Text> ().text = data.redMineUserInfos [i].name;
			// ProduceType is matched against "upgrade" ignoring case; every other value gets the
			// second label.
			SingleDividendName.transform.Find ("des").GetComponent<Text> ().text = data.redMineUserInfos [i].ProduceType.ToLower() == "upgrade" ? "修建出分红矿" : "积分兑换出分红矿";
			string url = data.redMineUserInfos [i].Face;
			//生成头像
			StartCoroutine(GetImage(url,SingleDividendName.transform.Find ("head").GetComponent<Image> ()));
		}
	}

	/// <summary>
	/// Same download as the club window, but the texture and sprite are also recorded so OnDestroy
	/// can free them.
	/// </summary>
	IEnumerator GetImage(string url,Image head)
	{
		if (string.IsNullOrEmpty (url))
		{
			yield break;
		}
		WWW www = new WWW (url);
		yield return www;
		if (string.IsNullOrEmpty (www.error)) 
		{
			Texture2D texture = www.texture;
			Sprite spritetemp = Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), new Vector2 (0, 0));
			head.sprite = spritetemp;
			heads.Add (texture);
			heads.Add (spritetemp);
		}
		www.Dispose();
	}

	/// <summary>
	/// Frees the runtime-created textures and sprites, which no GameObject owns.
	/// </summary>
	void OnDestroy()
	{
		foreach (Object head in heads)
		{
			Destroy (head);
		}
	}

	/// <summary>
	/// Shared handler for the more button and both details buttons.
	/// </summary>
	void OpenPlayingMethod()
	{
		AudioManager.GetInstance().PlaySound("ClickBtn",false);
		GTUIManager.Instance.OpenWindow (typeof(PlayingWin), "Prefabs/UI/PlayingMethod");
	}
}
