/*
 * Plays a work sound picked from the user's level stage: stages up to 2 use work_1, stages 3 and 4
 * use work_2, and higher stages use work_3.
 */
using UnityEngine;
using Tools;
using DG.Tweening;

public class AnimEvent : MonoBehaviour {

    //工作时播放的声音
    void PlayWorkSound()
    {
        int level = 0;
        int useId = 0;
        level = GameManager.GetInstance().getUserLevelStage();
        if (level <= 2)
        {
            useId = 1;
        }
        if (level > 2 && level <= 4)
        {
            useId = 2;
        }
        if (level > 4)
        {
            useId = 3;
        }
        AudioManager.GetInstance().PlaySound("work_" + useId, true);

    }

}
