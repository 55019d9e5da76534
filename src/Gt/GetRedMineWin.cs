/*
 * Dividend notice window. In Start it logs a Umeng getDividend event, with manner "upgrade" when
 * the int passed to OnInit is 1 and "personal" for any other value; days is "1" in both cases. The
 * OK and close buttons both play the click sound and close the window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Gt
{
    public class GetRedMineWin : GTWindow
    {
        private Button OkBtn;
        private Button closeBtn;
        private int type;

        public override void OnInit(object param)
        {
            type = (int)param;
        }

        void Start()
        {
            Dictionary<string,string> analyticsDic=new Dictionary<string, string>();
            if (type == 1)
            {
                analyticsDic["manner"] = "upgrade";
                analyticsDic["days"] = "1";
            }
            else
            {
                analyticsDic["manner"] = "personal";
                analyticsDic["days"] = "1";
            }
            Umeng.Analytics.Event("getDividend", analyticsDic);
            OkBtn = transform.Find("bg/bg/okBtn").GetComponent<Button>();
            closeBtn = transform.Find("bg/bg/closeBtn/btn").GetComponent<Button>();
            OkBtn.onClick.AddListener(CloseWin);
            closeBtn.onClick.AddListener(CloseWin);
            LoadCompelet();
        }

        private void CloseWin()
        {
            AudioManager.GetInstance().PlaySound("ClickBtn");
            Close();
        }

        private void Update()
        {

        }
    }
}
