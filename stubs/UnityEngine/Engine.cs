// Stand-in for the Unity engine's player: it creates the scene's components, calls their Awake and
// Start, moves Time.time and resumes their coroutines, as the engine does for a game's scripts.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private class Coroutine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator body;
            public float due;
        }

        private static readonly List<MonoBehaviour> added = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();

        public static T Add<T>() where T : MonoBehaviour, new()
        {
            T component = new T();
            Call(component, "Awake");
            added.Add(component);
            return component;
        }

        public static void Frame(float seconds)
        {
            MonoBehaviour[] starting = added.ToArray();
            added.Clear();
            foreach (MonoBehaviour component in starting)
            {
                // An IEnumerator Start is only invoked here, so none of its body runs, whereas
                // Unity runs such a Start as a coroutine.
                Call(component, "Start");
            }
            Time.time += seconds;
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutines.Contains(coroutine) && Time.time >= coroutine.due)
                {
                    Resume(coroutine);
                }
            }
        }

        internal static void Start(MonoBehaviour owner, string name)
        {
            MethodInfo method = owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Coroutine coroutine = new Coroutine { owner = owner, name = name, body = (IEnumerator)method.Invoke(owner, null) };
            coroutines.Add(coroutine);
            Resume(coroutine);
        }

        internal static void Stop(MonoBehaviour owner, string name)
        {
            coroutines.RemoveAll(c => c.owner == owner && c.name == name);
        }

        private static void Resume(Coroutine coroutine)
        {
            if (!coroutine.body.MoveNext())
            {
                coroutines.Remove(coroutine);
                return;
            }
            WaitForSeconds wait = coroutine.body.Current as WaitForSeconds;
            // Anything but WaitForSeconds resumes on the next frame here, whereas Unity waits on
            // other yielded instructions, such as a yielded Coroutine, until they finish.
            coroutine.due = Time.time + (wait == null ? 0 : wait.seconds);
        }

        private static void Call(MonoBehaviour component, string name)
        {
            MethodInfo method = component.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
            if (method != null)
            {
                method.Invoke(component, null);
            }
        }
    }
}
