/*
 * Moves a worker back and forth along x between its start and a point 150 units to the right,
 * using DOTween tweens. The loop runs together with WorkerAimatorControl: StartWork walks out, and
 * its tween completion starts the work animation. The work coroutine calls StartBack, and arriving
 * back pays testcapacity into the Room two levels up and applies the Speeding boost. When autoMove
 * is set, the next trip starts on its own. IsWorking stays true from StartWork until the return
 * tween finishes.
 */
using UnityEngine;
using DG.Tweening;
public class WorkerMove : MonoBehaviour
{
    [HideInInspector]
    public bool autoMove;
    [HideInInspector]
    public bool Speeding;
    public bool IsWorking;
    private float target;
    private float startX;
    Tweener workerTweener;
    //单次产量
    [HideInInspector]
    public int testcapacity = 20;

    [HideInInspector]
    public float buf = 1;
    private float _speed = 20;
    /// <summary>
    /// With SetSpeedBased the second tween argument is read as units per second, giving 20 normally
    /// and 50 when buf is 2.5.
    /// </summary>
    public float speed { get { return _speed*buf ; } }
    void Start()
    {
        // Output scales with the room index, so roomId 2 gives 20 × 3 = 60 per trip. The value is
        // multiplied in place here.
        testcapacity *= (transform.parent.parent.GetComponent<Room>().roomId + 1);
        autoMove = transform.parent.parent.GetComponent<Room>().roomData.hasManager;
        startX = transform.localPosition.x;
        target = transform.localPosition.x + 150;
        if (autoMove)
        {
            StartWork();
        }

    }
    /// <summary>
    /// 用于启动 worker 开始工作
    /// </summary>
    /// <param name="auto"></param>
    public void StartWork(bool auto =false)
    {
        IsWorking = true;
        WorkerAimatorControl wac =transform.GetComponent<WorkerAimatorControl>();
        if (!auto)
        {
            wac.PlayRunAnim();
        }
        float walkTime = wac.GetClipLenth("walk");
        
        workerTweener?.Kill(); // the last trip's finished tween
        // Finished tweens are kept alive by SetAutoKill(false), so the previous one is killed
        // before the reference is replaced.
        workerTweener = transform.DOLocalMoveX(target, speed, false).SetSpeedBased();
        workerTweener.SetEase(Ease.Linear).OnComplete(() =>
        {
            wac.PlayWorkAnim();
        }).SetAutoKill(false);
    }
    public void StartBack()
    {
         
        workerTweener?.Kill();
        workerTweener =transform.DOLocalMoveX(startX,speed,false).SetSpeedBased();
        workerTweener.SetEase(Ease.Linear).OnComplete(() =>
        {
            IsWorking = false;
            transform.parent.parent.GetComponent<Room>().OutPutCoins(testcapacity);
            WorkerAimatorControl wac = transform.GetComponent<WorkerAimatorControl>();
                // Speeding is sampled only at the end of a return trip. The new buf and flags
                // therefore apply from the next trip's tweens and animations.
                if (Speeding)
            {
                buf = 2.5f;
                wac.addBackSpeed = true;
                wac.addWalkSpeed = true;
                wac.addWorkSpeed = true;
               
            }
            else
            {
                buf = 1;
                wac.addBackSpeed = false;
                wac.addWalkSpeed = false;
                wac.addWorkSpeed = false;

            }
            wac.PlayAfterBackAnim(autoMove);
            if (autoMove)
            {
                StartWork(autoMove);
            }
        }).SetAutoKill(false);
        
    }
   

    // Update is called once per frame
    void Update()
    {
        
    }
}
