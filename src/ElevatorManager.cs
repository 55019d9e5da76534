/*
 * Runs a UI elevator whose box slides down a pipe to a point below its start and then back up;
 * each completed round trip moves the coins it carries into a warehouse total. Both totals live in
 * ElevatorData as strings, so every change is written back as text. Start must call RegMsg, then
 * InitData, then InitUI, because the UI setup reads the heights, positions and money that InitData
 * loads. Dispatcher messages add carried coins, lengthen the pipe when a room is created, pay out
 * the warehouse, toggle the speed skill and raise the level. Without a manager a click starts each
 * trip; with one, trips repeat on their own.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ElevatorManager : MonoBehaviour
{
    [SerializeField] private Transform testTra;
    [SerializeField] private Transform emicon;
    [SerializeField] private Transform boxTra;
    [SerializeField] private Transform pipeTra;
    /// <summary>
    /// Extra pipe height added per unit of elevatorData.height.
    /// </summary>
    [SerializeField] private float offestY;
    [SerializeField] private Text coinText;
    [SerializeField] private Text warehouseCoinText;
    [SerializeField] private Transform npc;
    [SerializeField] private Transform lvUpBtn;

    private Vector2 defaultPos; // 盒子位置

    private EmployeeData employeeData; // 经理数据

    private IEmployee employee; // 经理

    private float defaultHeight; // 管道高度

    private float currentHeight; // 获取盒子高度

    private Tweener boxTweener;

    private Tweener boxBackTweener;

    private bool isPlaying; // 是否在动画状态

    private bool speeding; // 是否升速状态

    private Vector2 pos1;

    private Vector2 pos2;

    private int currentMoney; // 当前收入

    private int warehouseMoney; // 仓库收入

    /// <summary>
    /// Coin threshold: the level-up tab shows only when total coins are at least this value.
    /// </summary>
    private int dataTest = 100;

    [HideInInspector]
    public float buf = 1f; // 加减速系数

    private float _boxSpeed = 100f;

    public float boxSpeed
    {
        get
        {
            // The tweens are speed based, so this is units per second: 100 normally, 250 with the
            // skill. It is read only when a tween is built, so a change applies from the next leg
            // on.
            return _boxSpeed * buf;
        }
    }

    private Vector2 _originPos;

    private Vector2 _destinationPos;

    public Vector2 originPos
    {
        get
        {
            return _originPos;
        }
    }

    public Vector2 destinationPos
    {
        get
        {
            return _destinationPos;
        }
    }

    private ElevatorData _elevatorData;

    public ElevatorData elevatorData
    {
        get
        {
            return _elevatorData;
        }
    }

    float timetest = 0;

    // Start is called before the first frame update
    void Start()
    {
        RegMsg();

        InitData();

        InitUI();
    }

    private void InitTween()
    {
        boxTweener = boxTra.DOLocalMoveY(destinationPos.y, boxSpeed).SetSpeedBased().SetEase(Ease.Linear).SetAutoKill(false).Pause().OnComplete(() =>
       {
           RoomManager.GetInstance().startChecking = false;
           BoxMoveBack();
       });
        boxBackTweener = boxTra.DOLocalMoveY(originPos.y, boxSpeed).SetSpeedBased().SetEase(Ease.Linear).SetAutoKill(false).Pause().OnComplete(() =>
        {
            isPlaying = false;
            warehouseMoney += currentMoney;
            elevatorData.tMoney = warehouseMoney.ToString();
            currentMoney = 0;
            elevatorData.money = currentMoney.ToString();
            ShowCoinText();
            ShowWareCoinText();
        });
    }

    private void InitData()
    {
        employeeData = EmployeeManager.Instance.employeeDataList.Find(data => data.employeeId == 0 && data.et == EmployeeType.E2);
        _elevatorData = GameManager.GetInstance().elevatorData;
        // int.Parse throws if the stored string is not a whole number.
        currentMoney = int.Parse(elevatorData.money);
        warehouseMoney = int.Parse(elevatorData.tMoney);
        defaultPos = boxTra.localPosition;
        defaultHeight = pipeTra.GetComponent<RectTransform>().sizeDelta.y;
        // Example: pipe height 200, offestY 150, elevatorData.height 2 gives 200 + 150 * 2 = 500.
        currentHeight = defaultHeight + offestY * elevatorData.height;
        _originPos = boxTra.localPosition;
        // The box stops with its bottom at the pipe's end: with a 500 pipe and a 100 box, the
        // destination is 400 below the start.
        _destinationPos = new Vector2(boxTra.localPosition.x, boxTra.localPosition.y - (currentHeight - boxTra.GetComponent<RectTransform>().sizeDelta.y));
    }

    private void RegMsg()
    {
        MsgDispather.Instance.AddEventListener("ElevatorMoneyMsg", ElevatorMoneyChangeCompelt);
        MsgDispather.Instance.AddEventListener("RoomCreateMsg", CreatNewRoomCompelt);
        MsgDispather.Instance.AddEventListener("GetElevatorMoneyMsg", ReplaceWareCoins);
        // The unlock listeners are added only while the feature is still locked, and their
        // handlers remove themselves after the first call.
        if (!GameManager.GetInstance().unLockEmployee)
        {
            MsgDispather.Instance.AddEventListener("LvUnLockEpMsg", InitEleEmployee);
        }
        if (!GameManager.GetInstance().unLockLvTen)
        {
            MsgDispather.Instance.AddEventListener("LvTenUnlockMsg", ShowLvUpBtn);
        }
        MsgDispather.Instance.AddEventListener("ElevatorLvUpMsg", RecvEleLvUpMsg);
        MsgDispather.Instance.AddEventListener("TotalCoinsMsg", ShowBtnTab);
        MsgDispather.Instance.AddEventListener("ElevatorASMsg", RecvUseSkillMsg);
        MsgDispather.Instance.AddEventListener("SkillEnterCDMsg", RecvSkillCDMsg);
        MsgDispather.Instance.AddEventListener("EleAddManagerMsg", ReshEmployeeAddedShow);
    }

    private void InitUI()
    {
        RoomManager.GetInstance().Init();
        CoinsControl.GetInstance().Init();
        HamalManager.Instance.Init();
        InitPipe();

        InitBoxUI();

        InitEmicon();

        InitLevelBtn();
    }

    private void ShowLvUpBtn(params object[] param)
    {
        lvUpBtn.gameObject.SetActive(true);
        MsgDispather.Instance.RemoveEventListener("LvTenUnlockMsg", ShowLvUpBtn);
        lvUpBtn.Find("value").GetComponent<Text>().text = elevatorData.level.ToString();
        // The tab's active state doubles as the affordability flag that ClickUpLvEvent checks.
        lvUpBtn.Find("tab").gameObject.SetActive(CoinsControl.GetInstance().totalCoinsNum >= dataTest);
        // Only this path or InitLevelBtn adds the click listener, depending on whether level ten
        // was unlocked before Start.
        lvUpBtn.GetComponent<Button>().onClick.AddListener(ClickUpLvEvent);
    }

    private void InitLevelBtn()
    {
        if (!GameManager.GetInstance().unLockLvTen)
        {
            lvUpBtn.gameObject.SetActive(false);
            return;
        }
        lvUpBtn.Find("value").GetComponent<Text>().text = elevatorData.level.ToString();
        lvUpBtn.Find("tab").gameObject.SetActive(CoinsControl.GetInstance().totalCoinsNum >= dataTest);
        lvUpBtn.GetComponent<Button>().onClick.AddListener(ClickUpLvEvent);
    }

    private void ShowBtnTab(params object[] param)
    {
        lvUpBtn.Find("tab").gameObject.SetActive(CoinsControl.GetInstance().totalCoinsNum >= dataTest);
    }

    private void ClickUpLvEvent()
    {
        // The coin check reads the tab's visibility, which ShowBtnTab refreshes on each
        // TotalCoinsMsg.
        if (!lvUpBtn.Find("tab").gameObject.activeSelf)
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "金币不足！");
            return;
        }
        GTUIManager.Instance.OpenWindow(typeof(EleLevelUpWin), "Prefabs/LevelUp", true, null, elevatorData.level);
    }


    // 管道长度
    private void InitPipe()
    {
        pipeTra.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, currentHeight);
    }

    private void InitBoxUI()
    {
        // Without a manager the box waits at its start and each click runs one round trip; with a
        // manager the loop starts at once.
        if (!elevatorData.hasManager)
        {
            boxTra.localPosition = defaultPos;
            UITools.AddButtonClickEvent(boxTra.gameObject, BoxMoveForward);
        }
        else
        {
            BoxMoveForward();
        }
        ShowCoinText();
        ShowWareCoinText();
    }

    private void InitEmicon()
    {
        // Nothing to show: there is no manager and hiring is still locked.
        if (!elevatorData.hasManager && !GameManager.GetInstance().unLockEmployee)
        {
            return;
        }
        // Find returns null when no matching record exists, and then the icon is not built even if
        // hasManager is set.
        if (elevatorData.hasManager && employeeData != null)
        {
            emicon.gameObject.SetActive(true);
            emicon.Find("emicon").gameObject.SetActive(false);
            EmployeeManager.Instance.InitEmployee(emicon, (int)EmployeeType.E2, 0, true);
        }
        else
        {
            if (GameManager.GetInstance().unLockEmployee)
            {
                emicon.gameObject.SetActive(true);
                UITools.AddButtonClickEvent(emicon.Find("emicon").gameObject, AddEmployeeManager);
            }
        }
    }

    private void ReshEmployeeAddedShow(params object[] param)
    {
        emicon.Find("emicon").gameObject.SetActive(false);
        elevatorData.hasManager = true;
        // Manual clicks stop here. If a trip is already running, its return completion sees
        // hasManager and starts the next trip itself.
        UITools.RemoveButtonClickEvent(boxTra.gameObject);
        EmployeeManager.Instance.InitEmployee(emicon, (int)EmployeeType.E2, 0, false);
        employeeData = EmployeeManager.Instance.employeeDataList.Find(data => data.employeeId == 0 && data.et == EmployeeType.E2);
        if (!isPlaying)
        {
            BoxMoveForward();
        }
    }

    private void AddEmployeeManager()
    {
        // A record with id -1 is handed to the hiring window as the request for this elevator's
        // manager.
        var data = new EmployeeData(-1, EmployeeType.E2);
        GTUIManager.Instance.OpenWindow(typeof(ReManagerWin), "Prefabs/ReManager", true, null, data);
    }

    private void ShowCoinText()
    {
        coinText.GetComponent<Text>().text = currentMoney.ToString();
    }

    private void ShowWareCoinText()
    {
        warehouseCoinText.GetComponent<Text>().text = warehouseMoney.ToString();
    }

    private void InitEleEmployee(params object[] param)
    {
        MsgDispather.Instance.RemoveEventListener("LvUnLockEpMsg", InitEleEmployee);
        emicon.gameObject.SetActive(true);
        UITools.AddButtonClickEvent(emicon.Find("emicon").gameObject, AddEmployeeManager);
    }

    // 更新电梯内金币
    private void ElevatorMoneyChangeCompelt(params object[] param)
    {
        // param[0] must be a boxed int or the cast throws.
        int coins = (int)param[0];
        currentMoney += coins;
        elevatorData.money = currentMoney.ToString();
        ShowCoinText();
    }

    // 更新电梯高度
    private void CreatNewRoomCompelt(params object[] param)
    {
        elevatorData.height += 1;
        currentHeight = defaultHeight + offestY * elevatorData.height;
        InitPipe();
        // Uses the saved start position rather than the box's current one, because the box may be
        // mid-trip. The running tween keeps its old target, so the new depth applies from the next
        // trip.
        _destinationPos = new Vector2(defaultPos.x, defaultPos.y - (currentHeight - boxTra.GetComponent<RectTransform>().sizeDelta.y));
    }

    // 打包金币进行结算
    private void ReplaceWareCoins(params object[] param)
    {
        // Hands the whole warehouse total over before it is cleared.
        HamalManager.Instance.RefeshHamalCoins(warehouseMoney);
        warehouseMoney = 0;
        ShowWareCoinText();
        elevatorData.tMoney = warehouseMoney.ToString();
    }

    // 进入使用技能
    private void RecvUseSkillMsg(params object[] param)
    {
        // Any ElevatorASMsg enables the boost, but only the cooldown of employee 0 of type E2
        // turns it off.
        speeding = true;
    }

    private void RecvSkillCDMsg(params object[] param)
    {
        var data = (EmployeeData)param[0];
        if (data.employeeId == 0 && data.et == EmployeeType.E2)
        {
            speeding = false;
        }
    }

    // 电梯升级
    private void RecvEleLvUpMsg(params object[] param)
    {
        // The level increase is taken from param[1]; param[0] is not read.
        int value = (int)param[1];

        elevatorData.level += value;
        lvUpBtn.Find("value").GetComponent<Text>().text = elevatorData.level.ToString();
    }
    
    

    void BoxMove1()
    {
    }

    private void BoxMoveForward()
    {
        // Stops repeated clicks or messages from starting overlapping trips; BoxMoveBack's
        // completion clears the flag.
        if (isPlaying)
        {
            return;
        }
        isPlaying = true;
        // Auto-kill is off, so finished tweens stay alive until they are killed here.
        boxTweener?.Kill(); // the last trip's finished tween
        boxTweener = boxTra.DOLocalMoveY(destinationPos.y, boxSpeed).SetSpeedBased().SetDelay(0.1f).SetEase(Ease.Linear).OnComplete(() =>
        {
            RoomManager.GetInstance().startChecking = false;
            BoxMoveBack();
        });
        // Room checking runs only while the box moves down; the completion above turns it off
        // before the return leg.
        RoomManager.GetInstance().startChecking = true;
        boxTweener.SetAutoKill(false);
    }

    private void BoxMoveBack()
    {
        boxTweener?.Kill();
        boxTweener = boxTra.DOLocalMoveY(originPos.y, boxSpeed).SetSpeedBased(true).SetDelay(0.3f).SetEase(Ease.Linear).OnComplete(() =>
        {
            isPlaying = false;
            // The speed chosen here is used by the next BoxMoveForward, so a skill started
            // mid-trip takes effect on the following trip.
            buf = speeding == true ? 2.5f : 1f;
            // Carried coins are banked only after the box is back at the top, then the carried
            // amount resets to zero.
            warehouseMoney += currentMoney;
            elevatorData.tMoney = warehouseMoney.ToString();
            currentMoney = 0;
            elevatorData.money = currentMoney.ToString();
            ShowCoinText();
            ShowWareCoinText();
            if (elevatorData.hasManager)
            {
                BoxMoveForward();
            }
        });
        boxTweener.SetAutoKill(false);
    }

    private void Update()
    {
        if (boxTweener != null)
        {
            if (timetest >= 1f)
            {
                timetest = 0;
            }
            else
            {
                timetest += Time.deltaTime;
            }
        }
    }
}
