/*
 * A generic dialog window driven by a GTUIManager.DialogInfo, which OnInit must receive before
 * Start runs. Start writes the text and wires the buttons by type: OK sends both ok and close to
 * the OK handler, OKCancel gives each button its own handler, and AutoClose closes itself after
 * one second. The button handlers first pass the pressed button to the optional btnOnclickEvent
 * and then leave through CloseThisWin, as the AutoClose timer does. CloseThisWin closes the window
 * and clears GTUIManager.dialogHasOpened.
 */
using System.Collections;
using Gt;
using UnityEngine;
using UnityEngine.UI;

namespace Gt
{
    public class GTDialog : GTWindow
    {
        GTUIManager.DialogInfo dialogInfo;
        Transform OKBtn;
        Transform CancelBtn;
        private Transform closeBtn;
        Transform desTra;


        public override void OnInit(object param)
        {
            // param must be a DialogInfo; a different type makes this cast throw.
            dialogInfo = (GTUIManager.DialogInfo)param;
        }
        void Start()
        {
            desTra = transform.Find("show/des");
            desTra.GetComponent<Text>().text = dialogInfo.text;
            // Any type not listed gets its text but no buttons and no way to close itself.
            switch (dialogInfo.type)
            {
                case GTUIManager.DialogType.OK:
                    OKBtn = transform.Find("show/ok");
                    OKBtn.GetComponent<Button>().onClick.AddListener(ClickOKBtn);
                    closeBtn = transform.Find("show/close");
                    closeBtn.GetComponent<Button>().onClick.AddListener((() =>
                    {
                        ClickOKBtn();
                    }));
                    break;
                case GTUIManager.DialogType.OKCancel:
                    OKBtn = transform.Find("show/ok");
                    CancelBtn = transform.Find("show/cancel");
                    OKBtn.GetComponent<Button>().onClick.AddListener(ClickOKBtn);
                    CancelBtn.GetComponent<Button>().onClick.AddListener(ClickCancelBtn);
                    break;
                case GTUIManager.DialogType.AutoClose:
                    desTra.GetComponent<Text>().text = dialogInfo.text;
                    StartCoroutine(PlayAutoDes());
                    break;
            }
            LoadCompelet();
        }

        void ClickOKBtn()
        {
            AudioManager.GetInstance().PlaySound("ClickBtn");
            // With no DialogInfo the handler returns without closing the dialog.
            if (dialogInfo == null)
            {
                return;
            }

            if (dialogInfo.btnOnclickEvent != null)
            {
                dialogInfo.btnOnclickEvent(GTUIManager.DialogButton.OK);
            }
            CloseThisWin();
        }

        void ClickCancelBtn()
        {
            AudioManager.GetInstance().PlaySound("ClickBtn");
            if (dialogInfo == null)
            {
                return;
            }

            if (dialogInfo.btnOnclickEvent != null)
            {
                dialogInfo.btnOnclickEvent(GTUIManager.DialogButton.Cancel);
            }

            CloseThisWin();
        }

        IEnumerator PlayAutoDes()
        {
            // AutoClose dialogs stay visible for one second of scaled time.
            yield return new WaitForSeconds(1);
            CloseThisWin();
        }

        void CloseThisWin()
        {

            Debug.Log("Autoclose: closing");
            Close();
            // Reset after Close so the manager's flag is false once this dialog is gone.
            GTUIManager.Instance.dialogHasOpened = false;
        }
    }
}
