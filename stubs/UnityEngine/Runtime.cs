// Stand-in for the Unity engine: time, input, logging, animation values, sound and display parts.
// Nothing is drawn and no sound is played; each part keeps the values that the scripts set and read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>One frame is one fixed step of 0.02 s.</summary>
    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<string> held = new HashSet<string>(), last = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();

        /// <summary>Host: sets an axis, such as "Horizontal".</summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        /// <summary>Host: holds or releases a named button from the next frame on.</summary>
        public static void SetButton(string buttonName, bool isHeld)
        {
            if (isHeld)
                held.Add(buttonName);
            else
                held.Remove(buttonName);
        }

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
        public static bool GetButton(string buttonName) => last.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => up.Contains(buttonName);

        internal static void NextFrame()
        {
            down = held.Except(last).ToHashSet();
            up = last.Except(held).ToHashSet();
            last = held.ToHashSet();
        }

        internal static void Reset()
        {
            axes.Clear();
            held.Clear();
            last.Clear();
            NextFrame();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    /// <summary>The stand-in's fixed window size.</summary>
    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>Keeps parameter values; no clips play. A trigger reads back through GetBool.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> values = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => values[name] = value;
        public bool GetBool(string name) => values.TryGetValue(name, out bool value) && value;
        public void SetTrigger(string name) => values[name] = true;
    }

    /// <summary>A named blank placeholder for a sound.</summary>
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = clip != null;
        public void PlayOneShot(AudioClip clip) => isPlaying = true;
    }

    public class Camera : Behaviour
    {
        Vector3? lastPosition;

        public static Camera main => Engine.objects.Where(o => o.activeInHierarchy && o.tag == "MainCamera")
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>Half the view's height; the width follows the screen's aspect.</summary>
        public float orthographicSize = 5;

        internal bool Sees(Vector3 point) =>
            Mathf.Abs(point.y - transform.position.y) <= orthographicSize
            && Mathf.Abs(point.x - transform.position.x) <= orthographicSize * Screen.width / Screen.height;

        /// <summary>The position's change over the last frame, per second.</summary>
        public Vector3 velocity { get; private set; }

        internal void Track()
        {
            velocity = (transform.position - (lastPosition ?? transform.position)) / Time.deltaTime;
            lastPosition = transform.position;
        }
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    /// <summary>Plays from its creation until stopped or, unless it loops, until it has played its duration.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 5;
        public bool loop = true;
        internal float startTime = Time.time;
        bool stopped;

        public bool isPlaying => !stopped && (loop || Time.time - startTime < duration);

        public void Stop() => stopped = true;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}
