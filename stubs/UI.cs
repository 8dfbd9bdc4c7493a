// Plain stand-in for the Unity engine (not Unity): uGUI widgets, events, the event system and the
// video player, with only the members that the game's code calls.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg) { foreach (var c in calls.ToArray()) c(arg); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public Material material;
        public Material defaultMaterial { get; } = new Material();
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class InputField : Behaviour
    {
        public class SubmitEvent : UnityEvent<string> { }
        public string text = "";
        public SubmitEvent onEndEdit = new SubmitEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current => (EventSystem)FindObjectOfType(typeof(EventSystem));
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        // The stand-in decodes no video: every clip lasts 3 seconds.
        public double length = 3;
    }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler loopPointReached;
        float startedAt;
        public string url;
        public VideoClip clip;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; startedAt = Time.time; }
        public void Stop() => isPlaying = false;
        public void SetDirectAudioVolume(ushort trackIndex, float volume) { }

        // Raises loopPointReached once the clip (for a url, 3 seconds) has played.
        internal override void Tick()
        {
            if (isPlaying && Time.time - startedAt >= (clip != null ? clip.length : 3))
            {
                isPlaying = false;
                loopPointReached?.Invoke(this);
            }
        }
    }
}
