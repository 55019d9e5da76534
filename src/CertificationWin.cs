/*
 * Collects the real name needed to submit a withdrawal of the amount given to OnInit, then sends
 * the request to the server. The pressDown flag blocks repeat taps while a request is pending. The
 * callback closes the window, except for one failure code, which unlocks the button for another
 * try. Closing also clears the withdraw window's own press flag so that window accepts clicks
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class CertificationWin : GTWindow
{
    private Button closeBtn;
    private Button okBtn;
    private InputField input;

    private int amount;
    private bool pressDown = false;

    public CertificationWin()
    {
    }

    public override void OnInit(object param)
    {
        amount = (int) param;
    }

    // Use this for initialization
    private void Start()
    {
        input = transform.Find("bg/content/putName").GetComponent<InputField>();

        closeBtn = transform.Find("bg/top/close/btn").GetComponent<Button>();
        closeBtn.onClick.AddListener(CloseThisWindow);

        okBtn = transform.Find("bg/okBtn").GetComponent<Button>();
        okBtn.onClick.AddListener(OnClickOkBtn);

        LoadCompelet();
    }

    private void OnClickOkBtn()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");
        // The click sound plays before this guard, so ignored taps are still heard.
        if (pressDown) return;

        var name = input.text;

        if (string.IsNullOrEmpty(name))
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "请输入微信实名一致的姓名！");
            return;
        }
        // This is set only after the name check passes, so an empty name leaves the button usable.
        pressDown = true;

        // An amount of exactly 30 is sent with the FastPayment type; every other amount uses
        // Payment.
        var amtType = amount == 30 ? "FastPayment" : "Payment";
        SeverAPI.Instance.RequestWithDraw(
                            amount,
                            amtType,
                            WithDarwCallBack,
                            name,
                            "APP");
    }

    private void WithDarwCallBack(RequestCallBackData data)
    {
        if (data.result)
        {
            GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "申请成功，请注意查看微信到账情况！");
            var win = GTUIManager.Instance.GetWindow<WithDrawRedPackWin>();
            if (win != null) win.UpdateBalanceMoneyShow();

            CloseThisWindow();
        }
        else
        {
            // Code 7011 keeps the window open and clears pressDown so a corrected name can be
            // sent. Any other failure shows the code and message joined together, then closes the
            // window.
            if(data.code == "7011")
            {
                GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, "姓名不正确，重新输入！");
                pressDown = false;
            }
            else
            {
                var str = data.code + data.msg;
                GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.AutoClose, str);
                CloseThisWindow();
            }           
        }
    }

    private void CloseThisWindow()
    {
        AudioManager.GetInstance().PlaySound("ClickBtn");
        var win = GTUIManager.Instance.GetWindow<WithDrawRedPackWin>();
        if (win != null) win.pressDownOnClickWithDraw = false;
        Close();
    }
}
