// Stand-in for the Unity engine (a host program that no registry serves): the camera, UI, animation,
// particle and audio components. They keep their state so that the player can show it; nothing is
// drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The fixed screen that WorldToScreenPoint projects onto, in pixels.</summary>
        public const float ScreenWidth = 1080f, ScreenHeight = 1920f;

        public float orthographicSize = 5f;
        public Color backgroundColor = Color.black;

        /// <summary>The first active, enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                return Engine.ActiveSceneObjects().Where(g => g.tag == "MainCamera")
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        /// <summary>Orthographic projection: the view's centre is the screen's centre.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = orthographicSize, halfWidth = orthographicSize * ScreenWidth / ScreenHeight;
            return new Vector3((p.x / halfWidth + 1f) * 0.5f * ScreenWidth, (p.y / halfHeight + 1f) * 0.5f * ScreenHeight, p.z);
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
    }

    public class Animator : Behaviour
    {
        /// <summary>The triggers set so far, oldest first.</summary>
        public List<string> triggers = new List<string>();

        /// <summary>
        /// Only the name is recorded. No state machine or transition runs, unlike Unity's Animator,
        /// which consumes the trigger.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play() { isPlaying = true; }
    }

    public class SkinnedMeshRenderer : Component
    {
    }

    public class AudioClip : Object
    {
        /// <summary>A blank clip.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // lengthSamples, channels, frequency and stream are ignored, so the clip has no
            // samples. In Unity the clip's length comes from lengthSamples divided by frequency.
            return new AudioClip { name = name };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool isPlaying;

        /// <summary>
        /// isPlaying stays true until Stop, since nothing plays. In Unity it turns false once a
        /// clip that does not loop ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void UnPause() { isPlaying = true; }
    }

    public static class Social
    {
        static readonly LocalUser user = new LocalUser();
        internal static readonly Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();

        public static SocialPlatforms.ILocalUser localUser { get { return user; } }

        /// <summary>Keeps the score under its leaderboard id.</summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!scores.ContainsKey(board)) scores[board] = new List<long>();
            scores[board].Add(score);
            Engine.Print("[game center] score " + score + " reported to " + board);
            callback(true);
        }

        /// <summary>Prints the kept scores, lowest first.</summary>
        public static void ShowLeaderboardUI()
        {
            Engine.Print("[game center] leaderboard shown");
            foreach (KeyValuePair<string, List<long>> board in scores.OrderBy(p => p.Key))
                Engine.Print("[game center]   " + board.Key + ": " + string.Join(", ", board.Value.OrderBy(s => s)));
        }

        internal static void Reset()
        {
            user.authenticated = false;
            scores.Clear();
        }

        sealed class LocalUser : SocialPlatforms.ILocalUser
        {
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Engine.Print("[game center] local player authenticated");
                callback(true);
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList()) Engine.Guard(() => call());
        }

        /// <summary>For Instantiate: the listeners, bound to the copies of their targets.</summary>
        internal UnityEvent Copy(Func<object, object> remap)
        {
            UnityEvent copy = (UnityEvent)Activator.CreateInstance(GetType());
            // Every listener added with AddListener is carried over. Unity's Instantiate copies
            // only persistent listeners set in the editor and drops runtime ones.
            foreach (UnityAction call in listeners)
            {
                object target = remap(call.Target);
                copy.listeners.Add(target == call.Target || call.Method.IsStatic ? call
                    : (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, call.Method));
            }
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}
