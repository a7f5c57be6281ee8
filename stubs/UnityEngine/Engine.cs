// Stand-in for the Unity engine: the host's frame loop, which runs the one scene as Unity would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
    public static class Engine
    {
        internal const float FrameTime = 0.02f;
        const double Late = 1e-4; // what the clock's float steps may lag behind a due time

        internal class Timer
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
            internal float repeat; // below 0: once
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Timer> timers = new List<Timer>();
        internal static List<(Object obj, double time)> doomed = new List<(Object, double)>();
        internal static double time;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // empties the scene, the timers and the clock; the same run gives the same result
        public static void Reset()
        {
            objects.Clear();
            timers.Clear();
            doomed.Clear();
            touching.Clear();
            time = 0;
            Time.timeScale = 1;
            Random.generator = new System.Random(1);
        }

        public static void Run(float seconds)
        {
            for (int frame = (int)Math.Round(seconds / FrameTime); frame > 0; frame--)
                Step();
        }

        // one frame
        public static void Step()
        {
            float dt = Time.deltaTime;
            // Bodies move by their velocity alone before any script runs; there is no gravity or
            // collision response, unlike Unity's physics.
            foreach (Rigidbody body in objects.SelectMany(g => g.components.OfType<Rigidbody>()))
                if (!body.gameObject.active)
                    body.velocity = Vector3.zero;
                else if (body.constraints != RigidbodyConstraints.FreezePosition)
                    body.transform.position += body.velocity * dt;
            Triggers();

            foreach (MonoBehaviour m in All<MonoBehaviour>())
                if (Live(m) && !m.started)
                {
                    m.started = true;
                    // Unity calls Awake and then OnEnable as soon as a component is added or its
                    // object is switched on; this stub never calls Awake and sends the first
                    // OnEnable in the frame that calls Start.
                    Call(m, "OnEnable");
                    Call(m, "Start");
                }
            foreach (MonoBehaviour m in All<MonoBehaviour>())
                if (Live(m) && m.started)
                    Call(m, "Update");
            foreach (NavMeshAgent agent in All<NavMeshAgent>())
                agent.Move(dt);

            time += dt;
            foreach (Timer t in timers.OrderBy(t => t.due).ToList())
                if (t.due <= time + Late && timers.Contains(t))
                {
                    if (t.repeat < 0)
                        timers.Remove(t);
                    else
                        t.due += t.repeat;
                    Call(t.owner, t.method);
                }

            foreach (MonoBehaviour m in All<MonoBehaviour>())
                if (Live(m) && m.started)
                    Call(m, "LateUpdate");

            foreach (var d in doomed.Where(d => d.time <= time + Late).ToList())
            {
                doomed.Remove(d);
                d.obj.destroyed = true;
                if (d.obj is GameObject g)
                {
                    objects.Remove(g);
                    g.components.ForEach(c => c.destroyed = true);
                }
            }
            timers.RemoveAll(t => t.owner.destroyed);
        }

        // a trigger and a rigidbody whose boxes overlap: Enter on the first frame, Stay after, to both objects
        static void Triggers()
        {
            var now = new HashSet<(Collider, Collider)>();
            List<Collider> colliders = Colliders();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!a.isTrigger && !b.isTrigger || a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null)
                        continue;
                    if (!a.gameObject.active || !b.gameObject.active || !Overlap(a, b))
                        continue;
                    // A pair that stops overlapping just drops out of touching: no OnTriggerExit
                    // is sent, unlike Unity.
                    string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                    now.Add((a, b));
                    foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToList())
                        Call(m, message, b);
                    foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToList())
                        Call(m, message, a);
                }
            touching = now;
        }

        static bool Overlap(Collider a, Collider b)
        {
            return a.Min.x <= b.Max.x && b.Min.x <= a.Max.x && a.Min.y <= b.Max.y && b.Min.y <= a.Max.y && a.Min.z <= b.Max.z && b.Min.z <= a.Max.z;
        }

        internal static List<Collider> Colliders() { return All<Collider>().Where(c => c.enabled).ToList(); }

        // components of active objects, as the frame begins
        static List<T> All<T>() { return objects.Where(g => g.active).SelectMany(g => g.components.OfType<T>()).ToList(); }

        static bool Live(Behaviour b) { return b.enabled && b.gameObject.active && !b.destroyed; }

        // messages and timers are found by name, private methods too; an error in one is logged and the frame goes on
        internal static void Call(MonoBehaviour target, string method, params object[] args)
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                m?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }
    }
}
