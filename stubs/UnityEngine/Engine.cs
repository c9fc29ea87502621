// A plain stand-in for the Unity engine, so that the game's scripts build and run here; not the engine.
// The engine's part: scenes in build order, frames, coroutines and trigger messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double resumeAt;
            public int frame;
        }

        static List<GameObject> objects = new List<GameObject>();
        static List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        static List<Routine> routines = new List<Routine>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static (string name, Action layout)[] buildScenes = new (string, Action)[0];
        static Action unloading;
        static double time;
        static int frameCount;
        static bool inFrame;
        static int? pendingLoad;
        internal static Scene activeScene;

        /// <summary>Every object of the loaded scene, active or not, in the order of creation.</summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        internal static void Add(GameObject gameObject) => objects.Add(gameObject);
        internal static void Add(MonoBehaviour script) => scripts.Add(script);

        /// <summary>The scenes in build order, each with the code that lays its objects out; beforeUnload runs
        /// while the old scene still stands.</summary>
        public static void Setup(Action beforeUnload, params (string name, Action layout)[] scenes)
        {
            unloading = beforeUnload;
            buildScenes = scenes;
        }

        internal static int BuildIndexOf(string name) => Array.FindIndex(buildScenes, s => s.name == name);

        /// <summary>A load asked for during a frame happens at its end; one asked for between frames at once.</summary>
        internal static void Load(int buildIndex)
        {
            if (inFrame)
            {
                pendingLoad = buildIndex;
                return;
            }
            unloading?.Invoke();
            objects = new List<GameObject>();
            scripts = new List<MonoBehaviour>();
            routines = new List<Routine>();
            touching = new HashSet<(Collider2D, Collider2D)>();
            activeScene = new Scene(buildScenes[buildIndex].name, buildIndex);
            buildScenes[buildIndex].layout();
        }

        /// <summary>One frame: Start, Update, bodies fall, triggers, coroutines, keys cleared, then a pending load.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            time += deltaTime;
            frameCount++;
            inFrame = true;
            var live = scripts.Where(Live).ToList();
            foreach (var script in live.Where(s => !s.started && Live(s)))
            {
                script.started = true;
                Call(script, "Start");
            }
            foreach (var script in live.Where(s => s.started && Live(s)))
            {
                Call(script, "Update");
            }
            foreach (var body in Active<Rigidbody2D>())
            {
                body.Fall(deltaTime);
            }
            Triggers();
            foreach (var routine in routines.ToList())
            {
                if (routines.Contains(routine) && routine.frame != frameCount && routine.owner.gameObject.activeInHierarchy && time >= routine.resumeAt - 1e-6)
                {
                    Step(routine);
                }
            }
            Input.EndFrame();
            inFrame = false;
            if (pendingLoad is int buildIndex)
            {
                pendingLoad = null;
                Load(buildIndex);
            }
        }

        static bool Live(MonoBehaviour script) => script.enabled && script.gameObject.activeInHierarchy;

        internal static List<T> Active<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToList();

        static void Call(MonoBehaviour script, string method, params object[] args)
        {
            try
            {
                script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>Runs to the first yield at once; then on in later frames, after WaitForSeconds once that much time has passed.</summary>
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        internal static void StopCoroutines(MonoBehaviour owner) => routines.RemoveAll(r => r.owner == owner);

        static void Step(Routine routine)
        {
            routine.frame = frameCount;
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            routine.resumeAt = time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        /// <summary>OnTriggerEnter2D and OnTriggerExit2D go to every script on both objects, disabled ones too.</summary>
        static void Triggers()
        {
            var colliders = Active<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (colliders[i].Touches(colliders[j].transform.position, colliders[j].radius))
                    {
                        now.Add((colliders[i], colliders[j]));
                    }
                }
            }
            var entered = now.Where(p => !touching.Contains(p)).ToList();
            var left = touching.Where(p => !now.Contains(p)).ToList();
            touching = now;
            entered.ForEach(p => Send(p, "OnTriggerEnter2D"));
            left.ForEach(p => Send(p, "OnTriggerExit2D"));
        }

        static void Send((Collider2D a, Collider2D b) pair, string message)
        {
            foreach (var script in pair.a.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Call(script, message, pair.b);
            }
            foreach (var script in pair.b.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Call(script, message, pair.a);
            }
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        /// <summary>Set by Quit; the host reads it and stops.</summary>
        public static bool quitRequested;
        public static void Quit() => quitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum KeyCode { E, W, Space }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        /// <summary>True only in the frame in which the key was pressed.</summary>
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;

        /// <summary>The host holds an axis at a value from -1 to 1, and presses a key for the next frame.</summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void PressKey(KeyCode key) => pressed.Add(key);
        internal static void EndFrame() => pressed.Clear();
    }
}

namespace UnityEngine.SceneManagement
{
    public readonly struct Scene
    {
        public string name { get; }
        public int buildIndex { get; }
        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => Engine.activeScene;
        public static void LoadScene(string sceneName) => Engine.Load(Engine.BuildIndexOf(sceneName));
        public static void LoadScene(int sceneBuildIndex) => Engine.Load(sceneBuildIndex);
    }
}
