// Stands in for the Unity player: the scenes and prefabs the host registers, and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

namespace UnityEngine
{
    public static class Engine
    {
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static List<Transform> roots = new List<Transform>();
        internal static List<GameObject> doomed = new List<GameObject>();
        internal static List<(MonoBehaviour behaviour, string method, float time)> invokes = new List<(MonoBehaviour behaviour, string method, float time)>();
        internal static List<(MonoBehaviour behaviour, IEnumerator steps)> routines = new List<(MonoBehaviour behaviour, IEnumerator steps)>();
        internal static string nextScene;
        internal static AsyncOperation loading;

        public static void Prefab(string path, GameObject prefab)
        {
            roots.Remove(prefab.transform);
            prefabs[path] = prefab;
        }

        static void Load(string scene)
        {
            foreach (Transform root in roots.ToList())
            {
                if (!root.gameObject.persistent)
                {
                    Kill(root);
                }
            }
            Console.WriteLine("scene: " + scene);
            scenes[scene]();
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60); i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().ToList())
            {
                if (behaviour && behaviour.enabled && !behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().ToList())
            {
                if (behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.Call("Update");
                }
            }
            foreach (var invoke in invokes.ToList())
            {
                if (invoke.time <= Time.time)
                {
                    invokes.Remove(invoke);
                    if (invoke.behaviour)
                    {
                        invoke.behaviour.Call(invoke.method);
                    }
                }
            }
            foreach (var routine in routines.ToList())
            {
                // Only an AsyncOperation that is not yet done holds a routine back. Any other
                // yielded value lets the routine step again on the next frame. In Unity, by
                // contrast, a yielded WaitForSeconds holds the routine for that many seconds.
                bool waiting = routine.steps.Current is AsyncOperation operation && !operation.isDone;
                if (!routine.behaviour || !waiting && !routine.steps.MoveNext())
                {
                    routines.Remove(routine);
                }
            }
            DOTween.Update(Time.deltaTime);
            foreach (GameObject gameObject in doomed.ToList())
            {
                if (gameObject.dieAt <= Time.time)
                {
                    doomed.Remove(gameObject);
                    Kill(gameObject.transform);
                }
            }
            if (loading != null && loading.allowSceneActivation)
            {
                nextScene = loading.scene;
                loading.progress = 1f;
                loading.isDone = true;
                loading = null;
            }
            Input.wasHeld = Input.mouseHeld;
            Input.key = KeyCode.None;
            if (nextScene != null)
            {
                // the new scene runs its first frame before the player can act
                string scene = nextScene;
                nextScene = null;
                Load(scene);
                Frame();
            }
        }

        public static IEnumerable<Transform> Active()
        {
            return roots.ToList().SelectMany(Active);
        }

        public static IEnumerable<T> Active<T>()
        {
            return Active().SelectMany(t => t.gameObject.components.OfType<T>());
        }

        static IEnumerable<Transform> Active(Transform t)
        {
            if (!t.gameObject.activeSelf)
            {
                return Enumerable.Empty<Transform>();
            }
            return new[] { t }.Concat(t.children.ToList().SelectMany(Active));
        }

        static void Kill(Transform t)
        {
            if (t.gameObject.destroyed)
            {
                return;
            }
            t.gameObject.destroyed = true;
            (t.parent == null ? roots : t.parent.children).Remove(t);
            foreach (Transform child in t.children.ToList())
            {
                Kill(child);
            }
        }
    }
}
