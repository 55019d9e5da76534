/*
 * Shows the red-pack amount from GameManager.curRedPackData.collect divided by 100 (for example
 * 250 shows "2.5"), and its button hands closing over to UIbtnManager.OnClickCloseRedPackWin.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Gt
{
    public class GetRedPackReturn : GTWindow
    {
        private Transform redPackNum;
        private Transform closeBtn;

        void Start()
        {
            redPackNum=transform.Find("bg/bg/num");
            closeBtn=transform.Find("bg/bg/getBtn/btn");
            redPackNum.GetComponent<Text>().text = (GameManager.GetInstance().curRedPackData.collect/100.0f).ToString();
            closeBtn.GetComponent<Button>().onClick.AddListener(() =>
            {
                AudioManager.GetInstance().PlaySound("ClickBtn");
                UIbtnManager.instance.OnClickCloseRedPackWin();
            });
            LoadCompelet();
        }
    }
}
