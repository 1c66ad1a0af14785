// Stand-in for Unity: the built-in components the game uses — Animator (with animation events), 2D colliders and
// trigger overlaps, Rigidbody2D, Camera, AudioSource, renderers — and the assets TextAsset, AudioClip, Sprite.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// The built-in components keep their fields and run a reduced simulation. Animator queues
    /// named events, and StepAll sends each one once its delay has run down. Physics2D compares the
    /// enabled box colliders pairwise each frame to send trigger messages, and Camera maps
    /// positions for an orthographic view.
    /// </summary>
    public class TextAsset : Object { public string text = ""; }
    public class AudioClip : Object { public float length = 1f; }
    public class Sprite : Object { }

    /// <summary>Keeps parameters and state; an event named in the prefab description is sent to this object
    /// a fixed time after its trigger, rising bool or state.</summary>
    public class Animator : Behaviour
    {
        [Serializable]
        internal class AnimEvent { public string name = "", message = "", arg = ""; public float delay; }

        [SerializeField] internal List<AnimEvent> events = new List<AnimEvent>();
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        class Due { public AnimEvent e; public float left; }
        readonly List<Due> pending = new List<Due>();

        public float speed { get; set; } = 1;
        public string currentState { get; private set; }

        public void SetBool(string name, bool value)
        {
            bool old = GetBool(name);
            parameters[name] = value;
            if (value && !old) Fire(name);
            if (!value) pending.RemoveAll(p => p.e.name == name);
        }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool b && b; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetTrigger(string name) { parameters[name] = true; Fire(name); }
        public void ResetTrigger(string name) { parameters.Remove(name); }
        public void Play(string stateName) { currentState = stateName; Fire(stateName); }

        void Fire(string name)
        {
            foreach (AnimEvent e in events)
                if (e.name == name) pending.Add(new Due { e = e, left = e.delay });
        }

        /// <summary>Enabling enters the default state: the events named Entry (an effect whose clip plays once).</summary>
        void OnEnable() { Fire("Entry"); }
        void OnDisable() { pending.Clear(); parameters.Clear(); }

        internal static void StepAll()
        {
            foreach (Animator a in Object.FindObjectsOfType(typeof(Animator)).Cast<Animator>())
            {
                if (!a.enabled || a.pending.Count == 0) continue;
                foreach (Due p in a.pending.ToArray())
                {
                    p.left -= Time.deltaTime * a.speed;
                    if (p.left <= 0 && a.pending.Remove(p))
                        a.gameObject.SendMessage(p.e.message, string.IsNullOrEmpty(p.e.arg) ? null : p.e.arg, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal virtual bool Overlaps(Collider2D other) { return false; }
        public virtual bool OverlapPoint(Vector2 point) { return false; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 center;

        void Bounds(out Vector2 min, out Vector2 max)
        {
            Vector3 s = transform.lossyScale;
            Vector3 c = transform.TransformPoint(center);
            // The box ignores rotation and stays axis-aligned in world space, unlike Unity's
            // BoxCollider2D, which turns with its transform.
            Vector2 half = new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) / 2;
            min = (Vector2)c - half;
            max = (Vector2)c + half;
        }

        public override bool OverlapPoint(Vector2 point)
        {
            Vector2 min, max;
            Bounds(out min, out max);
            return min.x <= point.x && point.x <= max.x && min.y <= point.y && point.y <= max.y;
        }

        internal override bool Overlaps(Collider2D other)
        {
            BoxCollider2D b = other as BoxCollider2D;
            if (b == null) return false;
            Vector2 amin, amax, bmin, bmax;
            Bounds(out amin, out amax);
            b.Bounds(out bmin, out bmax);
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y;
        }
    }

    /// <summary>Once a frame: overlapping enabled colliders, one of them a trigger, get OnTriggerEnter2D on the first
    /// frame of the overlap and OnTriggerStay2D on the frames after.</summary>
    internal static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Step()
        {
            Collider2D[] cs = Object.FindObjectsOfType(typeof(Collider2D)).Cast<Collider2D>().Where(c => c.enabled).ToArray();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cs.Length; i++)
                for (int j = i + 1; j < cs.Length; j++)
                {
                    Collider2D a = cs[i], b = cs[j];
                    // A pair needs no Rigidbody2D to get trigger messages here, and no
                    // OnTriggerExit2D is sent when an overlap ends; Unity needs a Rigidbody2D on
                    // one of the two and sends the exit message.
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
                    string msg = touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                    now.Add((a, b));
                    a.gameObject.SendMessage(msg, b, SendMessageOptions.DontRequireReceiver);
                    if (!b.destroyed) b.gameObject.SendMessage(msg, a, SendMessageOptions.DontRequireReceiver);
                }
            touching = now;
        }
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1, drag, gravityScale = 1;
        public bool fixedAngle;
    }

    /// <summary>Orthographic: world units map to the screen around the camera's position.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 3.6f;
        public Rect rect = new Rect(0, 0, 1, 1);
        public int cullingMask = -1;

        public static Camera main
        {
            get { return Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }

        float Aspect { get { return (float)Screen.width / Screen.height; } }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / (2 * orthographicSize * Aspect) + 0.5f) * Screen.width,
                               ((p.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, p.z - c.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * Aspect,
                               c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop, playOnAwake = true, bypassReverbZones;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true until Pause, even after the clip's length has passed; in Unity
            // it turns false when a non-looping clip ends.
            isPlaying = clip != null;
            if (isPlaying) Console.WriteLine("[audio] play " + clip.name);
        }
        public void Pause() { isPlaying = false; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component { public string text = ""; }
}
