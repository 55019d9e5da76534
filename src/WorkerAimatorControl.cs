/*
 * Drives a worker's Animator through the integer parameter towalk: 1 walks out, 2 works, 3 walks
 * back, and 4 or 5 follows the return, with 5 when the worker moves automatically. Each play
 * method sets the speed to 3 or 1 from flags that WorkerMove assigns. After workTimes seconds of
 * work, a coroutine switches to walking back and calls WorkerMove.StartBack on the same object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WorkerAimatorControl : MonoBehaviour
{
    public Animator anim;
    AnimatorStateInfo animatorInfo;
    [HideInInspector]
    public bool addWorkSpeed;
    [HideInInspector]
    public bool addWalkSpeed;
    [HideInInspector]
    public bool addBackSpeed;
    //拿矿的时间
    float workTimes = 2;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void Awake()
    {
        anim = transform.GetComponent<Animator>();
    }



    public float GetCurrentAnim()
    {
        // Returns the length of the state currently playing on layer 0.
        return anim.GetCurrentAnimatorStateInfo(0).length;
    }
    /// <summary>
    /// Returns 0 when no clip has the given name. If several clips share the name, the last one in
    /// the array wins.
    /// </summary>
    public float GetClipLenth(string clip)
    {
        float clipLenth = 0;
        RuntimeAnimatorController rac = anim.runtimeAnimatorController;//Animator
        AnimationClip[] clips = rac.animationClips;
        if (clips == null || clips.Length <= 0)
        {
            return clipLenth;
        }
        for (int i = 0; i < clips.Length; i++)
        {
            if (clips[i].name == clip)
            {
                clipLenth = clips[i].length;
            }
        }
        return clipLenth;
    }
    public void PlayRunAnim()
    {

        anim.SetInteger("towalk", 1);
        // The flag is read only when this method runs, so changing it affects the next play call,
        // not the animation already playing.
        anim.speed = addWalkSpeed==true ? 3:1 ;
    }
    public void PlayAfterBackAnim(bool auto)
    {
        int animations = auto == true ? 5 : 4;
        anim.SetInteger("towalk", animations);
        anim.speed = addWalkSpeed == true ? 3 : 1;
    }
    public void PlayWorkAnim()
    {

        anim.SetInteger("towalk", 2);
        anim.speed = addWorkSpeed==true ? 3 : 1;
        // The coroutine expects a WorkerMove component on the same GameObject.
        StartCoroutine(StartBackAnim());
    }
    IEnumerator StartBackAnim()
    {
        yield return new WaitForSeconds(workTimes);
        anim.SetInteger("towalk", 3);
        anim.speed = addBackSpeed == true ? 3 : 1;
        WorkerMove wm = transform.GetComponent<WorkerMove>();
        wm.StartBack();
    }

    public void SpeedUp(string clip)
    {
        animatorInfo = anim.GetCurrentAnimatorStateInfo(0);
        // Speeds up only while the current base-layer state has that name; otherwise the speed is
        // left unchanged.
        if (animatorInfo.IsName(clip))
        {
            anim.speed = 3;
        }


    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
