// Stands in for the Unity engine: what Unity itself does for a game, driven by the host program:
// scenes registered as code, prefabs, and the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        // Every live object, children included; prefabs are not here.
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(string, LoadSceneMode)> loads = new List<(string, LoadSceneMode)>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static int frame;

        public static void AddScene(string name, Action build)
        {
            scenes[name] = build;
        }

        // A prefab is an asset: never found, started or updated; Instantiate makes live copies of it.
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            objects.Remove(prefab);
            return prefab;
        }

        public static IEnumerable<GameObject> Roots => objects.Where(found => found.transform.parent is null).ToList();

        // Calls a public method, as a button would, on each live behaviour that has it.
        public static void Send(string method)
        {
            foreach (var behaviour in Behaviours().Where(behaviour => behaviour.GetType().GetMethod(method, Type.EmptyTypes) is not null))
                Call(behaviour, method);
        }

        // One frame of 0.02 s with these keys held.
        public static void Step(params KeyCode[] held)
        {
            Input.before = Input.held;
            Input.held = new HashSet<KeyCode>(held);
            Time.time = frame++ * Time.deltaTime;
            List<MonoBehaviour> waiting;
            while ((waiting = Behaviours().Where(behaviour => !behaviour.started).ToList()).Count > 0)
            {
                foreach (var behaviour in waiting)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (var behaviour in Behaviours())
                Call(behaviour, "FixedUpdate");
            Physics2D.Step();
            foreach (var behaviour in Behaviours())
                Call(behaviour, "Update");
            foreach (var found in objects.ToList())
            {
                if (found.marked)
                    Remove(found);
                foreach (var component in found.components.Where(component => component.marked).ToList())
                {
                    component.destroyed = true;
                    found.components.Remove(component);
                }
            }
            foreach (var (name, mode) in loads.ToList())
                Load(name, mode);
            loads.Clear();
        }

        private static void Load(string name, LoadSceneMode mode)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Console.WriteLine("error: no scene named " + name);
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (var found in objects.ToList())
                    Remove(found);
            }
            Console.WriteLine(mode == LoadSceneMode.Single ? "scene " + name : "scene " + name + " additive");
            build();
        }

        private static void Remove(GameObject found)
        {
            objects.Remove(found);
            found.destroyed = true;
            found.transform.parentTransform?.children.Remove(found.transform);
            foreach (var component in found.components)
                component.destroyed = true;
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return objects.SelectMany(found => found.components.OfType<MonoBehaviour>()).ToList();
        }

        // A message goes to a script's own method of that name; a destroyed object, or one marked to be, gets none.
        internal static void Call(Component target, string method, params object[] arguments)
        {
            if (target.marked || target.destroyed || target.gameObject.marked)
                return;
            var found = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                found?.Invoke(target, found.GetParameters().Length == 0 ? null : arguments);
            }
            catch (TargetInvocationException exception)
            {
                ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
            }
        }
    }
}
