/*
 * Shows the club screen. Start mutes the single audio channel, sends two server requests, binds
 * buttons and widgets found under fixed child paths, and opens a banner after a short delay. When
 * the window-data request succeeds, UpdateUI fills the texts from GameManager's curGroupWinData,
 * splitting amounts given in thousandths into an integer part ending in a dot and a fractional
 * part. The share button is throttled; if the stored user info lacks a share id, it first requests
 * that info and shares from the callback. The close button restores the audio, closes the banner
 * and closes the window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class DigClubWin : GTWindow 
{
	private Text friendNum;
	private Button friendBtn;
	private Button inviteFriendsBtn;
	private Button closeBtn;

	private Button ruleBtn;


	//系统累计生成
	private Text curIncomeUnits;
	private Text curIncomeDime;
	//生成进度
	private Text curGenerationUnits;
	private Text curGenerationDime;
	private Text curGenerationDes;

	//解锁进度
	private Text curProgressDes;
	private Image curProgress;

	//今日收益
	private Text todayIncomeUnits;
	private Text todayIncomDime;
	private Text todayAddspeed;

	//直接朋友贡献
	private Text directFriendIncomUnits;
	private Text directFriendIncomDime;

	//推广朋友贡献
	private Text diffuseFriendIncomUnits;
	private Text diffuseFriendIncomDime;

	//邀请
	private Transform invatorTra;

	private bool refeshData;
	/// <summary>
	/// Time of the last accepted share click, read from TimeManager.GetNowTimeInt; clicks fewer
	/// than 2 units later are ignored.
	/// </summary>
	private int clickShareBtnTimes;
	/// <summary>
	/// Time of the last accepted rule click, throttled the same way as sharing.
	/// </summary>
	private int lastClickRuleTimes;

	void Start () 
	{
		AudioManager.GetInstance().ShieldSingleAudio();
		// The requests go out before InitUI binds the widgets; only the window-data reply leads to
		// UpdateUI.
		InitData();
		InitUI ();
		LoadCompelet ();
		base.StartCoroutine (StartOpenBanner ());
	}

	IEnumerator StartOpenBanner()
	{
		// Opening the banner is deferred by 0.1 seconds instead of happening directly in Start.
		yield return new WaitForSeconds (0.1f);
		UIbtnManager.instance.OpenBanner ();
	}
	
	private void InitUI()
	{
		friendNum = transform.Find ("bg/topDes/num").GetComponent<Text> ();
		friendBtn = transform.Find ("bg/topDes/tab/btn").GetComponent<Button> ();
		friendBtn.onClick.AddListener (OpenFriendsWin);

		closeBtn = transform.Find ("bg/TopBG/closeBtn/btn").GetComponent<Button> ();
		closeBtn.onClick.AddListener (()=>
		{
			AudioManager.GetInstance().PlaySound("ClickBtn",false);
			// Undoes the ShieldSingleAudio call made in Start before the window closes.
			AudioManager.GetInstance().OpenSingleAudio();
			UIbtnManager.instance.CloseBanner ();
			this.Close ();
		});

		inviteFriendsBtn = transform.Find ("bg/topDes/invatorBtn").GetComponent<Button> ();
		inviteFriendsBtn.onClick.AddListener (OnClickShare);

		ruleBtn = transform.Find ("bg/midDes/ruleBtn").GetComponent<Button> ();
		ruleBtn.onClick.AddListener (OnClickRule);

		curIncomeUnits = transform.Find ("bg/midDes/Left/units").GetComponent<Text> ();
		curIncomeDime = transform.Find ("bg/midDes/Left/dime").GetComponent<Text> ();

		curGenerationUnits = transform.Find ("bg/midDes/Right/units").GetComponent<Text> ();
		curGenerationDime = transform.Find ("bg/midDes/Right/dime").GetComponent<Text> ();
		curGenerationDes = transform.Find ("bg/midDes/Right/des").GetComponent<Text> ();

		curProgressDes = transform.Find ("bg/midDes/des").GetComponent<Text> ();
		curProgress = transform.Find ("bg/midDes/progress/value").GetComponent<Image> ();

		todayIncomeUnits = transform.Find ("bg/lowerMidDes/Left/units").GetComponent<Text> ();
		todayIncomDime = transform.Find ("bg/lowerMidDes/Left/dime").GetComponent<Text> ();
		todayAddspeed = transform.Find ("bg/lowerMidDes/Left/tab/tab").GetComponent<Text> ();


		directFriendIncomUnits = transform.Find ("bg/lowerMidDes/Middle/units").GetComponent<Text> ();;
		directFriendIncomDime = transform.Find ("bg/lowerMidDes/Middle/dime").GetComponent<Text> ();

		diffuseFriendIncomUnits = transform.Find ("bg/lowerMidDes/Right/units").GetComponent<Text> ();;
		diffuseFriendIncomDime = transform.Find ("bg/lowerMidDes/Right/dime").GetComponent<Text> ();

		invatorTra = transform.Find ("bg/bottomDes");
	}

	/// <summary>
	/// Reads GameManager's curGroupWinData, which is only pushed to the screen here after a
	/// successful window-data reply; amounts arrive in thousandths.
	/// </summary>
	private void UpdateUI()
	{
		friendNum.text = GameManager.GetInstance ().curGroupWinData.FriendProfitTotal.ToString();
		float systemTotalIncome = (float)GameManager.GetInstance ().curGroupWinData.friend_profit_stage_total / 1000;
		curIncomeUnits.text = ((int)systemTotalIncome).ToString() + ".";
		// Example: a stage total of 12345 becomes 12.345, shown as "12." and "345"; 12000 becomes
		// 12, whose string has no dot, so the decimal part falls back to "00".
		if (systemTotalIncome.ToString().Contains ("."))
		{
			curIncomeDime.text = systemTotalIncome.ToString ().Substring(systemTotalIncome.ToString().IndexOf('.') + 1);
		}
		else
		{
			curIncomeDime.text = "00";
		}

		curGenerationUnits.text = GameManager.GetInstance ().curGroupWinData.Amount + ".";
		// AdditionRatio is in hundredths: 150 shows as 1.5 and 125 as 1.25 under the 0.0# format.
		curGenerationDes.text = string.Format("第{0}阶段X{1:0.0#}倍加速",  GameManager.GetInstance ().curGroupWinData.profit_stage, GameManager.GetInstance ().curGroupWinData.AdditionRatio / 100f);

		// Progress is the stage total over Amount, or 0 when Amount is not positive, which avoids
		// dividing by zero. Example: 12.345 of 50 gives a fill of 0.2469 and the text 24.69%.
		float progressNum = GameManager.GetInstance ().curGroupWinData.Amount > 0 ? systemTotalIncome / GameManager.GetInstance ().curGroupWinData.Amount : 0f;
		curProgress.fillAmount = progressNum;
		curProgressDes.text = string.Format("已解锁{0:0.###}%,解锁后 <color=#f9665f>{1}</color> 元现金将自动存入钱包", progressNum * 100,GameManager.GetInstance ().curGroupWinData.Amount.ToString());

		int totalTodayIncome = GameManager.GetInstance ().curGroupWinData.direct_profit + GameManager.GetInstance ().curGroupWinData.spread_profit;
		// Units use integer division, while the decimals come from the float string; 1500 direct
		// plus 2250 spread gives 3750, shown as "3." and "75".
		todayIncomeUnits.text = (totalTodayIncome/1000).ToString() + ".";
		todayIncomDime.text = ((float)totalTodayIncome/1000).ToString ().Contains (".") ? ((float)totalTodayIncome/1000).ToString ().Substring (((float)totalTodayIncome/1000).ToString ().IndexOf ('.') + 1) : "00";
		todayAddspeed.text = string.Format ("{0}倍加速",  GameManager.GetInstance ().curGroupWinData.AdditionRatio / 100f);

		int directTodayIncome = GameManager.GetInstance ().curGroupWinData.direct_profit;
		float directProfit = (float)directTodayIncome/1000;
		directFriendIncomUnits.text = (directTodayIncome/1000).ToString() + ".";
		directFriendIncomDime.text = directProfit.ToString ().Contains (".") ? directProfit.ToString ().Substring (directProfit.ToString ().IndexOf ('.') + 1) : "00";

		int spreadTodayIncome = GameManager.GetInstance ().curGroupWinData.spread_profit;
		float spreadProfit = (float)spreadTodayIncome/1000;
		diffuseFriendIncomUnits.text = (spreadTodayIncome/1000).ToString() + ".";
		diffuseFriendIncomDime.text = spreadProfit.ToString ().Contains (".") ? spreadProfit.ToString ().Substring (spreadProfit.ToString ().IndexOf ('.') + 1) : "00";

		// With a bound inviter, the "no" placeholder is hidden and the inviter's name, counts and
		// head picture are shown; otherwise only the placeholder is shown.
		if (GameManager.GetInstance ().curGroupWinData.isBind)
		{
			invatorTra.Find ("no").gameObject.SetActive (false);
			invatorTra.Find ("invator").gameObject.SetActive (true);
			invatorTra.Find ("invator/name").GetComponent<Text> ().text = GameManager.GetInstance ().curGroupWinData.name;
			// totalProfit is also in thousandths and is printed as a plain float, so 2500 shows as
			// 2.5.
			invatorTra.Find ("invator/des").GetComponent<Text> ().text = string.Format ("他邀请了{0}人，累计收益<color=#f9665f>{1}</color>元", GameManager.GetInstance ().curGroupWinData.friendNum, GameManager.GetInstance ().curGroupWinData.totalProfit / 1000f);
			base.StartCoroutine (GetImage (GameManager.GetInstance ().curGroupWinData.headUrl, invatorTra.Find ("invator/head").GetComponent<Image> ()));
		}
		else
		{
			invatorTra.Find ("no").gameObject.SetActive (true);
			invatorTra.Find ("invator").gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Downloads a picture and sets it as the Image's sprite with a bottom-left pivot. An empty url
	/// skips the download; a failed download leaves the current sprite, and the request is disposed
	/// either way.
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
		}
		www.Dispose();
	}

	public void InitData()
	{
		// Each reply comes through its own callback; a failure from either one shows an
		// auto-closing dialog with the server message.
		SeverAPI.Instance.RequestGroupWinData (WinDataCallBack);
		SeverAPI.Instance.RequestGroupFriendsData (GroupFriendsCallBack);
	}

	private void WinDataCallBack(RequestCallBackData data)
	{
		if (data.result) 
		{
			UpdateUI ();
		} 
		else 
		{
			GTUIManager.Instance.OpenDialog (GTUIManager.DialogType.AutoClose, data.msg);
		}
	}

	/// <summary>
	/// This reply only matters on failure; a success changes nothing here.
	/// </summary>
	void GroupFriendsCallBack(RequestCallBackData data)
	{
		if (!data.result)
		{
			GTUIManager.Instance.OpenDialog (GTUIManager.DialogType.AutoClose, data.msg);
		}
	}

	//查看朋友
	void OpenFriendsWin()
	{
		AudioManager.GetInstance().PlaySound("ClickBtn",false);
		// FriendProfitTotal, which is also shown as the friend count, gates the friends window:
		// zero or less shows a notice instead.
		if (GameManager.GetInstance ().curGroupWinData.FriendProfitTotal <= 0)
		{
			GTUIManager.Instance.OpenDialog (GTUIManager.DialogType.AutoClose, "你还没有好友，快去邀请吧！");
			return;
		}
		GTUIManager.Instance.OpenWindow (typeof(DigClubFriendsWin), "Prefabs/UI/DigClubFriendsWin");
		UIbtnManager.instance.CloseBanner ();
	}

	void OnClickShare()
	{
		// The click sound plays before the throttle check, so even ignored clicks are heard.
		AudioManager.GetInstance().PlaySound("ClickBtn",false);
		if ((TimeManager.GetNowTimeInt() - clickShareBtnTimes) < 2) 
		{
			return;
		}
		Umeng.Analytics.Event ("shareGames");
		// The time is stored only after the throttle passes, so a burst of taps is counted from
		// the first accepted one.
		clickShareBtnTimes = TimeManager.GetNowTimeInt ();

		//调用微信邀请.
		//首先请求玩家信息接口.
		if (GameManager.GetInstance().curPersonCenterUserInfo == null || string.IsNullOrEmpty (GameManager.GetInstance().curPersonCenterUserInfo.share_app_id)) 
		{
			// Without a share id in the stored user info, sharing is deferred to ShareBack, which
			// runs after the user info is fetched.
			SeverAPI.Instance.RequestUserInfo (ShareBack);
		} 
		else
		{
			// The invite link appends the share id as the invitorid query value; if no share_url
			// is configured, the click does nothing further.
			if (!string.IsNullOrEmpty (GameManager.GetInstance().curVersionData.share_url)) 
			{
				string tempShareUrl = GameManager.GetInstance().curVersionData.share_url + "?invitorid=" + GameManager.GetInstance().curPersonCenterUserInfo.share_app_id;
				TelnoTec.Social.DirectShare (TelnoTec.Platform.WEIXIN, "闪金大亨邀你来拿红包哦!!", string.Empty, "闪金大亨", tempShareUrl,WXShareCallback);
			} 
		}
	}

	/// <summary>
	/// Repeats the share step from OnClickShare once the user-info reply arrives; a failed request
	/// shows an OK dialog instead.
	/// </summary>
	private void ShareBack(RequestCallBackData data)
	{
		if (data.result) 
		{
			if (!string.IsNullOrEmpty (GameManager.GetInstance().curVersionData.share_url)) 
			{
				string tempShareUrl = GameManager.GetInstance().curVersionData.share_url + "?invitorid=" + GameManager.GetInstance().curPersonCenterUserInfo.share_app_id;
				TelnoTec.Social.DirectShare (TelnoTec.Platform.WEIXIN, "闪金大亨邀你来拿红包哦!!", string.Empty, "闪金大亨", tempShareUrl,WXShareCallback);
			} 
		} 
		else 
		{
			GTUIManager.Instance.OpenDialog (GTUIManager.DialogType.OK, "请求个人数据失败，分享失败！");
		}
	}

	/**
	 * @param code 分享成功code字符串为空，分享失败时，都会返回失败的结果码。
	 **/
	void WXShareCallback(string code,string msg) {
		Debug.Log("WXShareCallback.");
		// On failure, the returned code is appended to the shown message.
		if (string.IsNullOrEmpty(code)) {
			//分享成功
			GTUIManager.Instance.OpenDialog (GTUIManager.DialogType.AutoClose, "分享成功!");
		} else {
			//分享失败
			GTUIManager.Instance.OpenDialog (GTUIManager.DialogType.AutoClose, "分享失败!" + code);

		}
	}

	void OnClickRule()
	{
		// Same 2-unit throttle as sharing, but here the sound plays only for accepted clicks.
		if ((TimeManager.GetNowTimeInt() - lastClickRuleTimes) < 2) 
		{
			return;
		}
		lastClickRuleTimes = TimeManager.GetNowTimeInt ();
		AudioManager.GetInstance ().PlaySound ("ClickBtn", false);
		// Opens the rule prefab through the PlayingWin window type.
		GTUIManager.Instance.OpenWindow (typeof(PlayingWin), "Prefabs/UI/DigClubRuleWin");
	}
}
