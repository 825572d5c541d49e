// Stand-in for the Unity engine's time, input, physics triggers, audio, resources, settings and UI.
// Nothing is rendered or heard; physics goes no further than trigger messages.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Here it simply equals deltaTime. Unity smooths it over recent frames.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float time { get; internal set; }
        public static float timeScale = 1;
        internal static float realtime;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime
    {
        internal float seconds;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }

    public struct Touch
    {
        public Vector2 position;
    }

    /// <summary>The program that runs the frames sets the axes and the touches.</summary>
    public static class Input
    {
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 whatever the display, where Unity reports the real screen width in pixels.
        /// </summary>
        public static int width => 1080;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Rigidbody : Component
    {
        public float explosionForce;
        public Vector3 explosionPosition;

        /// <summary>
        /// Only records the force and its centre. The radius is ignored and no body moves, whereas
        /// Unity pushes the body.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            this.explosionForce = explosionForce;
            this.explosionPosition = explosionPosition;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play() => isPlaying = true;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public float volume = 1;
        public AudioClip clip;
        public AudioClip played;

        public void Play() => played = clip;
        public void PlayOneShot(AudioClip clip) => played = clip;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Resources
    {
        public static Object Load(string path) =>
            File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav")) ? new AudioClip { name = path } : null;
    }

    public class Camera : Component
    {
        public Color backgroundColor;

        public static Camera main => Engine.objects.Where(g => g.tag == "MainCamera" && g.live)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class Material : Object
    {
        public Color color;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Held in memory only, so values vanish with the process. Unity saves them between
        /// sessions.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public enum SystemLanguage
    {
        English,
        Turkish
    }

    public static class Application
    {
        public static SystemLanguage systemLanguage =>
            CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "tr" ? SystemLanguage.Turkish : SystemLanguage.English;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame, as in Unity.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestScene(sceneBuildIndex);
    }
}
