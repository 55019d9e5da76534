/*
 * Checks two parts of the game through the Play harness. XXTEAHelper turns a UTF-8 JSON text,
 * encrypted with ConstPath.encryptKey, back into the same bytes. GTUIManager opens a window under
 * UI/tooltip, calls a registered close listener once and stops calling it after it is
 * unregistered, and closes each of two OK dialogs on its own.
 */
using System.Text;
using Tools;
using UnityEngine;

public class BuildTests
{
    [Fact]
    public void XxteaRoundTripsTextWithTheGameKey()
    {
        byte[] data = Encoding.UTF8.GetBytes("{\"token\":\"abc\",\"nickName\":\"矿工\"}");
        byte[] sealedData = XXTEAHelper.Encrypt(data, ConstPath.encryptKey);
        // Checks that the bytes actually change, so an Encrypt that returned its input would fail.
        Assert.NotEqual(data, sealedData);
        Assert.Equal(data, XXTEAHelper.Decrypt(sealedData, ConstPath.encryptKey));
    }

    [Fact]
    public void WindowOpensUnderTheTooltipAndClosesWithItsListener()
    {
        Play.Start();
        GTUIManager.Instance.OpenWindow(typeof(PlayingWin), "Prefabs/UI/SuggestTxt");
        Play.Wait(0.2f);
        var win = GTUIManager.Instance.GetWindow<PlayingWin>();
        Assert.NotNull(win);
        Assert.Contains("SuggestTxt(Clone)", Play.Tree("UI/tooltip"));
        int closed = 0;
        GTUIManager.CloseWinCallBack listener = w => closed++;
        GTUIManager.Instance.RegisterWindowCloseListener("PlayingWin", listener);
        Play.Do("click UI/tooltip/SuggestTxt(Clone)/tabBg/returnBtn/btn");
        // The return button's click must reach the listener exactly once and remove the window
        // from the manager.
        Assert.Equal(1, closed);
        Assert.Null(GTUIManager.Instance.GetWindow<PlayingWin>());
        Assert.DoesNotContain("SuggestTxt(Clone)", Play.Tree("UI/tooltip"));

        // Its only listener gone, the next window of that kind closes without it.
        GTUIManager.Instance.UnRegisterWindowCloseListener("PlayingWin", listener);
        GTUIManager.Instance.OpenWindow(typeof(PlayingWin), "Prefabs/UI/SuggestTxt");
        Play.Wait(0.2f);
        Play.Do("click UI/tooltip/SuggestTxt(Clone)/tabBg/returnBtn/btn");
        // Still 1: the second close ran no listener.
        Assert.Equal(1, closed);
        Assert.DoesNotContain("SuggestTxt(Clone)", Play.Tree("UI/tooltip"));

        // Two dialogs of one prefab: each closes its own.
        GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "first");
        GTUIManager.Instance.OpenDialog(GTUIManager.DialogType.OK, "second");
        Play.Wait(0.2f);
        var dialogs = UItoolTip.Instance.toolTip.GetComponentsInChildren<Gt.GTDialog>();
        Assert.Equal(2, dialogs.Length);
        // Which dialog is closed matters: closing the first leaves the second's text in the tree.
        dialogs[0].Close();
        Play.Wait(0.1f);
        Assert.DoesNotContain("first", Play.Tree("UI/tooltip"));
        Assert.Contains("second", Play.Tree("UI/tooltip"));
        dialogs[1].Close();
        Play.Wait(0.1f);
        Assert.DoesNotContain("DialogOK", Play.Tree("UI/tooltip"));
        Assert.DoesNotContain("[exception]", Play.Output);
        Assert.DoesNotContain("关闭的窗口没有缓存起来为NULL", Play.Output);
    }
}
