// Stand-in for Unity's asset and media types (textures, sprites, audio, animator, camera, renderers).
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
    }
    public class AudioClip : Object { public float length => 1f; }
    public class TextAsset : Object
    {
        public string text => "";
    }
    public class AnimationClip : Object { public float length => 1f; }
    public class RuntimeAnimatorController : Object { public AnimationClip[] animationClips => new AnimationClip[0]; }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime { get; internal set; }
        public float length => 1f;
        public float speed { get; internal set; }
        public bool loop => true;
        public bool IsName(string name) => name == state;
    }

    // Placeholder clips are one second long; normalizedTime counts loops (1.0 = one loop).
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        string state = "";
        float t;
        public Animator() { World.animators.Add(this); }
        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; } = new RuntimeAnimatorController();
        internal void Advance(float dt) => t += dt * speed;
        public void SetBool(string name, bool v) => values[name] = v;
        public void SetInteger(string name, int v) => values[name] = v;
        public void SetFloat(string name, float v) => values[name] = v;
        public void SetTrigger(string name) => values[name] = true;
        public void ResetTrigger(string name) => values.Remove(name);
        public bool GetBool(string name) => values.TryGetValue(name, out var v) && v is bool b && b;
        public int GetInteger(string name) => values.TryGetValue(name, out var v) && v is int i ? i : 0;
        public float GetFloat(string name) => values.TryGetValue(name, out var v) && v is float f ? f : 0;
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) { state = stateName; t = normalizedTime; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) =>
            new AnimatorStateInfo { state = state, normalizedTime = t, speed = speed };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
    }
    public class AudioListener : Behaviour { public static float volume { get; set; } = 1f; }

    public class Camera : Behaviour
    {
        public static Camera main => null;
    }
    public class Renderer : Component { public int sortingOrder { get; set; } public bool enabled { get; set; } = true; }
    public class MeshRenderer : Renderer { }

    public static class RectTransformUtility
    {
        // Screen point taken as world point (world = sum of local positions in the stand-in).
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, 0);
            return true;
        }
    }
}
