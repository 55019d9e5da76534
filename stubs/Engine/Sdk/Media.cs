// Stand-in for UnityEngine.Video.VideoPlayer and UnityEngine.U2D.SpriteAtlas: a one-second placeholder video and named placeholder sprites.
using UnityEngine.StandIn;

namespace UnityEngine.Video
{
    /// <summary>Plays a one-second placeholder clip from its Start (play on awake), then raises loopPointReached.
    /// A MonoBehaviour here (a Behaviour in Unity) so that the stand-in player loop drives its Update.</summary>
    public class VideoPlayer : MonoBehaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler loopPointReached;

        public bool playOnAwake = true;
        public bool isLooping;
        public double length { get { return 1.0; } }
        public double time { get; private set; }
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }

        void Start() { if (playOnAwake) Play(); }

        void Update()
        {
            if (!isPlaying) return;
            time += Time.deltaTime;
            if (time < length) return;
            time = 0;
            isPlaying = isLooping;
            Out.Print("video", "played " + name);
            if (loopPointReached != null) loopPointReached(this);
        }
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        /// <summary>A placeholder sprite named after the atlas and the sprite.</summary>
        public Sprite GetSprite(string name)
        {
            var s = new Sprite();
            s.name = this.name + "/" + name;
            return s;
        }
    }
}
