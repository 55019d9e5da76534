/*
 * Shows the coins earned from the current sale together with its multiplier. The amount first
 * appears divided by the ratio, then rises and fades over one second before snapping back to show
 * the full income. Both buttons pass the income to UIbtnManager.CloseGoldTabWinBack, close the
 * feed ad and close the window.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CritBonusWin : GTWindow
{
    private Image multiple;
    private Text coins;

    private Button okBtn;
    private Button closeBtn;

    public CritBonusWin() { }

    private void InitUI()
    {
        multiple = transform.Find("bg/bg/okBtn/multiple").GetComponent<Image>();
        var addition = GameManager.GetInstance().curSellData.ratio;
        // The sprite is chosen by the ratio value, so each ratio in use needs a matching icon
        // under Icon/generalWin.
        multiple.sprite = ResourceManager.Instance.ResourceLoad<Sprite>("Icon/generalWin/" + addition + "_m");
        multiple.transform.DOScale(Vector3.one, 1);
        multiple.DOFade(1, 1);

        coins = transform.Find("bg/bg/bg/coinsNum").GetComponent<Text>();

        // Values of at least 10000 are shown in units of 10000 with the unit label on. Income
        // 30000 at ratio 2 shows 1.50, then the full value 3. Income 5000 at ratio 2 shows 2500,
        // then 5000, both without the unit.
        float oriNum = (GameManager.GetInstance().curSellData.income >= 10000 * addition) ?
                       (GameManager.GetInstance().curSellData.income / 10000f / addition) :
                       ((float) GameManager.GetInstance().curSellData.income / addition);
        float realNum = (GameManager.GetInstance().curSellData.income >= 10000) ? GameManager.GetInstance().curSellData.income / 10000f : GameManager.GetInstance().curSellData.income;

        // Only values with a fractional part get two decimals; whole numbers print without any.
        coins.text = oriNum.ToString().Contains(".") ? oriNum.ToString("#0.00") : oriNum.ToString();
        coins.transform.Find("unit").gameObject.SetActive(GameManager.GetInstance().curSellData.income >= 10000 * addition);
        Vector3 oriPos = coins.transform.localPosition;
        Color oricolor = coins.GetComponent<Text>().color;

        var tween = coins.transform.DOLocalMoveY(oriPos.y + 100, 1).SetEase(Ease.Linear);
        // When the fade ends, the original position and colour are restored before the real amount
        // is written, so the text reappears in place.
        coins.DOFade(0, 1).OnComplete(() =>
                                      {
                                          coins.gameObject.SetActive(true);
                                          coins.transform.localPosition = oriPos;
                                          coins.color = oricolor;
                                          coins.text = realNum.ToString().Contains(".") ? realNum.ToString("#0.00") : realNum.ToString();
                                          coins.transform.Find("unit").gameObject.SetActive(GameManager.GetInstance().curSellData.income >= 10000);
                                      });

        okBtn = transform.Find("bg/bg/okBtn").GetComponent<Button>();
        okBtn.onClick.AddListener(OnClickOKBtn);

        closeBtn = transform.Find("bg/bg/closeBtn/btn").GetComponent<Button>();
        closeBtn.onClick.AddListener(OnClickOKBtn);
    }

    // Use this for initialization
    private void Start()
    {
        InitUI();
        LoadCompelet();
    }

    private void OnClickOKBtn()
    {
        AudioManager.GetInstance().PlaySound("drawCoins");
        UIbtnManager.instance.CloseGoldTabWinBack(4, GameManager.GetInstance().curSellData.income);
        UIbtnManager.instance.CloseFeedAd();
        Close();
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
