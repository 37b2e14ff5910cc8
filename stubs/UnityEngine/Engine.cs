// Stand-in for Unity's player loop (the host program). Step runs one frame in Unity's order:
// Awake, then Start, then the 2D triggers, Update and the coroutines. Reset destroys the scene.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.InputSystem;

namespace UnityEngine
{
    public class Coroutine
    {
        internal IEnumerator routine;
        internal bool done;
        internal float resumeAt;
        internal int yieldedFrame;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Engine
    {
        private static readonly List<Component> components = new List<Component>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        private static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();
        private static int nextId, frame;

        internal static void Register(Component component)
        {
            component.id = nextId++;
            components.Add(component);
        }

        /// <summary>Runs one frame of dt seconds.</summary>
        public static void Step(float dt)
        {
            frame++;
            Time.deltaTime = dt;
            Time.time += dt;
            Gamepad.current.Sample();

            // Awake runs here, on the first step after a component is added, unlike Unity, which
            // calls Awake as soon as a component is added to an active object.
            for (int i = 0; i < components.Count; i++)
            {
                Component c = components[i];
                if (!c.awoken && c.gameObject.activeInHierarchy)
                {
                    c.awoken = true;
                    Send(c, "Awake");
                }
            }
            for (int i = 0; i < components.Count; i++)
            {
                Component c = components[i];
                if (c.awoken && !c.started && Runs(c))
                {
                    c.started = true;
                    Send(c, "Start");
                }
            }
            Triggers();
            foreach (Component c in components.ToArray())
            {
                if (c.started && Runs(c))
                {
                    Send(c, "Update");
                }
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && co.yieldedFrame < frame && Time.time >= co.resumeAt)
                {
                    Resume(co);
                }
            }
            coroutines.RemoveAll(co => co.done);
        }

        /// <summary>Destroys every object and sets time, tweens, sounds and the gamepad back.</summary>
        public static void Reset()
        {
            foreach (Component c in components)
            {
                c.destroyed = true;
                c.gameObject.destroyed = true;
            }
            components.Clear();
            coroutines.Clear();
            touching.Clear();
            Time.time = 0;
            DG.Tweening.DOTween.KillAll();
            FMODUnity.RuntimeManager.played.Clear();
            FMODUnity.RuntimeManager.playing.Clear();
            Gamepad.current = new Gamepad();
        }

        /// <summary>
        /// The owner is ignored, so a coroutine keeps running after its object is deactivated or
        /// destroyed, unlike Unity, which stops it.
        /// </summary>
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { routine = routine };
            coroutines.Add(co);
            Resume(co);
            return co;
        }

        private static void Resume(Coroutine co)
        {
            if (!co.routine.MoveNext())
            {
                co.done = true;
                return;
            }
            co.yieldedFrame = frame;
            // Only WaitForSeconds delays; any other yielded value, a Coroutine included, resumes
            // on the next step, unlike Unity, which waits for a yielded Coroutine to finish.
            co.resumeAt = co.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        private static bool Runs(Component c) => c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);

        private static void Triggers()
        {
            var colliders = components.OfType<Collider2D>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Vector3 d = a.transform.position - b.transform.position;
                    if ((a.isTrigger || b.isTrigger) && d.x * d.x + d.y * d.y < (a.radius + b.radius) * (a.radius + b.radius))
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach (var pair in now)
            {
                Message(pair, touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            }
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList())
            {
                Message(pair, "OnTriggerExit2D");
            }
            touching = now;
        }

        private static void Message((Collider2D a, Collider2D b) pair, string method)
        {
            foreach (MonoBehaviour m in pair.a.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Send(m, method, pair.b);
            }
            foreach (MonoBehaviour m in pair.b.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Send(m, method, pair.a);
            }
        }

        /// <summary>Calls a lifecycle or trigger method by name, private ones included.</summary>
        private static void Send(Component c, string method, object arg = null)
        {
            var key = (c.GetType(), method);
            if (!methods.TryGetValue(key, out MethodInfo info))
            {
                info = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[key] = info;
            }
            try
            {
                info?.Invoke(c, info.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                // An exception ends the step and reaches the caller, unlike Unity, which logs it
                // and goes on with the other scripts.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
