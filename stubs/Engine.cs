// Stand-in for the Unity engine's player loop: the host's own member, not part of Unity's API.
// Frames of 1/60 s call Awake, Start, Update and LateUpdate by name, step coroutines and load scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float frame = 1f / 60;
        /// <summary>The loaded scene's objects, its name, the build list and the host's scene builder.</summary>
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static string scene;
        public static string[] buildList;
        public static Action<string> build;
        internal static string pending;
        static readonly List<(IEnumerator routine, float wait)> routines = new List<(IEnumerator, float)>();

        /// <summary>Drops the old scene's objects and coroutines and has the host build the new one.</summary>
        public static void Load(string name)
        {
            objects.Clear();
            routines.Clear();
            pending = null;
            scene = name;
            build(name);
        }

        public static void Frame()
        {
            Time.deltaTime = frame * Time.timeScale;
            // Objects made by an Awake or Start are woken and started in the same frame.
            List<MonoBehaviour> fresh;
            while ((fresh = Behaviours().Where(b => !b.started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour b in fresh.Where(b => !b.awoken))
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
                foreach (MonoBehaviour b in fresh)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in Behaviours().ToList())
                Call(b, "Update");
            foreach (MonoBehaviour b in Behaviours().ToList())
                Call(b, "LateUpdate");
            var due = routines.ToList();
            routines.Clear();
            foreach (var (routine, wait) in due)
            {
                if (wait - Time.deltaTime > 0.0001f)
                    routines.Add((routine, wait - Time.deltaTime));
                else
                    Step(routine);
            }
            if (pending != null)
                Load(pending);
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / frame); i > 0; i--)
                Frame();
        }

        /// <summary>The collider enters the trigger of the target: OnTriggerEnter on its behaviours.</summary>
        public static void Touch(GameObject target, Collider other)
        {
            foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList())
                Call(b, "OnTriggerEnter", other);
        }

        internal static void Step(IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((routine, (routine.Current as WaitForSeconds)?.seconds ?? 0));
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>());
        }

        static void Call(MonoBehaviour b, string method, params object[] args)
        {
            b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
        }
    }
}
