/*
 * Full-screen notice showing a coin amount passed as an int to OnInit. Amounts of 10000 or more
 * are shown divided by 10000, with a unit label. The OK and close buttons both run OnClickOkBtn,
 * which returns the amount to UIbtnManager.CloseGoldTabWinBack with 2, closes the feed ad and
 * closes the window.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Gt
{
    public class GetCoinsTabWin : GTWindow
    {
        private Button okBtn;
        private Button closeBtn;
        private Text num;
        private int money;
        public override void OnInit(object param)
        {
            money = (int) param;
        }

        private void Start()
        {
            // Sized to the screen dimensions held by UItoolTip.
            transform.GetComponent<RectTransform>().sizeDelta=new Vector2(UItoolTip.Instance.curSceenWidth,UItoolTip.Instance.curScreenHeight);
            num = transform.Find("BG/bg/num").GetComponent<Text>();
            okBtn = transform.Find("BG/okBtn").GetComponent<Button>();
            closeBtn = transform.Find("BG/closeBtn/btn").GetComponent<Button>();
            if (money >= 10000)
            {
                // Example: 12345 gives 1.2345, which contains "." and so is formatted with "#0.00"
                // as "1.23", while 20000 gives 2 and shows "2".
                num.text = (money / 10000.0f).ToString().Contains(".") ? (money / 10000.0f).ToString("#0.00") : (money / 10000.0f).ToString();
            }
            else
            {
                num.text = money.ToString();
            }
            // The unit label is shown exactly when the scaled branch above was taken.
            num.transform.Find("unit").gameObject.SetActive(money >= 10000);
            okBtn.onClick.AddListener(OnClickOkBtn);
            closeBtn.onClick.AddListener(OnClickOkBtn);
            LoadCompelet();
        }

        private void OnClickOkBtn()
        {
            AudioManager.GetInstance().PlaySound("drawCoins");
            UIbtnManager.instance.CloseGoldTabWinBack(2,money);
            UIbtnManager.instance.CloseFeedAd();
            Close();
        }
        
        private void Update()
        {
        }
    }
}
