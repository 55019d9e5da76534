/*
 * When the VideoPlayer on this object reaches its loop point, sends GameLogoVideoPlayOver through
 * MsgDispather with an empty argument array.
 */
using UnityEngine.Video;
using UnityEngine;
public class VideoPlyerControl : MonoBehaviour
{
   void Start ()
    {
        transform.GetComponent<VideoPlayer>().loopPointReached += PlayOver;
        
    }

    private void PlayOver(VideoPlayer video)
    {
        MsgDispather.Instance.SendMessage("GameLogoVideoPlayOver", new object[0]);
    }
}
