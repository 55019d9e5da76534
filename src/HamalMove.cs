/*
 * Uses DOTween to move the hamal along local X between its starting X and -230, with
 * HamalAnimatorContr switching animations. StartWork moves it out and sends GetElevatorMoneyMsg on
 * arrival, and StartBack brings it home. The unloading coroutine then pays out through
 * HamalManager.SwitchMoney and either starts another trip when autoMove is set or goes idle.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
//扛表工移动脚本
public class HamalMove : MonoBehaviour
{
    [SerializeField]
    private Transform yantai;

    private float startX = 0;
    private float targetX = -230f;

    Tweener hamalTweener;
    Tweener hamalBackTweener;

    /// <summary>
    /// 扛表移动速度
    /// </summary>
    private float speed {
        // The tweens are speed based, so this is units per second: 100 with buf 1, or 250 with buf
        // 2.5.
        get {
            return 100f * buf;
        }
    }
    private float speed1 {
        get {
            return 50f * buf;
        }
    }
    //扛表移动时间
    [HideInInspector]
    public float time = 100f;
    //卸货时间
    private float unLoadingTime = 0.5f;

    HamalAnimatorContr hac;
    [HideInInspector]
    public bool autoMove = false;
    [HideInInspector]
    public bool isInPlaying = false;
    [HideInInspector]
    public bool UseSpeeding = false;
    /// <summary>
    /// Changed only at the end of unloading, so toggling UseSpeeding affects the next trip, not the
    /// current one.
    /// </summary>
    float buf = 1;
    //初始化 起始位置 动画
    private void Start()
    {
        startX = transform.localPosition.x;
        hac = transform.GetComponent<HamalAnimatorContr>();

        // Reads HamalManager data, so InitNecessaryData must have run before this Start.
        autoMove = HamalManager.Instance.hamalData.hasManager;     
        if (autoMove)
        {
            StartWork();
        }
    }
    private void InitTween() {
        
    }
    //开始工作
    public void StartWork()
    {
        // Stays true until manual-mode unloading ends, which keeps OnClickHamal from starting
        // overlapping trips.
        isInPlaying = true;
        hac.PlayWorkAnim();
        hamalTweener?.Kill(); // the last trip's finished tween
        hamalTweener = transform.DOLocalMoveX(targetX, speed).SetSpeedBased().SetEase(Ease.Linear).OnComplete(()=>
        {
            hac.PlayIdleAnim(false);
            MsgDispather.Instance.SendMessage("GetElevatorMoneyMsg");
        });
        // Auto-kill is off so the completed tween stays alive; it is killed explicitly when the
        // next tween starts.
        hamalTweener.SetAutoKill(false);
    }
    //返回
    public void StartBack()
    {
        hamalTweener?.Kill();
        hamalTweener = transform.DOLocalMoveX(startX, speed).SetSpeedBased().SetEase(Ease.Linear).OnComplete(()=>
        {
            StartCoroutine(StartUnLoading());
        });
        hamalTweener.SetAutoKill(false);
    }
    /// <summary>
    /// 卸货
    /// </summary>
    /// <returns></returns>
    IEnumerator StartUnLoading()
    {
        hac.PauseAnim();
        yield return new WaitForSeconds(unLoadingTime);
        HamalManager.Instance.SwitchMoney();
        hac.StartAnim();
        // The speed multiplier is chosen here, before the next StartWork.
        buf = UseSpeeding ? 2.5f : 1f;
        if (autoMove)
        {
            StartWork();
        }
        else
        {
            hac.PlayIdleAnim(true);
            isInPlaying = false;
        }
        
    }

}
