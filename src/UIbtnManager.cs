/*
 * Runs the main mining screen's buttons. Start wires click handlers and copies the server-held
 * counters (level, coins, shake, daily collect, auto-sell and bonus) into local fields. Each click
 * sends a server request, and its callback updates the UI and opens a reward window. The shared
 * _curType code records which reward flow is running, and the later callbacks (CheckADCallBack,
 * CloseADCallBack, OnClickCloseRedPackWin, GetRedPackReturn) branch on it, so it must be set
 * before the request or window that leads to them. Four counters are kept in localData.txt. Update
 * drives the bonus timer and the acceleration timeout, and coroutines drive the fills and
 * countdowns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using BD;
using DG.Tweening;
using Umeng;
using TelnoTec;
using Gt;

public class UIbtnManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the most recently awakened manager wins. CheckADCallBack passes
    /// GetGoldReturn through this field, and DoubleGetGoldReturn reads openAD through it.
    /// </summary>
    public static UIbtnManager instance;

    [HideInInspector]
    public bool canShowBanner;

    /// <summary>
    /// Coin bonus pickup. InitUI hides it, BonusReturn shows it for an "AdditionCoin" result, and
    /// OnClickBonusGold hides it again.
    /// </summary>
    public Transform gold;
    /// <summary>
    /// Red-pack bonus pickup. InitUI hides it, BonusReturn shows it for an "AdditionRed" result,
    /// and OnClickBonusRed hides it again.
    /// </summary>
    public Transform red;
    public Transform addSpeedBtn;
    public Transform addLevelBtn;
    public Transform playingBtn;
    /// <summary>
    /// Its Image fillAmount is the displayed house fill from 0 to 1. OnClickAddSpeed reads this
    /// displayed value to decide crit chances; it does not read initProgressValue.
    /// </summary>
    public Transform housePress;
    public Transform sellHouseTra;
    public Transform everyDayGoldBtn;
    public Transform shakeBtn;
    public Transform autoSellBtn;
    public Transform yestodayBtn;
    public Transform shareBtn;
    public Transform personCenterBtn;
    public Transform groupBtn;
    public Transform hlddBtn;
    /// <summary>
    /// Visible only while GameManager holds unreceived red packs. Its child "times/num" shows how
    /// many remain.
    /// </summary>
    public Transform unReciveRedPackBtn;
    /// <summary>
    /// Mirrored into _openAD in Start. When it is off, DoubleGetGoldReturn skips the rewarded ad
    /// and asks the server to check the ad code directly.
    /// </summary>
    [SerializeField]
    public Toggle tg;
    public Text levelUpShowMoney;
    public Image lvlPress;
    /// <summary>
    /// Timestamp from TimeManager.GetNowTimeInt for the last rewarded-ad request.
    /// OnClickAutoSellBtn measures the IncentiveVideosInterval cooldown against it, and it is
    /// persisted through SaveLocalData.
    /// </summary>
    [HideInInspector]
    public int curRequestExpressRewardAdTimes;

    /// <summary>
    /// Acceleration time left. Each tap on the speed button resets it to 1, and Update counts it
    /// down by frame time.
    /// </summary>
    private float addContinueConstTimes = 1f;

    private bool addSpeeding;
    /// <summary>
    /// States of the auto-sell button. CanPress is idle, HasPress counts down an active auto-sell,
    /// and CDPress counts down the cooldown. None is only the field default until InitAutoSellBtn
    /// runs.
    /// </summary>
    private enum AutoSellBtnState
    {
        None = 0,
        CanPress = 1,
        HasPress = 2,
        CDPress = 3
    }

    /// <summary>
    /// The MiningConfig row whose MineFieldLevel equals curLevel. It supplies UpgradeCosts and
    /// NotEnoughCoin, and is reloaded in InitgcfData and LevelUpReturn. List.Find yields null when
    /// no row matches.
    /// </summary>
    private GameConfigData_data curLevelgcfData;
    private int curLevel;

    /// <summary>
    /// The default of 20 is replaced from the "IncentiveVideosInterval" constant in InitgcfData.
    /// </summary>
    [HideInInspector]
    public int IncentiveVideosInterval = 20;

    /// <summary>
    /// Taken from userData.created_at. InitUI subtracts it from localTimes to pick the starting
    /// house fill.
    /// </summary>
    private int loginTimes;
    private int localTimes;
    /// <summary>
    /// Logical house fill in quarter steps from 0 to 1. It is separate from the displayed
    /// fillAmount, which ShowHousePress animates toward it.
    /// </summary>
    private float initProgressValue;

    /// <summary>
    /// Local copy of the player's gold, overwritten from each server response that carries a gold
    /// value.
    /// </summary>
    private int curUserCoins;

    /// <summary>
    /// Start point of the coin burst when CloseGoldTabWinBack gets a type other than 1 or 3.
    /// </summary>
    private Vector3 coinsOriPos = new Vector3(0, 300, 0);

    /// <summary>
    /// Length of the daily-gold cooldown from "CollectCoinsCooling". ShowFillImage copies it into
    /// curDayGoldCDTimes and counts that value down by frame time.
    /// </summary>
    private int everyDayGoldCDTimes;
    private float curDayGoldCDTimes;
    /// <summary>
    /// Collections left today. It starts from userData and is refreshed from each daily-gold
    /// response; at zero the button is masked.
    /// </summary>
    private int curDayGoldLimTimes;
    private int totalDayGoldTimes;
    /// <summary>
    /// Sum of the "RedPacketNum" and "CoinPacketNum" constants. It is used only to report how many
    /// bonuses have been used.
    /// </summary>
    private int totalBoundsTimes;

    /// <summary>
    /// Daily-gold taps counted so far, persisted in localData. Every CollectCoinsClicks-th tap
    /// requests gold, and every CollectCoinsCoolingN-th tap triggers a cooldown first.
    /// </summary>
    private int curOnclikDayBtnTimes;
    /// <summary>
    /// Marks that the cooldown for the current multiple of CollectCoinsCoolingN has already run. It
    /// is persisted so a restart does not trigger the same cooldown again.
    /// </summary>
    private bool hasShowCD;

    /// <summary>
    /// Auto-sell cooldown in seconds: "AutomaticSaleInterval" times 60. For example, a constant of
    /// 5 gives a 300-tick ShowStateTimes countdown.
    /// </summary>
    private int autoSellCDTimes;
    /// <summary>
    /// Auto-sell duration passed as leftTimes whenever a new auto-sell starts in HasPress.
    /// </summary>
    private int autoMaticTimes;

    private bool isFristLogin = true;
    private string lastLoginTime = string.Empty;

    public LocalData localData;

    /// <summary>
    /// Taps needed per daily-gold request. It is used as a modulus, so the constant must not be
    /// zero.
    /// </summary>
    private int CollectCoinsClicks;

    /// <summary>
    /// Taps between forced cooldowns. It is also used as a modulus and must not be zero.
    /// </summary>
    private int CollectCoinsCoolingN;

    /// <summary>
    /// Shakes left today. It comes from userData at start and from each shake response.
    /// </summary>
    private int shakeRemainingTimes;
    private int totalShakeTimes;
    /// <summary>
    /// Bonus requests still allowed. Any value above zero arms the Update timer.
    /// </summary>
    private int AdditionTimes;
    /// <summary>
    /// Seconds of frame time between bonus requests, from the "BonusInterval" constant.
    /// </summary>
    private int BonusInterval;
    private float curBonus;
    /// <summary>
    /// Arms the bonus timer in Update. Update clears it when it fires, and it is re-armed by a
    /// bonus click or by an "AdditionEmpty" result.
    /// </summary>
    private bool needRequestAddition;
    /// <summary>
    /// The "bg" child of everyDayGoldBtn and its "progress" child. ShowPress shows them for one
    /// second after each tap.
    /// </summary>
    private Transform progressBg;
    private Transform progress;

    private float curWaitingTime;
    private bool timingBeginsWaitingTime;
    private int waitingTimeMin;
    private int waitingTimeSec;
    private Button waitingBtn;
    private int curWaitingIndex = 1;
    private Text waitingTimeTxt;
    private Button freeAccelerateBtn;
    public bool isFirstFree;
    public string freeAccelerateCode = string.Empty;
    public int freeAccelerateTime;
    public int videosMoneysCount;
    public int videosMoneyTimestamp;
    /// <summary>
    /// Ad code kept for flow 7 by DoubleGetGoldReturn. CloseADCallBack and CheckADCallBack use it
    /// in place of curExpressRewardAdData.code.
    /// </summary>
    string curEnoughCode = string.Empty;
    private float curVideosMoneyTime;
    private Button videoMoneyBtn;
    private bool beginsVideosMoney;
    private Text videoMoneyText;
    private Button taskProgressBtn;
    /// <summary>
    /// Reward flow code. This class sets 2 (shake coins), 3 (bonus gold), 4 (bonus red pack), 9
    /// (level up), 10 (shake red pack), 11 (auto-sell ad) and 12 (unreceived red pack). Flow 7 is
    /// only tested here.
    /// </summary>
    private int _curType;
    private bool _openAD;

    public int curType
    {
        get
        {
            return _curType;
        }
        set
        {
            _curType = value;
        }
    }

    public bool openAD
    {
        get
        {
            return _openAD;
        }
    }

    /// <summary>
    /// Sets the static instance in Awake, which runs before any Start, so other scripts can use it
    /// from their own Start.
    /// </summary>
    private void Awake()
    {
        instance = this;
    }
    
    /// <summary>
    /// Shows pro and raises its "progress" child's fill by frame time from 0 until it passes 1,
    /// which takes about a second, then hides pro.
    /// </summary>
    private IEnumerator ShowProgress(Transform pro)
    {
        float temp = 0f;
        pro.gameObject.SetActive(true);
        pro.Find("progress").GetComponent<Image>().fillAmount = temp;
        while (temp <= 1f)
        {
            yield return null;
            temp += Time.deltaTime;
            pro.Find("progress").GetComponent<Image>().fillAmount = temp;
        }
        pro.gameObject.SetActive(false);
    }

    public void ShowGetMineal()
    {

    }

    /// <summary>
    /// Each call adds a quarter to the logical fill and animates toward it, so four calls from 0
    /// reach full. Once full, later calls only refresh the sell button, which sells at once during
    /// auto-sell.
    /// </summary>
    public void ShowGoToHouse()
    {
        if(initProgressValue >= 1)
        {
            UpdateSellBtnShow(true);
        }
        else
        {
            initProgressValue += 0.25f;
            StartCoroutine(ShowHousePress(initProgressValue));
        }
    }

    /// <summary>
    /// Animates the displayed fill upward at one unit per second toward value, capped at 1; for
    /// example, going from 0.25 to 0.5 takes about a quarter second. It then shows or hides the
    /// sell button by whether the target is full.
    /// </summary>
    IEnumerator ShowHousePress(float value)
    {
        if(value > 1)
        {
            value = 1;
        }
        float temp = housePress.GetComponent<Image>().fillAmount;
        // If the displayed fill is already full, the coroutine ends without touching the sell
        // button.
        if (temp >= 1f)
        {
            Debug.LogError("erro is There！！！——————dev");
            yield break;
        }
        while (temp <= value)
        {
            yield return null;
            temp += Time.deltaTime;
            housePress.GetComponent<Image>().fillAmount = temp;
        }
        UpdateSellBtnShow(value >= 1f);
    }

    /// <summary>
    /// InitData must run before InitUI, because InitUI reads curLevel, curLevelgcfData, loginTimes,
    /// localTimes and localData.
    /// </summary>
    private void Start()
    {
        InitData();
        InitUI();
        // Copies the toggle's current state once, then follows every later change through the
        // listener.
        _openAD = tg.isOn;
        tg.onValueChanged.AddListener((bool ison) => { _openAD = ison; });
    }

    /// <summary>
    /// Records a new ad-request timestamp and writes it to disk together with the daily-gold tap
    /// count and cooldown flag.
    /// </summary>
    public void SaveExpressRewardTimes(int time)
    {
        curRequestExpressRewardAdTimes = time;
        SaveLocalData(curRequestExpressRewardAdTimes, curOnclikDayBtnTimes, hasShowCD);
    }

    /// <summary>
    /// Only deactivates the coin windows, unlike GetGoldReturn, which calls Close on them.
    /// </summary>
    public void SetWinsFalse()
    {
        GetCoinsWin win = GTUIManager.Instance.GetWindow<GetCoinsWin>();
        if (win != null)
        {
            win.gameObject.SetActive(false);
        }
        NotEnoughCoinsWin notEnoughWin = GTUIManager.Instance.GetWindow<NotEnoughCoinsWin>();
        if (notEnoughWin != null)
        {
            notEnoughWin.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Overwrites three fields and saves the whole localData object, so leftTimes and audioOnOff
    /// are written back unchanged.
    /// </summary>
    private void SaveLocalData(int expressTimes, int times, bool hasShow)
    {
        localData.lastRequestExpressRewardAdTimes = expressTimes;
        localData.everyDayGoldClickTimes = times;
        localData.hasShow = hasShow;
        UserDataPrefs.SaveSingData<LocalData>(localData, "localData.txt");
    }

    /// <summary>
    /// Loads localData.txt, or builds defaults when nothing is read, then copies the stored
    /// counters and the server user data into fields. It reads the config constants and finally
    /// starts the async dividend request.
    /// </summary>
    private void InitData()
    {
        localData = UserDataPrefs.ReadSingleData<LocalData>("localData.txt");
        if(localData == null)
        {
            localData = new LocalData();

            localData.lastRequestExpressRewardAdTimes = 0;
            localData.everyDayGoldClickTimes = 0;
            localData.hasShow = false;
            localData.leftTimes = 0;
            localData.audioOnOff = true;
        }

        AudioManager.GetInstance().ChangeMainAudio(localData.audioOnOff);

        curRequestExpressRewardAdTimes = localData.lastRequestExpressRewardAdTimes;
        curOnclikDayBtnTimes = localData.everyDayGoldClickTimes;
        hasShowCD = localData.hasShow;
        // Writes the values straight back, so the file exists even on a first run.
        SaveLocalData(curRequestExpressRewardAdTimes, curOnclikDayBtnTimes, hasShowCD);
        loginTimes = GameManager.GetInstance().userData.created_at;

        shakeRemainingTimes = GameManager.GetInstance().userData.ShakeTimes;

        AdditionTimes = GameManager.GetInstance().userData.AdditionTimes;

        needRequestAddition = AdditionTimes > 0;
        curDayGoldLimTimes = GameManager.GetInstance().userData.CollectCoinsTimes;
        localTimes = TimeManager.GetNowTimeInt();
        // InitgcfData reads userData.level itself, so curLevel is valid as soon as it returns.
        InitgcfData();

        // Asynchronous. InitYestodayInfo fills yesterday's income when the response arrives,
        // possibly after InitUI has run.
        SeverAPI.Instance.RequestDividendDetails(InitYestodayInfo);
    }

    /// <summary>
    /// Splits YesterdayPreIncome divided by 1000 into a whole part ("value") and a fractional part
    /// ("value1"). For 12345, temp is 12.345 and value1 shows ".345". For 12000, temp prints
    /// without a dot, so value1 falls back to ".00".
    /// </summary>
    private void InitYestodayInfo(RequestCallBackData data)
    {
        if(data.result)
        {
            yestodayBtn.Find("value").GetComponent<Text>().text = (GameManager.GetInstance().curRedMineData.YesterdayPreIncome / 1000).ToString();
            float temp = GameManager.GetInstance().curRedMineData.YesterdayPreIncome / 1000f;
            yestodayBtn.Find("value1").GetComponent<Text>().text = temp.ToString().Contains(".") ? temp.ToString().Substring(temp.ToString().IndexOf('.')) : ".00";
        }
        else
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, data.msg, null);
        }

    }

    /// <summary>
    /// Timestamp of the last accepted tap, used for a two-unit debounce.
    /// </summary>
    int lastClickYestodayBtnTimes;
    private void OnClickYestodayBtn()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");
        // The click sound plays before this check, so ignored taps still make a sound.
        if (TimeManager.GetNowTimeInt() - lastClickYestodayBtnTimes < 2)
        {
            return;
        }
        lastClickYestodayBtnTimes = TimeManager.GetNowTimeInt();
        // The banner is removed while the dividend window is open; CloseDvdMineWin brings it back.
        CloseBanner();
        SeverAPI.Instance.RequestDividendDetails(ShowRedMineWin);
    }

    public void OpenWinCallBack(GTWindow win)
    {
        OpenBanner();
    }
    
    /// <summary>
    /// On success it refreshes the button text from the same response, then opens the dividend
    /// window with curRedMineData and registers a close listener.
    /// </summary>
    private void ShowRedMineWin(RequestCallBackData data)
    {
        if (data.result)
        {
            InitYestodayInfo(data);
            GTUIManager.Instance.OpenWindow(typeof(DvdMineWin), "Prefabs/UI/DividendMineWin", false, null, GameManager.GetInstance().curRedMineData);
            GTUIManager.Instance.RegisterWindowCloseListener(typeof(DvdMineWin).Name, CloseDvdMineWin);
        }
        else
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, data.msg, null);
        }
    }

    /// <summary>
    /// The listener removes itself, so each opening leaves exactly one registration. It then
    /// restores the banner after a short delay.
    /// </summary>
    private void CloseDvdMineWin(GTWindow win)
    {
        GTUIManager.Instance.UnRegisterWindowCloseListener(typeof(DvdMineWin).Name, CloseDvdMineWin);
        StartCoroutine(ReturnOpenBanner());
    }

    private void ClosePersonWin(GTWindow win)
    {
        GTUIManager.Instance.UnRegisterWindowCloseListener(typeof(personCenterWin).Name, ClosePersonWin);
        StartCoroutine(ReturnOpenBanner());
    }

    private void CloseDigClubWin(GTWindow win)
    {
        GTUIManager.Instance.UnRegisterWindowCloseListener(typeof(DigClubWin).Name, CloseDigClubWin);
        StartCoroutine(ReturnOpenBanner());
    }
    private void CloseArchiveWin(GTWindow win)
    {
        GTUIManager.Instance.UnRegisterWindowCloseListener(typeof(ArchiveWin).Name, CloseArchiveWin);
        StartCoroutine(ReturnOpenBanner());
    }
    private void ClosePlayWin(GTWindow win)
    {
        GTUIManager.Instance.UnRegisterWindowCloseListener(typeof(PlayingWin).Name, ClosePlayWin);
        StartCoroutine(ReturnOpenBanner());
    }

    /// <summary>
    /// Waits 0.1 s of scaled time before showing the banner again.
    /// </summary>
    IEnumerator ReturnOpenBanner()
    {
        yield return new WaitForSeconds(0.1f);
        OpenBanner();
    }


    /// <summary>
    /// Binds every button, sets up the auto-sell state, and works out the starting house fill from
    /// the time since created_at. It then syncs the level display and starts the infinite fade
    /// tweens.
    /// </summary>
    private void InitUI()
    {
        progressBg = everyDayGoldBtn.Find("bg");
        progress = progressBg.Find("progress");
        autoSellBtn.GetComponent<Button>().onClick.AddListener(OnClickAutoSellBtn);
        InitAutoSellBtn();
        shakeBtn.GetComponent<Button>().onClick.AddListener(OnClickShakeBtn);
        everyDayGoldBtn.GetComponent<Button>().onClick.AddListener(OnClickEveryDayGold);
        addSpeedBtn.GetComponent<Button>().onClick.AddListener(OnClickAddSpeed);
        addLevelBtn.GetComponent<Button>().onClick.AddListener(OnClickAddLevel);
        UpdateShowLv();
        playingBtn.GetComponent<Button>().onClick.AddListener(OnClickPlaying);
        sellHouseTra.Find("btn").GetComponent<Button>().onClick.AddListener(OnClickSellCoins);
        yestodayBtn.GetComponent<Button>().onClick.AddListener(OnClickYestodayBtn);
        shareBtn.GetComponent<Button>().onClick.AddListener(OnClickShareBtn);
        personCenterBtn.GetComponent<Button>().onClick.AddListener(OnClickPersonCenter);
        UpdataPcBtnShow();
        groupBtn.GetComponent<Button>().onClick.AddListener(OnClickGroup);
        hlddBtn.GetComponent<Button>().onClick.AddListener(OnClickHlddBtn);
        red.gameObject.SetActive(false);
        red.Find("goldCoin").GetComponent<Button>().onClick.AddListener(OnClickBonusRed);
        gold.gameObject.SetActive(false);
        gold.Find("goldCoin").GetComponent<Button>().onClick.AddListener(OnClickBonusGold);

        // Maps the elapsed time onto quarter steps: under 6 gives 0, 6–11 gives 0.25, 12–17 gives
        // 0.5, 18–23 gives 0.75, and 24 or more gives full. For example, loginTimes 1000 and
        // localTimes 1013 give 13, which gives 0.5.
        int offlineTimes = localTimes - loginTimes;

        // A zero created_at or level 1 starts the house full, so the sell button is offered at
        // once.
        if (loginTimes == 0 || curLevel == 1)
        {
            initProgressValue = 1f;
        }
        else if (offlineTimes < 6)
        {
            initProgressValue = 0f;
        }
        else if(offlineTimes >= 6 && offlineTimes < 12)
        {
            initProgressValue = 0.25f;
        }
        else if (offlineTimes >= 12 && offlineTimes < 18)
        {
            initProgressValue = 0.5f;
        }
        else if(offlineTimes >= 18 && offlineTimes < 24)
        {
            initProgressValue = 0.75f;
        }
        else if(offlineTimes >= 24)
        {
            initProgressValue = 1f;
        }
        housePress.GetComponent<Image>().fillAmount = initProgressValue;
        curUserCoins = GameManager.GetInstance().userData.gold;
        UpdateLevelUpShowNum();
        // A full start during auto-sell sells immediately through UpdateSellBtnShow.
        UpdateSellBtnShow(initProgressValue >= 1);
        OpenAddSpeedBtnColorChange();
        UpdateLvAdBuf();

        SendInquire();
    }

    #region 唯一激励视频领取
    /// <summary>
    /// In this class it runs only from InitUI, so InquireRedCallBack adds its click listener at
    /// most once.
    /// </summary>
    private void SendInquire()
    {
        SeverAPI.Instance.RequestInquireRedPackCode(InquireRedCallBack);
    }

    /// <summary>
    /// Shows the button and its count while any unreceived red packs remain.
    /// </summary>
    private void UpdateShowUnReciveBtn()
    {
        unReciveRedPackBtn.gameObject.SetActive(GameManager.GetInstance().curUnreceivedRedPackDatas.Count > 0);
        unReciveRedPackBtn.Find("times/num").GetComponent<Text>().text = GameManager.GetInstance().curUnreceivedRedPackDatas.Count.ToString();
    }

    private void InquireRedCallBack(bool result)
    {
        unReciveRedPackBtn.gameObject.SetActive(result);
        if (result)
        {
            UpdateShowUnReciveBtn();
            unReciveRedPackBtn.GetComponent<Button>().onClick.AddListener(OnClickUnReciveBtn);
        }
    }

    bool clickUnReciveBtn;
    /// <summary>
    /// Opens GetRedPack for the first queued code and removes that code. The button is visible only
    /// while the list has entries, which keeps temp[0] valid.
    /// </summary>
    private void OnClickUnReciveBtn()
    {
        clickUnReciveBtn = true;
        AudioManager.GetInstance().PlaySound("ClickBtn");
        _curType = 12;
        List<UnreceivedRedPackData> temp = GameManager.GetInstance().curUnreceivedRedPackDatas;
        GTUIManager.Instance.OpenWindow(typeof(GetRedPack), "Prefabs/GetRedPack", false, null, temp[0].code);
        temp.RemoveAt(0);
        UpdateShowUnReciveBtn();
    }

    #endregion

    private void UpdateShowLv()
    {
        addLevelBtn.transform.Find("lv").GetComponent<Text>().text = "Lv." + curLevel;
    }

    /// <summary>
    /// Loads the head sprite for the current level stage and shows amount divided by 100; for
    /// example, 1234 displays 12.34.
    /// </summary>
    public void UpdataPcBtnShow()
    {
        int index = GameManager.GetInstance().getUserLevelStage();
        personCenterBtn.transform.Find("head").GetComponent<Image>().sprite = ResourceManager.Instance.ResourceLoad<Sprite>("Icon/main/head/" + index);
        personCenterBtn.transform.Find("head").GetComponent<Image>().SetNativeSize();
        personCenterBtn.transform.Find("num").GetComponent<Text>().text = (GameManager.GetInstance().userData.amount / 100f).ToString();
    }

    /// <summary>
    /// The "buf" marker is active only when curUserCoins covers the current UpgradeCosts.
    /// </summary>
    private void UpdateLvAdBuf()
    {
        bool temp = curUserCoins >= curLevelgcfData.UpgradeCosts;

        Transform tra = addLevelBtn.transform.Find("buf");
        tra.gameObject.SetActive(temp);
    }

    #region 自动出售金币
    
    /// <summary>
    /// Picks the starting auto-sell state. With free uses left, it resumes a saved countdown or
    /// starts idle. Otherwise it checks, in order, the server auto-sell time, the server cooldown,
    /// the saved countdown, and finally idle.
    /// </summary>
    private void InitAutoSellBtn()
    {
        if(GameManager.GetInstance().userData.AutomaticSale > 0)
        {
            // hasFree decides whether each countdown second is saved; thisTimesFree makes the
            // auto-sell end in CanPress instead of a cooldown.
            hasFree = true;
            thisTimesFree = true;
            if (localData.leftTimes > 0)
            {
                ChangeState(AutoSellBtnState.HasPress, localData.leftTimes);
            }
            else
            {
                ChangeState(AutoSellBtnState.CanPress, 0);
            }
        }
        else
        {
            hasFree = false;
            thisTimesFree = false;
            if(GameManager.GetInstance().userData.AutomaticTime > 0)
            {
                ChangeState(AutoSellBtnState.HasPress, GameManager.GetInstance().userData.AutomaticTime);
            }
            else if(GameManager.GetInstance().userData.AutomaticSaleInterval > 0)
            {
                ChangeState(AutoSellBtnState.CDPress, GameManager.GetInstance().userData.AutomaticSaleInterval);
            }
            else if(localData.leftTimes > 0)
            {
                ChangeState(AutoSellBtnState.HasPress, localData.leftTimes);
            }
            else
            {
                ChangeState(AutoSellBtnState.CanPress, 0);
            }
        }
    }

    /// <summary>
    /// Current button state. ShowStateTimes reads it when its countdown ends, so the transition
    /// follows the state at that moment, not the one it started with.
    /// </summary>
    private AutoSellBtnState curState;
    private bool hasFree;
    private bool thisTimesFree;
    /// <summary>
    /// Records the state, shows the auto-sell animation only in HasPress, and masks the button only
    /// in CDPress. HasPress and CDPress also start a countdown coroutine for leftTimes seconds. The
    /// badge shows the remaining free uses.
    /// </summary>
    private void ChangeState(AutoSellBtnState state, int leftTimes)
    {
        autoSellBtn.Find("times").gameObject.SetActive(GameManager.GetInstance().userData.AutomaticSale > 0);
        autoSellBtn.Find("times/num").GetComponent<Text>().text = GameManager.GetInstance().userData.AutomaticSale.ToString();

        if (state == AutoSellBtnState.CanPress)
        {
            curState = AutoSellBtnState.CanPress;
            sellHouseTra.transform.parent.Find("autoSellAnim").gameObject.SetActive(curState == AutoSellBtnState.HasPress);
            autoSellBtn.Find("show").GetComponent<Text>().text = string.Empty;

            autoSellBtn.Find("mask").gameObject.SetActive(false);
        }
        else if (state == AutoSellBtnState.HasPress)
        {
            curState = AutoSellBtnState.HasPress;
            sellHouseTra.transform.parent.Find("autoSellAnim").gameObject.SetActive(curState == AutoSellBtnState.HasPress);
            autoSellBtn.Find("mask").gameObject.SetActive(false);
            autoSellBtn.Find("show").GetComponent<Text>().text = UITools.ConversionDisplayTime(leftTimes);
            StartCoroutine(ShowStateTimes(autoSellBtn.Find("show").GetComponent<Text>(), leftTimes));
            // If the house is already full when auto-sell starts, this triggers a sale at once.
            UpdateSellBtnShow(initProgressValue >= 1);
        }
        else if (state == AutoSellBtnState.CDPress)
        {
            curState = AutoSellBtnState.CDPress;
            sellHouseTra.transform.parent.Find("autoSellAnim").gameObject.SetActive(curState == AutoSellBtnState.HasPress);
            autoSellBtn.Find("mask").gameObject.SetActive(true);
            autoSellBtn.Find("show").GetComponent<Text>().text = UITools.ConversionDisplayTime(leftTimes);
            StartCoroutine(ShowStateTimes(autoSellBtn.Find("show").GetComponent<Text>(), leftTimes));
        }
    }

    /// <summary>
    /// Saves the seconds left in localData.txt so a restart can resume the countdown.
    /// </summary>
    private void SaveLeftTimes(int times)
    {
        localData.leftTimes = times;
        UserDataPrefs.SaveSingData<LocalData>(localData, "localData.txt");
    }

    /// <summary>
    /// Decrements times once per accumulated second and redraws the text each time. For example, 3
    /// runs for about three seconds and shows 2, 1, 0. When it reaches zero, HasPress moves to
    /// CanPress or CDPress and CDPress moves to CanPress.
    /// </summary>
    private IEnumerator ShowStateTimes(Text txt, int times)
    {
        float tempTimes = 0f;
        while (times > 0)
        {
            yield return null;
            tempTimes += Time.deltaTime;
            if (tempTimes >= 1f)
            {
                times -= 1;
                // Resets to zero instead of subtracting one, so each frame's overshoot is dropped
                // and every step lasts at least one second.
                tempTimes = 0f;
                txt.text = UITools.ConversionDisplayTime(times);
                // Only free auto-sells save their remaining seconds on each tick.
                if(curState == AutoSellBtnState.HasPress && hasFree)
                {
                    SaveLeftTimes(times);
                }
            }
        }


        if (curState == AutoSellBtnState.HasPress)
        {
            if (thisTimesFree)
            {
                ChangeState(AutoSellBtnState.CanPress, 0);
            }
            else
            {
                ChangeState(AutoSellBtnState.CDPress, autoSellCDTimes);
            }
        }
        else if (curState == AutoSellBtnState.CDPress)
        {
            ChangeState(AutoSellBtnState.CanPress, 0);
        }
    }

    /// <summary>
    /// Values under 10000 print as they are. Larger values are divided by 10000 and get the 万
    /// suffix, with two decimals when a fraction remains. For example, 12345 gives "1.23万" and
    /// 20000 gives "2万".
    /// </summary>
    private string ChangeUnit(int money)
    {
        string result = string.Empty;
        if (money < 10000)
        {
            result = money.ToString();
        }
        else if (money >= 10000)
        {
            float temp = money / 10000f;
            result = temp.ToString().Contains(".") ? temp.ToString("#0.00") + "万" : temp.ToString() + "万";
        }

        return result;
    }


    /// <summary>
    /// Shows coins against upgrade cost and fills lvlPress by their ratio; for example, 500 of 2000
    /// gives 0.25. Image clamps any ratio above 1.
    /// </summary>
    private void UpdateLevelUpShowNum()
    {
        levelUpShowMoney.text = ChangeUnit(curUserCoins) + "/" + ChangeUnit(curLevelgcfData.UpgradeCosts);
        lvlPress.fillAmount = curUserCoins * 1.0f / curLevelgcfData.UpgradeCosts;
    }

    /// <summary>
    /// Each named constant must exist in SystemConstant, because .values is read straight from the
    /// Find result.
    /// </summary>
    public void InitgcfData()
    {
        curLevel = GameManager.GetInstance().userData.level;
        curLevelgcfData = GameManager.GetInstance().gcf.MiningConfig.Find((GameConfigData_data data) => { return data.MineFieldLevel == curLevel; });
        everyDayGoldCDTimes = GameManager.GetInstance().gcf.SystemConstant.Find((GameConfigSystemConstant data) => { return data.constant == "CollectCoinsCooling"; }).values;
        totalDayGoldTimes = GameManager.GetInstance().gcf.SystemConstant.Find((GameConfigSystemConstant data) => { return data.constant == "CollectCoinsTimes"; }).values;
        totalBoundsTimes = GameManager.GetInstance().gcf.SystemConstant.Find((GameConfigSystemConstant data) => { return data.constant == "RedPacketNum"; }).values + GameManager.GetInstance().gcf.SystemConstant.Find((GameConfigSystemConstant data) => { return data.constant == "CoinPacketNum"; }).values;
        CollectCoinsClicks = GameManager.GetInstance().gcf.SystemConstant.Find((GameConfigSystemConstant data) => { return data.constant == "CollectCoinsClicks"; }).values;
        CollectCoinsCoolingN = GameManager.GetInstance().gcf.SystemConstant.Find((GameConfigSystemConstant data) => { return data.constant == "CollectCoinsCoolingN"; }).values;
        BonusInterval = GameManager.GetInstance().gcf.SystemConstant.Find((GameConfigSystemConstant data) => { return data.constant == "BonusInterval"; }).values;
        autoSellCDTimes = GameManager.GetInstance().gcf.SystemConstant.Find((GameConfigSystemConstant data) => { return data.constant == "AutomaticSaleInterval"; }).values * 60;
        autoMaticTimes = GameManager.GetInstance().gcf.SystemConstant.Find((GameConfigSystemConstant data) => { return data.constant == "AutomaticTime"; }).values;
        IncentiveVideosInterval = GameManager.GetInstance().gcf.SystemConstant.Find((GameConfigSystemConstant data) => { return data.constant == "IncentiveVideosInterval"; }).values;
        totalShakeTimes = GameManager.GetInstance().gcf.SystemConstant.Find((GameConfigSystemConstant data) => { return data.constant == "ShakeTimes"; }).values;
    }

    /// <summary>
    /// Normally shows the sell button when show is true. During auto-sell the button stays hidden,
    /// and a full house instead plays the sound and sends the sell request directly.
    /// </summary>
    private void UpdateSellBtnShow(bool show)
    {
        sellHouseTra.gameObject.SetActive(show);
        if (curState == AutoSellBtnState.HasPress)
        {
            sellHouseTra.gameObject.SetActive(false);
            if (show)
            {
                AudioManager.GetInstance().PlaySound("SellGetCoins");
                SeverAPI.Instance.RequestSellData(SellReturn);
            }
        }
    }

    /// <summary>
    /// Starts three endless DOTween yoyo fades: the level marker and the speed text fade fully, and
    /// the sell button fades to 0.4. Each half cycle lasts 1 s, 1 s and 3 s respectively.
    /// </summary>
    private void OpenAddSpeedBtnColorChange()
    {
        addLevelBtn.Find("buf").GetComponent<Image>().DOFade(0, 1).SetLoops(-1, LoopType.Yoyo);
        sellHouseTra.GetComponent<Image>().DOFade(0.4f, 1).SetLoops(-1, LoopType.Yoyo);
        addSpeedBtn.Find("Text").GetComponent<Text>().DOFade(0, 3).SetLoops(-1, LoopType.Yoyo);
    }
    #endregion

    #region 每天获得一定金钱
    /// <summary>
    /// Starts the daily-gold cooldown, during which OnClickEveryDayGold shows the cooldown window
    /// instead.
    /// </summary>
    private void ShowDayGoldBtn()
    {
        StartCoroutine(ShowFillImage());
    }

    /// <summary>
    /// Releases the tap guard in both branches. On success it stores the remaining collections and
    /// reports the used count; for example, a total of 10 with 7 left reports "3". It masks the
    /// button at zero, then runs the coin burst from the daily button and refreshes the level
    /// display.
    /// </summary>
    private void DayGetGoldCallBack(bool sucess)
    {
        if(sucess)
        {
            onClick = false;
            curDayGoldLimTimes = GameManager.GetInstance().dayGetGoldReturnData.CollectCoinsTimes;
            Dictionary<string, string> dit = new Dictionary<string, string>();
            dit["times"] = (totalDayGoldTimes - curDayGoldLimTimes).ToString();
            Umeng.Analytics.Event("clickGold", dit);
            if (curDayGoldLimTimes <= 0)
            {
                everyDayGoldBtn.Find("mask").GetComponent<Image>().fillAmount = 1;
            }
            AudioManager.GetInstance().PlaySound("drawCoins");
            CloseGoldTabWinBack(3, GameManager.GetInstance().dayGetGoldReturnData.CollectCoins);
            curUserCoins = GameManager.GetInstance().dayGetGoldReturnData.gold;
            UpdateLevelUpShowNum();
            UpdateLvAdBuf();
        }
        else
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "领取失败！", null);
            onClick = false;
            return;
        }
    }
    #endregion

    /// <summary>
    /// Blocks a second auto-sell request until a callback or the cooldown dialog clears it.
    /// </summary>
    bool pressDownAutoBtn;
    /// <summary>
    /// HasPress and CDPress only show a dialog. CanPress starts a request when free uses exist or
    /// the ad cooldown has passed; otherwise it shows the seconds left.
    /// </summary>
    private void OnClickAutoSellBtn()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");

        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic["cooling"] = false.ToString();
        if (curState == AutoSellBtnState.HasPress)
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "自动出售中!", null);
        }
        else if (curState == AutoSellBtnState.CDPress)
        {
            dic["availableTimes"] = GameManager.GetInstance().userData.AutomaticSale.ToString();
            dic["cooling"] = true.ToString();
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "冷却中!", null);
            Umeng.Analytics.Event("mineralSell", dic);
        }
        else if (curState == AutoSellBtnState.CanPress)
        {
            if(pressDownAutoBtn)
            {
                return;
            }
            pressDownAutoBtn = true;

            if (hasFree)
            {
                SeverAPI.Instance.RequestAutoSellTimes(AutoSellTimesCallBack);
            }
            else if (TimeManager.GetNowTimeInt() - curRequestExpressRewardAdTimes >= IncentiveVideosInterval)
            {
                dic["availableTimes"] = GameManager.GetInstance().userData.AutomaticSale.ToString();
                Umeng.Analytics.Event("mineralSell", dic);
                SeverAPI.Instance.RequestAutoSellTimes(AutoSellTimesCallBack);
            }
            else
            {
                int temp = IncentiveVideosInterval - (TimeManager.GetNowTimeInt() - curRequestExpressRewardAdTimes);
                // Shows at least 1 even when the remainder rounds to zero or below.
                if (temp <= 1)
                {
                    temp = 1;
                }
                GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, string.Format("视频冷却中, 剩余时间{0}秒", temp), null);
                pressDownAutoBtn = false;
            }
        }
    }

    /// <summary>
    /// If AutomaticSale is zero or more, auto-sell starts at once. A negative value starts ad flow
    /// 11 with autoSellCode, and DoubleGetGoldReturn continues it. On failure the guard is
    /// released.
    /// </summary>
    private void AutoSellTimesCallBack(RequestCallBackData callBackData)
    {
        if (callBackData.result)
        {
            if (GameManager.GetInstance().userData.AutomaticSale >= 0)
            {
                ChangeState(AutoSellBtnState.HasPress, autoMaticTimes);
                thisTimesFree = true;
                pressDownAutoBtn = false;
            }
            else
            {
                thisTimesFree = false;
                _curType = 11;
                SeverAPI.Instance.RequestExpressRewardAd(11, GameManager.GetInstance().userData.autoSellCode, DoubleGetGoldReturn);
            }
        }
        else
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, callBackData.msg, null);
            pressDownAutoBtn = false;
        }
    }

    /// <summary>
    /// Set to 0 or 1 just before a feed ad opens; 1 marks the daily-gold flows.
    /// </summary>
    private int _feedAdtype;

    public int FeedAdtype
    {
        get
        {
            return _feedAdtype;
        }
        set
        {
            _feedAdtype = value;
        }
    }

    private int _bannertype;

    public int Bannertype
    {
        get
        {
            return _bannertype;
        }
        set
        {
            _bannertype = value;
        }
    }

    /// <summary>
    /// Set before each interstitial: 1 for the speed-button crit, 2 after the red-pack return
    /// window, 3 for a shake "ad" result.
    /// </summary>
    private int _chaPingType;

    public int ChaPingType
    {
        get
        {
            return _chaPingType;
        }
        set
        {
            _chaPingType = value;
        }
    }

    private int lastClickTimes;
    /// <summary>
    /// Taps within two units of the last accepted tap are ignored, after the click sound has
    /// played.
    /// </summary>
    private void OnClickShakeBtn()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");
        if(TimeManager.GetNowTimeInt() - lastClickTimes < 2)
        {
            return;
        }
        lastClickTimes = TimeManager.GetNowTimeInt();
        //摇一摇
        if (shakeRemainingTimes <= 0)
        {
            FeedAdtype = 0;
            OpenFeedAD();
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "今日次数已经用完！明日再来", (GTUIManager.DialogButton btn)=> { if(btn == GTUIManager.DialogButton.OK) { CloseFeedAd(); } });
            return;
        }
        SeverAPI.Instance.RequestShake(ShakeReturn);
    }

    int clickShareBtnTimes;

    /// <summary>
    /// Removes the banner; ClosePersonWin restores it when the window closes.
    /// </summary>
    private void OnClickPersonCenter()
    {
        CloseBanner();
        AudioManager.GetInstance().PlaySound("ClickBtn");
        GTUIManager.Instance.OpenWindow(typeof(personCenterWin), "Prefabs/UI/PersonCenter", false, null, null);
        GTUIManager.Instance.RegisterWindowCloseListener(typeof(personCenterWin).Name, ClosePersonWin);
    }

    private void OnClickGroup()
    {
        CloseBanner();
        AudioManager.GetInstance().PlaySound("ClickBtn");
        GTUIManager.Instance.OpenWindow(typeof(DigClubWin), "Prefabs/UI/DigClub", false, null, null);
        GTUIManager.Instance.RegisterWindowCloseListener(typeof(DigClubWin).Name, CloseDigClubWin);
    }

    private void OnClickHlddBtn()
    {
        CloseBanner();
        AudioManager.GetInstance().PlaySound("ClickBtn");
        GTUIManager.Instance.OpenWindow(typeof(ArchiveWin), "Prefabs/UI/ArchiveWin", false, null, curLevel);
        GTUIManager.Instance.RegisterWindowCloseListener(typeof(ArchiveWin).Name, CloseArchiveWin);
    }

    /// <summary>
    /// Debounced. Without a share id it fetches user info first and continues in ShareBack.
    /// Otherwise it appends "?invitorid=" and the id to share_url and shares to WeChat. An empty
    /// share_url sends nothing.
    /// </summary>
    private void OnClickShareBtn()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");
        if (TimeManager.GetNowTimeInt() - clickShareBtnTimes < 2)
        {
            return;
        }
        clickShareBtnTimes = TimeManager.GetNowTimeInt();

        Umeng.Analytics.Event("shareGames");

        if (GameManager.GetInstance().curPersonCenterUserInfo == null || string.IsNullOrEmpty(GameManager.GetInstance().curPersonCenterUserInfo.share_app_id))
        {
            SeverAPI.Instance.RequestUserInfo(ShareBack);
            return;
        }
        if (!string.IsNullOrEmpty(GameManager.GetInstance().curVersionData.share_url))
        {
            string url = GameManager.GetInstance().curVersionData.share_url + "?invitorid=" + GameManager.GetInstance().curPersonCenterUserInfo.share_app_id;
            TelnoTec.Social.DirectShare(Platform.WEIXIN, "闪金大亨邀你来拿红包哦!!", "", "闪金大亨", url, WXShareCallback);
        }

    }



    /// <summary>
    /// Repeats the share step once the user info request succeeds.
    /// </summary>
    private void ShareBack(RequestCallBackData data)
    {
        if (data.result)
        {
            if (!string.IsNullOrEmpty(GameManager.GetInstance().curVersionData.share_url))
            {
                string url = GameManager.GetInstance().curVersionData.share_url + "?invitorid=" + GameManager.GetInstance().curPersonCenterUserInfo.share_app_id;
                TelnoTec.Social.DirectShare(Platform.WEIXIN, "闪金大亨邀你来拿红包哦!!", "", "闪金大亨", url, WXShareCallback);
            }
        }
        else
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "请求个人数据失败，分享失败！", null);
        }

    }

    /// <summary>
    /// A null or empty code counts as success; any other code is shown in the failure message.
    /// </summary>
    void WXShareCallback(string code, string msg)
    {
        Debug.Log("WXShareCallback.");
        if (code != null && code.Length > 0)
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "分享失败!" + code, null);
        }
        else
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "分享成功!", null);
        }
    }

    private bool onClick;
    /// <summary>
    /// Checks in order: the cooldown is running, today's uses are spent, the forced cooldown for
    /// this tap count is due. Only then does it count the tap. The onClick guard stays set only
    /// while a gold request is pending.
    /// </summary>
    private void OnClickEveryDayGold()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");
        //防止出现双击量>1的情况出现
        if (onClick)
        {
            return;
        }
        onClick = true;

        if (curDayGoldCDTimes > 0)
        {
            FeedAdtype = 1;
            GTUIManager.Instance.OpenWindow(typeof(ShowCDWin), "Prefabs/UI/ShowCDWin", false, null, 1);
            OpenFeedAD();
            onClick = false;
            return;
        }
        if (curDayGoldLimTimes <= 0)
        {
            everyDayGoldBtn.Find("mask").GetComponent<Image>().fillAmount = 1;
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "今日次数已经用完，明日再来！", (GTUIManager.DialogButton btn) => { if (btn == GTUIManager.DialogButton.OK) { CloseFeedAd(); } }
);
            FeedAdtype = 1;
            OpenFeedAD();
            onClick = false;
            return;
        }

        // With CollectCoinsCoolingN 5, after five counted taps the next tap finds a count of 5,
        // starts the cooldown and sets hasShowCD without counting. After the cooldown, the next
        // tap counts to 6 and clears the flag.
        if(curOnclikDayBtnTimes % CollectCoinsCoolingN == 0 && !hasShowCD && curOnclikDayBtnTimes != 0)
        {
            GTUIManager.Instance.OpenWindow(typeof(ShowCDWin), "Prefabs/UI/ShowCDWin", false, null, 1);
            FeedAdtype = 1;
            OpenFeedAD();
            ShowDayGoldBtn();
            hasShowCD = true;
            SaveLocalData(curRequestExpressRewardAdTimes, curOnclikDayBtnTimes, hasShowCD);
            onClick = false;
            return;
        }
        curOnclikDayBtnTimes += 1;
        hasShowCD = false;
        StartCoroutine(ShowPress(curOnclikDayBtnTimes));
        SaveLocalData(curRequestExpressRewardAdTimes, curOnclikDayBtnTimes, hasShowCD);
        // With CollectCoinsClicks 3, taps 3, 6 and 9 send a request and leave onClick set until
        // DayGetGoldCallBack.
        if (curOnclikDayBtnTimes % CollectCoinsClicks == 0)
        {
            SeverAPI.Instance.RequestDayGetGold(DayGetGoldCallBack);
        }
        else
        {
            onClick = false;
        }
    }

    /// <summary>
    /// Fills by the count modulo CollectCoinsClicks; for example, 4 clicks and 6 taps give 2/4 =
    /// 0.5. Exact multiples show full. The bar hides after one second.
    /// </summary>
    private IEnumerator ShowPress(int times)
    {
        progressBg.gameObject.SetActive(true);
        if (times % CollectCoinsClicks == 0)
        {
            progress.GetComponent<Image>().fillAmount = 1;
        }
        else
        {
            float temp = times - (times / CollectCoinsClicks) * CollectCoinsClicks;
            progress.GetComponent<Image>().fillAmount = temp / CollectCoinsClicks;
        }
        yield return new WaitForSeconds(1f);
        progressBg.gameObject.SetActive(false);
    }

    private bool hasCrit;
    /// <summary>
    /// Each tap restarts a one-second acceleration window. While the displayed fill is at least
    /// 0.75 and below 1, with no auto-sell and no pending crit, there is a 10% crit chance:
    /// Range(1, 101) yields 1–100, and a roll of 10 or less hits.
    /// </summary>
    private void OnClickAddSpeed()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");
        addContinueConstTimes = 1f;
        addSpeeding = true;
        GetComponent<AnimatorControl>().AddSpeed();

        if (!hasCrit && curState != AutoSellBtnState.HasPress && housePress.GetComponent<Image>().fillAmount >= 0.75 && housePress.GetComponent<Image>().fillAmount < 1f)
        {
            //暴击
            int temp = UnityEngine.Random.Range(1, 101);
            if (temp <= 10)
            {
                // hasCrit stays true until a sell returns a ratio other than 1. Meanwhile
                // OnClickSellCoins sends "true" as the sell type and no further crit can roll.
                hasCrit = true;
                GTUIManager.Instance.OpenWindow(typeof(FeedAdWin), "Prefabs/UI/FeedADWin", false, null, 1);
                _chaPingType = 1;
                BDADS.Instance.LoadExpressInterstitialAd(CloseFeedAdCallBack);
            }
        }
    }

    /// <summary>
    /// Drains the mask from 1 to 0 over everyDayGoldCDTimes seconds of frame time. It ends with
    /// exact zeros, so overshoot below zero never shows.
    /// </summary>
    private IEnumerator ShowFillImage()
    {
        curDayGoldCDTimes = everyDayGoldCDTimes;
        everyDayGoldBtn.Find("mask").GetComponent<Image>().fillAmount = curDayGoldCDTimes / everyDayGoldCDTimes;
        while (curDayGoldCDTimes > 0)
        {
            yield return null;
            curDayGoldCDTimes -= Time.deltaTime;
            everyDayGoldBtn.Find("mask").GetComponent<Image>().fillAmount = curDayGoldCDTimes / everyDayGoldCDTimes;
        }
        curDayGoldCDTimes = 0;
        everyDayGoldBtn.Find("mask").GetComponent<Image>().fillAmount = 0;
    }

    private void OnClickPlaying()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");
        GTUIManager.Instance.OpenWindow(typeof(PlayingWin), "Prefabs/UI/PlayingMethod", false, null, null);
        GTUIManager.Instance.RegisterWindowCloseListener(typeof(PlayingWin).Name, ClosePlayWin);
    }

    private void Test111(GTWindow win)
    {
        Debug.LogError("OpenPlayingWin...................");
    }

    int clickAddlvBtnTimes;
    /// <summary>
    /// Debounced. It closes the guide overlay if a guide is running. Too few coins opens the
    /// shortfall window with NotEnoughCoin and a feed ad; otherwise it requests the level-up.
    /// </summary>
    private void OnClickAddLevel()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");
        if (TimeManager.GetNowTimeInt() - clickAddlvBtnTimes < 2)
        {
            return;
        }
        if (GuidesModel.instance.isInGuide)
        {
            GuideHollowWin guideWin = GTUIManager.Instance.GetWindow<GuideHollowWin>();
            if (guideWin != null)
            {
                guideWin.Close();
            }
        }

        // The timestamp is stored only after the guide check, but before either outcome, so a
        // shortfall tap also counts for the debounce.
        clickAddlvBtnTimes = TimeManager.GetNowTimeInt();
        int curLevelNeedCoin = curLevelgcfData.UpgradeCosts;
        if (curUserCoins < curLevelNeedCoin)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic["level"] = curLevel.ToString();
            Umeng.Analytics.Event("lackcoins", dic);

            int noCoinsCost = curLevelgcfData.NotEnoughCoin;
            GTUIManager.Instance.OpenWindow(typeof(NotEnoughCoinsWin), "Prefabs/UI/NetEnoughCoins", false, null, noCoinsCost);

            FeedAdtype = 0;
            OpenFeedAD();
            return;
        }
        SeverAPI.Instance.RequestLevelUp(LevelUpReturn);
    }

    public void CloseFeedAd()
    {
        BDADS.Instance.DestroyFeedAd();
    }

    public void OpenFeedAD()
    {
        BDADS.Instance.ShowExpressFeedAd(0, null);
    }

    public void OpenBanner()
    {
        BDADS.Instance.ShowExpressBannerAd(0, null);
    }

    public void CloseBanner()
    {
        BDADS.Instance.DestroyBannerAd();
    }

    int lastClickSellBtnTimes;

    /// <summary>
    /// Ignored within two units of the last accepted tap. It closes the guide overlay, refuses
    /// during auto-sell, and otherwise hides the button and sends the sell request.
    /// </summary>
    private void OnClickSellCoins()
    {
        if (TimeManager.GetNowTimeInt() - lastClickSellBtnTimes < 2)
        {
            return;
        }
        if (GuidesModel.instance.isInGuide)
        {
            GuideHollowWin guideWin = GTUIManager.Instance.GetWindow<GuideHollowWin>();
            if (guideWin != null)
            {
                guideWin.Close();
            }
        }
        lastClickSellBtnTimes = TimeManager.GetNowTimeInt();
        if(curState == AutoSellBtnState.HasPress)
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "已开启自动出售!", null);
            return;
        }

        sellHouseTra.gameObject.SetActive(false);
        // An empty string means a normal sale; "true" marks a pending crit.
        string sellType = hasCrit ? "true" : string.Empty;
        AudioManager.GetInstance().PlaySound("SellGetCoins");
        SeverAPI.Instance.RequestSellData(SellReturn, sellType);
    }

    /// <summary>
    /// Hides the pickup, re-arms the bonus timer if uses remain, and opens GetRedPack with the
    /// bonus Parameter under flow 4.
    /// </summary>
    private void OnClickBonusRed()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");
        red.gameObject.SetActive(false);

        _curType = 4;

        needRequestAddition = AdditionTimes > 0;
        curBonus = 0f;

        BonusReturnData temp = GameManager.GetInstance().curBonusReturnData;
        GTUIManager.Instance.OpenWindow(typeof(GetRedPack), "Prefabs/GetRedPack", false, null, temp.Parameter);

        Umeng.Analytics.Event("miningMoney");
    }

    /// <summary>
    /// Open callback of the GetRedPackReturn window. At guide step 6 it advances the guide instead
    /// of showing the interstitial.
    /// </summary>
    private void OpenInterAd(GTWindow win)
    {
        if (GuidesModel.instance.isInGuide && GuidesModel.instance.curIndex == 6)
        {
            GuidesModel.instance.StartNextGuide(6);
            return;
        }

        GTUIManager.Instance.OpenWindow(typeof(FeedAdWin), "Prefabs/UI/FeedADWin", false, null, 0);
        _chaPingType = 2;
        BDADS.Instance.LoadExpressInterstitialAd(CloseFeedAdCallBack);
    }

    /// <summary>
    /// Hides the pickup, re-arms the bonus timer, and opens the coin window with type 3, the bonus
    /// code and its income, together with a feed ad.
    /// </summary>
    private void OnClickBonusGold()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");
        gold.gameObject.SetActive(false);

        needRequestAddition = AdditionTimes > 0;
        curBonus = 0f;

        BonusReturnData temp = GameManager.GetInstance().curBonusReturnData;
        OpenGetGoldNeedData data = new OpenGetGoldNeedData();
        data.type = 3;
        _curType = 3;
        data.CollectCoinsCode = temp.Parameter;
        data.showMoney = temp.income;
        FeedAdtype = 0;
        GTUIManager.Instance.OpenWindow(typeof(GetCoinsWin), "Prefabs/LVUPSucess", false, null, data);

        Umeng.Analytics.Event("miningCoin");

        OpenFeedAD();
    }

    /// <summary>
    /// On success it empties the house and stores the new gold. Ratio 1 runs the coin burst from
    /// "rightHouse"; any other ratio opens the crit window and clears hasCrit. Failure only hides
    /// the button and shows a dialog.
    /// </summary>
    private void SellReturn(bool sucess)
    {
        if (sucess)
        {
            initProgressValue = 0f;
            housePress.GetComponent<Image>().fillAmount = initProgressValue;
            sellHouseTra.gameObject.SetActive(false);
            curUserCoins = GameManager.GetInstance().curSellData.gold;
            UpdateLvAdBuf();

            if (GameManager.GetInstance().curSellData.ratio == 1)
            {
                CloseGoldTabWinBack(1, GameManager.GetInstance().curSellData.income);
            }
            else
            {
                //暴击
                GTUIManager.Instance.OpenWindow(typeof(CritBonusWin), "Prefabs/UI/CritBonus", false, null, null);
                FeedAdtype = 0;
                OpenFeedAD();
                hasCrit = false;
            }
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic["multiple"] = GameManager.GetInstance().curSellData.ratio.ToString();
            dic["revenueDecline"] = GameManager.GetInstance().curSellData.fatigue.ToString();
            dic["times"] = GameManager.GetInstance().curSellData.time.ToString();
            Umeng.Analytics.Event("mineralSell", dic);
        }
        else
        {
            sellHouseTra.gameObject.SetActive(false);
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "出售过于频繁！稍后再试！", null);
        }
    }

    /// <summary>
    /// Removes itself, then continues as if the red-pack window had closed; flow 9 is still set, so
    /// the treasure box opens.
    /// </summary>
    private void CloseGetRedMineWin(GTWindow win)
    {
        GTUIManager.Instance.UnRegisterWindowCloseListener(typeof(GetRedMineWin).Name, CloseGetRedMineWin);
        OnClickCloseRedPackWin();
    }

    /// <summary>
    /// Sets flow 9 before opening the reward window, so the close and return handlers treat it as a
    /// level-up. It stores the new level in both places and reloads the config row and gold before
    /// refreshing the displays.
    /// </summary>
    private void LevelUpReturn(bool sucess)
    {
        if (sucess)
        {
            _curType = 9;
            if (GameManager.GetInstance().curLevelUpData.RedPackeMine == 1)
            {
                GTUIManager.Instance.OpenWindow(typeof(GetRedMineWin), "Prefabs/UI/GetRedMine", false, null, 1);
                GTUIManager.Instance.RegisterWindowCloseListener(typeof(GetRedMineWin).Name, CloseGetRedMineWin);

            }
            else
            {
                GTUIManager.Instance.OpenWindow(typeof(GetRedPack), "Prefabs/GetRedPack", false, null, GameManager.GetInstance().curLevelUpData.RedPacketCode);
            }
            curLevel = GameManager.GetInstance().curLevelUpData.level;
            GameManager.GetInstance().userData.level = curLevel;

            curLevelgcfData = GameManager.GetInstance().gcf.MiningConfig.Find((GameConfigData_data data) => { return data.MineFieldLevel == curLevel; });
            curUserCoins = GameManager.GetInstance().curLevelUpData.gold;

            Dictionary<string, string> appsLevelDt = new Dictionary<string, string>();
            appsLevelDt.Add("level", curLevel.ToString());
            AppsFlyer.trackRichEvent("Levelload", appsLevelDt);

            UpdataPcBtnShow();
            UpdateShowLv();
            UpdateLvAdBuf();
            
            // Below level 50 the animator display also changes; the count text is refreshed either
            // way.
            if(curLevel < 50)
            {
                GetComponent<AnimatorControl>().LevelUpUpdateShowAnimatorUI();
                UpdateLevelUpShowNum();
            }
            else
            {
                UpdateLevelUpShowNum();
            }
            
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic["level"] = curLevel.ToString();
            dic["dividend"] = GameManager.GetInstance().curLevelUpData.RedPackeMine == 1 ? "1" : "0";
            dic["upgrades"] = GameManager.GetInstance().curLevelUpData.UpgradeTime.ToString();
            Umeng.Analytics.Event("Levelload", dic);
        }
        else
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "升级消耗金币不足！", null);
        }
    }

    /// <summary>
    /// Stores the shakes left. "ShakeCoinsPro" opens the coin window as flow 2, "ShakeRedPacketPro"
    /// opens a red pack as flow 10, and "ad" shows an interstitial. Other types only send analytics
    /// with an empty rewardType.
    /// </summary>
    private void ShakeReturn(bool sucess)
    {
        string rewardType = string.Empty;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        if (sucess)
        {
            ShakeReturnData temp = GameManager.GetInstance().curShakeData;
            shakeRemainingTimes = temp.ShakeTimes;
            switch(temp.type)
            {
                case "ShakeCoinsPro":
                    OpenGetGoldNeedData data = new OpenGetGoldNeedData();
                    data.type = 2;
                    _curType = 2;
                    data.CollectCoinsCode = temp.Parameter;
                    data.showMoney = temp.income;
                    GTUIManager.Instance.OpenWindow(typeof(GetCoinsWin), "Prefabs/LVUPSucess", false, null, data);
                    FeedAdtype = 0;
                    OpenFeedAD();
                    rewardType = "Coin";
                    break;
                case "ShakeRedPacketPro":
                    _curType = 10;
                    GTUIManager.Instance.OpenWindow(typeof(GetRedPack), "Prefabs/GetRedPack", false, null, temp.Parameter);
                    rewardType = "money";
                    break;
                case "ad":
                    //插屏
                    rewardType = "InsertAD";
                    GTUIManager.Instance.OpenWindow(typeof(FeedAdWin), "Prefabs/UI/FeedADWin", false, null, 0);
                    _chaPingType = 3;
                    BDADS.Instance.LoadExpressInterstitialAd(CloseFeedAdCallBack);
                    break;
            }
            dic["rewardType"] = rewardType;
            // For example, 10 daily shakes with 6 left reports "4".
            dic["digTimes"] = (totalShakeTimes - shakeRemainingTimes).ToString();
            Umeng.Analytics.Event("digReward", dic);

        }
        else
        {
            // A failed shake is handled like running out of shakes.
            FeedAdtype = 0;
            OpenFeedAD();
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "今日次数已经用完！明日再来", (GTUIManager.DialogButton btn) => { if (btn == GTUIManager.DialogButton.OK) { CloseFeedAd(); } });
        }
    }

    /// <summary>
    /// Removes itself from BDADS.Instance.openADEvent, then closes the FeedAdWin opened alongside
    /// the interstitial, if it is still open.
    /// </summary>
    public void CloseFeedAdCallBack()
    {
        BDADS.Instance.openADEvent -= CloseFeedAdCallBack;
        FeedAdWin win = GTUIManager.Instance.GetWindow<FeedAdWin>();
        if (win != null)
        {
            win.CloseFeedAdWin();
        }
    }

    /// <summary>
    /// Stores the bonus uses left and reports the used count. "AdditionRed" or "AdditionCoin" shows
    /// one pickup, whose click re-arms the timer. "AdditionEmpty" re-arms it at once. Failure
    /// zeroes the uses, so a later click cannot re-arm it.
    /// </summary>
    private void BonusReturn(bool sucess)
    {
        if (sucess)
        {
            BonusReturnData temp = GameManager.GetInstance().curBonusReturnData;
            AdditionTimes = temp.AdditionTimes;
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic["times"] = (totalBoundsTimes - AdditionTimes).ToString();
            Umeng.Analytics.Event("miningPacket", dic);
            switch (temp.type)
            {
                case "AdditionRed":
                    red.gameObject.SetActive(true);
                    gold.gameObject.SetActive(false);
                    break;
                case "AdditionCoin":
                    gold.gameObject.SetActive(true);
                    red.gameObject.SetActive(false);
                    break;
                case "AdditionEmpty":
                    needRequestAddition = true;
                    curBonus = 0f;
                    break;
            }
        }
        else
        {
            AdditionTimes = 0;
        }
    }

    /// <summary>
    /// Closes the return window. For flow 9 it hides the banner and opens the treasure box with the
    /// level-up collect code. It always refreshes the head and balance.
    /// </summary>
    public void OnClickCloseRedPackWin()
    {
        GetRedPackReturn win = GTUIManager.Instance.GetWindow<GetRedPackReturn>();
        if (win != null)
        {
            win.Close();
        }
        if (_curType == 9)
        {
            CloseBanner();
            GTUIManager.Instance.OpenWindow(typeof(TreasureBoxWin), "Prefabs/UI/treasureBox", false, null, GameManager.GetInstance().curLevelUpData.CollectCoinsCode);
        }
        UpdataPcBtnShow();

    }

    /// <summary>
    /// Closes any open coin, shortfall and treasure windows first, whatever the result. Success
    /// then shows the collected amount and stores the new gold.
    /// </summary>
    public void GetGoldReturn(bool sucess)
    {
        GetCoinsWin win = GTUIManager.Instance.GetWindow<GetCoinsWin>();
        if(win != null)
        {
            win.Close();
        }
        NotEnoughCoinsWin notEnoughWin = GTUIManager.Instance.GetWindow<NotEnoughCoinsWin>();
        if (notEnoughWin != null)
        {
            notEnoughWin.Close();
        }
        TreasureBoxWin boxWin = GTUIManager.Instance.GetWindow<TreasureBoxWin>();
        if (boxWin != null)
        {
            boxWin.Close();
        }
        if (sucess)
        {
            GTUIManager.Instance.OpenWindow(typeof(GetCoinsTabWin), "Prefabs/UI/GetMoneyTab", false, null, GameManager.GetInstance().curGetGoldReturnData.CollectCoins);

            curUserCoins = GameManager.GetInstance().curGetGoldReturnData.gold;
            UpdateLvAdBuf();
        }
        else
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "CollectCoinsCode不正确!", null);
        }
    }
    /// <summary>
    /// Spawns nine coins at a start point: "rightHouse" for type 1, "dayBtn" for type 3, otherwise
    /// coinsOriPos. Each coin moves in 0.2 s to a point at radius 80–100 and angle a·i degrees,
    /// with a drawn as 30–60 per coin. It then flies in 0.7 s to 80 above addLevelBtn and is
    /// destroyed.
    /// </summary>
    public void CloseGoldTabWinBack(int type, int money)
    {
        Vector3 originalPos = Vector3.zero;
        originalPos = type == 1 ? transform.Find("rightHouse").localPosition : coinsOriPos;
        if (type == 3)
        {
            originalPos = transform.Find("dayBtn").localPosition;
        }
        for (int i = 0; i < 9; i++)
        {
            GameObject singleCoin = Instantiate(ResourceManager.Instance.ResourceLoad<GameObject>("Prefabs/UI/singleCoin"));
            singleCoin.transform.SetParent(transform);
            singleCoin.transform.SetAsLastSibling();
            singleCoin.transform.name = i.ToString();
            singleCoin.transform.localPosition = originalPos;
            singleCoin.transform.localScale = Vector3.one;
            float R = UnityEngine.Random.Range(80f, 100f);
            float a = UnityEngine.Random.Range(30f, 60f);
            // For example, i = 2, a = 45 and R = 90 give an angle of 90°, so the coin lands 90 to
            // the right of the start at the same height.
            float x = R * Mathf.Sin(a * i * Mathf.Deg2Rad) + originalPos.x;
            float y = R * Mathf.Cos(a * i * Mathf.Deg2Rad) + originalPos.y;

            singleCoin.transform.DOLocalMove(new Vector3(x, y, 0), 0.2f).SetEase(Ease.Linear).OnComplete(() =>
            {
                singleCoin.transform.DOLocalMove(new Vector3(addLevelBtn.localPosition.x, addLevelBtn.localPosition.y + 80), 0.7f).SetEase(Ease.InBack).OnComplete(() =>
                {
                    singleCoin.SetActive(false);
                    DestroyImmediate(singleCoin);
                });
            });
        }
        // The text starts after 1 s, just after the coins' 0.9 s flight ends.
        StartCoroutine(StartShowTxtDt(type, money));
    }

    /// <summary>
    /// Type 3 floats the amount from the daily button's "num" child; other types use the level
    /// button's "add" child. The coin count is refreshed afterwards.
    /// </summary>
    IEnumerator StartShowTxtDt(int type, int money)
    {
        yield return new WaitForSeconds(1f);
        Transform txt = type == 3 ? everyDayGoldBtn.Find("num") : addLevelBtn.Find("add");
        ShowTextDT(txt, money.ToString());
        UpdateLevelUpShowNum();
    }

    /// <summary>
    /// On a rewarded-ad load error it shows the message and releases the coin windows' and
    /// auto-sell press guards so the player can try again.
    /// </summary>
    private void LoadEXErroCallBack(string msg)
    {
        GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, msg, null);

        GetCoinsWin win = GTUIManager.Instance.GetWindow<GetCoinsWin>();
        NotEnoughCoinsWin notEnoughWin = GTUIManager.Instance.GetWindow<NotEnoughCoinsWin>();

        if (win != null)
        {
            win.pressDown = false;

        }
        if(notEnoughWin != null)
        {
            notEnoughWin.pressDown = false;
        }

        if(_curType == 11)
        {
            pressDownAutoBtn = false;
        }
    }
    /// <summary>
    /// After the server accepts the ad: flow 7 collects with curEnoughCode and "0", and flow 11
    /// starts auto-sell. Other flows collect with the open GetCoinsWin's code and "3", so that
    /// window must be open. On failure the windows close and the guards are released.
    /// </summary>
    private void CheckADCallBack(RequestCallBackData data)
    {
        if (data.result)
        {
            if (_curType == 7)
            {
                SeverAPI.Instance.RequestGetGold(curEnoughCode, "0", UIbtnManager.instance.GetGoldReturn);
                FeedAdtype = 0;
                OpenFeedAD();
            }
            else if (_curType == 11)
            {
                pressDownAutoBtn = false;
                ChangeState(AutoSellBtnState.HasPress, autoMaticTimes);
            }
            else
            {
                GetCoinsWin win = GTUIManager.Instance.GetWindow<GetCoinsWin>();
                SeverAPI.Instance.RequestGetGold(win.code, "3", UIbtnManager.instance.GetGoldReturn);
                FeedAdtype = 0;
                OpenFeedAD();
            }
        }
        else
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, data.msg, null);
            GetCoinsWin win = GTUIManager.Instance.GetWindow<GetCoinsWin>();
            if (win != null)
            {
                win.pressDown = false;
                win.Close();
            }
            NotEnoughCoinsWin notEnoughWin = GTUIManager.Instance.GetWindow<NotEnoughCoinsWin>();
            if (notEnoughWin != null)
            {
                notEnoughWin.pressDown = false;
                notEnoughWin.Close();
            }

            if (_curType == 11)
            {
                pressDownAutoBtn = false;
            }
        }
    }

    /// <summary>
    /// Runs when the rewarded ad closes. It removes itself from closeADEvent and asks the server to
    /// check the code kept for this flow.
    /// </summary>
    private void CloseADCallBack()
    {
        BDADS.Instance.closeADEvent -= CloseADCallBack;
        string code = string.Empty;
        if (_curType == 7)
        {
            code = curEnoughCode;
        }
        else
        {
            code = GameManager.GetInstance().curExpressRewardAdData.code;
        }
        SeverAPI.Instance.RequestCheckAD(code, CheckADCallBack);
    }

    /// <summary>
    /// On success it closes the feed ad and keeps the code for flow 7. It then either checks the
    /// code at once (toggle off) or loads the rewarded ad, whose error and close callbacks continue
    /// the flow. On failure it releases the press guards.
    /// </summary>
    public void DoubleGetGoldReturn(RequestCallBackData data)
    {
        if (data.result)
        {
            CloseFeedAd();
            //返回正常 打开广告
            ExpressRewardAdData temp = GameManager.GetInstance().curExpressRewardAdData;
            if (curType == 7)
            {
                curEnoughCode = temp.code;
            }
            string code = string.Empty;

            code = temp.code;
            if (!instance.openAD)
            {
                SeverAPI.Instance.RequestCheckAD(code, CheckADCallBack);
            }
            else
            {
                BDADS.Instance.LoadExpressRewardAd(temp.reward_name, temp.reward_amount, temp.user_id, temp.extra, LoadEXErroCallBack, CloseADCallBack);
            }
        }
        else
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, data.msg, null);
            GetCoinsWin win = GTUIManager.Instance.GetWindow<GetCoinsWin>();
            NotEnoughCoinsWin notEnoughWin = GTUIManager.Instance.GetWindow<NotEnoughCoinsWin>();
            if (win != null)
            {
                win.pressDown = false;
            }
            if(notEnoughWin != null)
            {
                notEnoughWin.pressDown = false;
            }

            if(_curType == 11)
            {
                pressDownAutoBtn = false;
            }
            
        }
    }

    /// <summary>
    /// Always closes GetRedPack. Success logs the level-up event for flow 9 and opens the return
    /// window with OpenInterAd. Failure at guide step 6 ends the guide; otherwise an OK dialog
    /// leads to OnClickCloseRedPackWin.
    /// </summary>
    public void GetRedPackReturn(bool sucess)
    {
        GetRedPack win = GTUIManager.Instance.GetWindow<GetRedPack>();
        if (win != null)
        {
            win.Close();
        }
        if (sucess)
        {
            if (curType == 9)
            {
                Dictionary<string, string> dit = new Dictionary<string, string>();
                dit["level"] = curLevel.ToString();
                TelnoTec.UmengGame.Event("upgrade_red", dit);
                AppsFlyer.trackRichEvent("upgrade_red", dit);
            }
            //打开拆红包有礼弹窗
            GTUIManager.Instance.OpenWindow(typeof(GetRedPackReturn), "Prefabs/GetRedPackReturn", false, OpenInterAd);
        }
        else
        {
            if (GuidesModel.instance.isInGuide && GuidesModel.instance.curIndex == 6)
            {
                GuidesModel.instance.GuidesEnd();
                return;
            }
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "红包不知名原因领取失败！", (GTUIManager.DialogButton btn) => { if (btn == GTUIManager.DialogButton.OK) { OnClickCloseRedPackWin(); } }
);
        }
    }

    /// <summary>
    /// Floats "+num" up 100 while it fades over 1 s. When done it restores position and color, so
    /// the same text object can be reused.
    /// </summary>
    private void ShowTextDT(Transform text, string num)
    {
        text.gameObject.SetActive(true);
        Vector3 oriPos = text.localPosition;
        Color oricolor = text.GetComponent<Text>().color;
        text.GetComponent<Text>().text = "+" + num;
        Tweener show = text.DOLocalMoveY(oriPos.y + 100, 1);
        show.SetEase(Ease.Linear);
        text.GetComponent<Text>().DOFade(0, 1).OnComplete(() =>
        {
            text.gameObject.SetActive(false);
            text.localPosition = oriPos;
            text.GetComponent<Text>().color = oricolor;
        });
    }

    /// <summary>
    /// Accumulates frame time for the bonus request and for the acceleration timeout.
    /// </summary>
    private void Update()
    {
        if (needRequestAddition)
        {
            curBonus += Time.deltaTime;
            // For example, with BonusInterval 30 a request fires after 30 s of accumulated frame
            // time. The timer stays off until BonusReturn or a pickup click re-arms it.
            if (curBonus >= BonusInterval)
            {
                curBonus = 0;
                needRequestAddition = false;
                SeverAPI.Instance.RequestBonus(BonusReturn);
            }
        }

        // While no acceleration is running, the else branch calls RegainSpeed every frame.
        if (addSpeeding && addContinueConstTimes > 0)
        {
            addContinueConstTimes -= Time.deltaTime;
            if (addContinueConstTimes <= 0)
            {
                addSpeeding = false;
                GetComponent<AnimatorControl>().RegainSpeed();
            }
        }
        else
        {
            GetComponent<AnimatorControl>().RegainSpeed();
        }
    }
}
