/*
 * Shows one tutorial step in a GuideHollowWin. A step with isFull dims the screen and shows its
 * message; the player taps anywhere to go on. Any other step highlights what the player must tap:
 * step 1 the sell button, step 3 the level-up button, step 6 the get button of the level-up's red
 * packet, which stays hidden through steps 4 and 5. UIbtnManager and GetRedPack close the window
 * when that tap is taken, which ends the step; step 6 is ended by UIbtnManager itself
 * (StartNextGuide(6) once the red packet is opened, GuidesEnd when it fails).
 */
using System.Collections;
using UnityEngine;

public class GuideBase
{
    private const int levelUpStep = 3;
    private const int redPackStep = 6;

    public void GuideBegain(GuidesWinData data)
    {
        GuideHollowWin old = GTUIManager.Instance.GetWindow<GuideHollowWin>();
        if (old != null)
        {
            GTUIManager.Instance.Close(old);
        }
        Gt.GetRedPack redPack = GTUIManager.Instance.GetWindow<Gt.GetRedPack>();
        if (redPack != null && data.index > levelUpStep && data.index <= redPackStep)
        {
            redPack.gameObject.SetActive(data.index == redPackStep);
        }
        if (!data.isFull)
        {
            data.click = FindClick(data.index, redPack);
            if (data.click == null)
            {
                // Nothing to tap (e.g. the level-up gave a dividend mine, not a red packet).
                GuidesModel.instance.GuidesEnd();
                return;
            }
        }
        GTUIManager.Instance.OpenWindow(typeof(GuideHollowWin), "Prefabs/UI/GuideHollow", false, null, data);
    }

    /// <summary>
    /// The window reports that the player did what the step asked.
    /// </summary>
    public void GuideDone(GuidesWinData data)
    {
        if (!GuidesModel.instance.isInGuide || GuidesModel.instance.curIndex != data.index || data.index == redPackStep)
        {
            return;
        }
        if (data.index == levelUpStep)
        {
            GuidesModel.instance.StartCoroutine(WaitLevelUp());
            return;
        }
        GuidesModel.instance.StartNextGuide(data.index);
    }

    /// <summary>
    /// The level-up button was tapped: its red packet (or dividend mine) leads on to step 4. Without
    /// one (not enough coins, a failed request, or another button), step 3 comes back once any
    /// NotEnoughCoinsWin is closed, or after a few seconds.
    /// </summary>
    private IEnumerator WaitLevelUp()
    {
        float wait = 5f;
        while (wait > 0f)
        {
            yield return null;
            if (!GuidesModel.instance.isInGuide || GuidesModel.instance.curIndex != levelUpStep)
            {
                yield break;
            }
            if (GTUIManager.Instance.GetWindow<Gt.GetRedPack>() != null || GTUIManager.Instance.GetWindow<Gt.GetRedMineWin>() != null)
            {
                GuidesModel.instance.StartNextGuide(levelUpStep);
                yield break;
            }
            wait = GTUIManager.Instance.GetWindow<NotEnoughCoinsWin>() != null ? 0.5f : wait - Time.deltaTime;
        }
        GuidesModel.instance.StartGuide(levelUpStep);
    }

    private Transform FindClick(int index, Gt.GetRedPack redPack)
    {
        if (UIbtnManager.instance == null)
        {
            return null;
        }
        switch (index)
        {
            case 1:
                return UIbtnManager.instance.sellHouseTra.Find("btn");
            case levelUpStep:
                return UIbtnManager.instance.addLevelBtn;
            case redPackStep:
                return redPack == null ? null : redPack.transform.Find("bg/bg/getBtn");
        }
        return null;
    }
}
