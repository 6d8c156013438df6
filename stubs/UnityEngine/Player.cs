// Stands in for Unity's player services on an Android phone: time, screen, input, camera and physics,
// PlayerPrefs, Debug, scene loading, and the Android activity (billing, ads, camera), which never answers paid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        Android
    }

    public enum KeyCode
    {
        None,
        Escape,
        UpArrow,
        DownArrow,
        LeftArrow,
        RightArrow
    }

    public static class Time
    {
        public static float time;
        /// <summary>
        /// deltaTime is fixed at 1/60 second, whereas in Unity it is the measured frame time.
        /// </summary>
        public static float deltaTime = 1f / 60f;
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string persistentDataPath;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseHeld;
        public static KeyCode key;
        internal static bool wasHeld;

        public static bool GetKeyDown(KeyCode code) => key == code;
        /// <summary>
        /// The button number is ignored, so every button reads the single held flag.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => mouseHeld && !wasHeld;
        public static bool GetMouseButton(int button) => mouseHeld;
        public static bool GetMouseButtonUp(int button) => !mouseHeld && wasHeld;
    }

    /// <summary>
    /// Values live in memory only and are gone when the process exits, unlike Unity's PlayerPrefs,
    /// which persist between runs.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("log: " + message);
        }
    }

    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine("android: " + methodName + " " + string.Join(" ", args));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new()
        {
            return new T();
        }
    }

    public class AsyncOperation
    {
        public float progress = 0.9f;
        public bool allowSceneActivation = true;
        public bool isDone;
        internal string scene;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 1f;

        public static Camera main => Engine.Active<Camera>().FirstOrDefault();

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2f * orthographicSize / Screen.height;
            return transform.position + new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float unit = 2f * orthographicSize / Screen.height;
            Vector3 d = p - transform.position;
            return new Vector3(d.x / unit + Screen.width / 2f, d.y / unit + Screen.height / 2f, d.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(ScreenToWorldPoint(p));
        }
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public static class Physics
    {
        /// <summary>
        /// Only BoxColliders are tested, by whether the ray origin's x and y fall inside the box;
        /// the ray's direction is ignored, and the box with the smallest z wins.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            foreach (BoxCollider box in Engine.Active<BoxCollider>())
            {
                Vector3 centre = box.transform.position;
                Vector3 size = Vector3.Scale(box.size, box.transform.lossyScale);
                bool inside = Math.Abs(ray.origin.x - centre.x) < Math.Abs(size.x) / 2 && Math.Abs(ray.origin.y - centre.y) < Math.Abs(size.y) / 2;
                if (inside && (hit.collider == null || centre.z < hit.collider.transform.position.z))
                {
                    hit.collider = box;
                }
            }
            return hit.collider != null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.nextScene = sceneName;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.loading = new AsyncOperation { scene = sceneName };
            return Engine.loading;
        }
    }
}
