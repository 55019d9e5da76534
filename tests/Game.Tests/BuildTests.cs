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
        GTUIManager.Instance.RegisterWindowCloseListener("PlayingWin", w => closed++);
        Play.Do("click UI/tooltip/SuggestTxt(Clone)/tabBg/returnBtn/btn");
        Assert.Equal(1, closed);
        Assert.Null(GTUIManager.Instance.GetWindow<PlayingWin>());
        Assert.DoesNotContain("SuggestTxt(Clone)", Play.Tree("UI/tooltip"));
    }
}
