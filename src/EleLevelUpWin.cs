/*
 * Elevator level-up dialog built on LevelUpWinBase. OnInit takes the current level, and the step
 * buttons select 1, 10, 50 or max levels. ShowSwitchUIChanges prices the selection at 100 coins
 * per level against a cap of 100. SendLvUpMsg checks the cap and the coins, raises the local level
 * and broadcasts ElevatorLvUpMsg; coin changes re-run the pricing through RecvMsgUIChange.
 */
using UnityEngine;
using UnityEngine.UI;

public class EleLevelUpWin : LevelUpWinBase
{
	private int curEleLv;
	private int curNeedUpLv;
	private int curCanGetLv;

	/// <summary>
	/// Coin cost per level; every price here is a multiple of it.
	/// </summary>
	private int dataTest = 100;
	/// <summary>
	/// Highest elevator level.
	/// </summary>
	private int LimMaxLv = 100;

	public override void OnInit (object param)
	{
		curEleLv = (int)param;
	}

	protected override void InitData ()
	{
		// Matches InitMoney, which shows the one-level price before any button is chosen.
		curNeedUpLv = 1;
	}

	protected override void InitName ()
	{ 
		nameTra.GetComponent<Text> ().text = string.Format ("电梯等级:{0}",curEleLv);
	}

	protected override void InitIcon ()
	{
		base.InitIcon ();
	}

	protected override void InitMoney ()
	{
		money.text = dataTest.ToString ();
	}

	protected override void OnClickOneLvUpBtn ()
	{
		// Reselecting the current button does nothing; a single step is refused silently, and only
		// at the cap.
		if (curSelectBtn== addOneLvBtn) 
		{
			return;
		}
		if (LimMaxLv - curEleLv < 1) 
		{
			
			return;
		}
		curSelectBtn = addOneLvBtn;
		ShowBtnAph (curSelectBtn);
	}

	protected override void OnClickTenLvUpBtn ()
	{
		if (curSelectBtn== addTenLvsBtn) 
		{
			return;
		}
		// Needs at least 10 levels left: at level 92 only 8 remain, so the ten-step is refused
		// with a dialog.
		if (LimMaxLv - curEleLv < 10) 
		{
			GTUIManager.Instance.OpenDialog (GTUIManager.DialogType.AutoClose, "升级溢出最大等级！");
			return;
		}
		curSelectBtn = addTenLvsBtn;
		ShowBtnAph (curSelectBtn);
	}

	protected override void OnClickFiftyLvUpBtn ()
	{
		if (curSelectBtn == addFiftyLvBtn) 
		{
			return;
		}
		if (LimMaxLv - curEleLv < 50) 
		{
			GTUIManager.Instance.OpenDialog (GTUIManager.DialogType.AutoClose, "升级溢出最大等级！");
			return;
		}
		curSelectBtn = addFiftyLvBtn;
		ShowBtnAph (curSelectBtn);
	}

	protected override void OnClickMaxLvUpBtn ()
	{
		if (curSelectBtn == addMaxLvBtn) 
		{
			return;
		}
		if (LimMaxLv - curEleLv <= 0) 
		{
			return;
		}
		curSelectBtn = addMaxLvBtn;
		ShowBtnAph (curSelectBtn);
	}

	protected override void ShowSwitchUIChanges ()
	{
		// The selection is decided by the button GameObject's name, so the buttons must be named
		// "1", "10", "50" and "max".
		switch (curSelectBtn.name) 
		{
		case "1":
			money.text = dataTest.ToString ();
			// The price turns red when the coins fall short.
			money.color = CoinsControl.GetInstance().totalCoinsNum >= dataTest ? Color.white : Color.red;
			curNeedUpLv = 1;
			break;
		case "10":
			money.text = (10 * dataTest) .ToString ();
			money.color = CoinsControl.GetInstance().totalCoinsNum >=10 * dataTest ? Color.white : Color.red;
			curNeedUpLv = 10;
			break;
		case "50":
			money.text = (50 * dataTest) .ToString ();

			money.color = CoinsControl.GetInstance().totalCoinsNum >= 50 * dataTest ? Color.white : Color.red;
			curNeedUpLv = 50;
			break;
		case "max":
			// Max buys as many levels as the coins afford, at least 1 and at most the remaining
			// levels. Example: 2350 coins at level 95 afford 23, clamped to 5 and priced at 500;
			// 50 coins afford 0, raised to 1 and shown red at 100.
			curCanGetLv = CoinsControl.GetInstance ().totalCoinsNum / dataTest;
			if (curCanGetLv == 0) 
			{
				curCanGetLv = 1;
			} 
			else if (curCanGetLv > 0) 
			{
				curCanGetLv = curCanGetLv + curEleLv >= LimMaxLv ? LimMaxLv - curEleLv : curCanGetLv;	
			}
			curNeedUpLv = curCanGetLv;

			money.text = (curCanGetLv * dataTest).ToString();
			money.color = CoinsControl.GetInstance().totalCoinsNum >= curCanGetLv * dataTest ? Color.white : Color.red;
			break;
		}

		lvText.GetComponent<Text> ().text = "X" + curNeedUpLv;
	}

	protected override void SendLvUpMsg ()
	{
		int totalLvMoney = curNeedUpLv * dataTest;

		// The cap is checked before the coins, so an over-cap selection reports overflow even when
		// coins are also short.
		if ((curNeedUpLv + curEleLv) > LimMaxLv) 
		{
			GTUIManager.Instance.OpenDialog (GTUIManager.DialogType.AutoClose, "升级溢出最大等级！");
			return;
		}

		if (totalLvMoney > CoinsControl.GetInstance().totalCoinsNum) 
		{
			GTUIManager.Instance.OpenDialog (GTUIManager.DialogType.AutoClose, "金币不足！");
			return;
		}
		// The local level changes before the message is sent; listeners receive the cost and the
		// number of levels.
		curEleLv += curNeedUpLv;
		InitName ();

		MsgDispather.Instance.SendMessage ("ElevatorLvUpMsg", totalLvMoney, curNeedUpLv);
		// Reaching the cap shows a notice and closes the window.
		if (curEleLv >= LimMaxLv) 
		{
			GTUIManager.Instance.OpenDialog (GTUIManager.DialogType.AutoClose, "已到最大等级！");
			CloseThisWin ();
		}
	}
	/// <summary>
	/// 收到消息刷新界面，例如金币数量发生变化,主角等级升级
	/// </summary>
	/// <param name="param">Parameter.</param>
	protected override void RecvMsgUIChange (object[] param)
	{
		// Re-prices the current selection so the cost and its red or white color follow the new
		// coin total.
		ShowSwitchUIChanges ();
	}
}
