// A plain stand-in for the Unity engine's player loop, not Unity's code: one Step is one frame
// (Start, FixedUpdate, physics and triggers, Update, due Invoke calls, then Destroy and LoadScene).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<(MonoBehaviour script, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static string nextScene;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void Step()
        {
            Each("Start");
            Each("FixedUpdate");
            Physics();
            Each("Update");
            foreach (var call in invokes.Where(i => i.time <= Time.time + 0.001f).ToList())
            {
                invokes.Remove(call);
                if (call.script.gameObject.activeInHierarchy)
                    Send(call.script, call.method);
            }
            Time.time += Time.deltaTime;
            objects.RemoveAll(g => g.gone);
            if (nextScene != null)
            {
                objects.ForEach(g => g.destroyed = true);
                objects.Clear();
                invokes.Clear();
                touching.Clear();
                var scene = nextScene;
                nextScene = null;
                // An unregistered scene name throws KeyNotFoundException here. Unity instead logs
                // an error for a scene that is not in the build.
                scenes[scene]();
            }
        }

        static List<T> Active<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        // Calls the method on each enabled script of the active objects: Start once, the others after it.
        static void Each(string method)
        {
            foreach (var script in Active<MonoBehaviour>())
            {
                if (script.enabled && script.gameObject.activeInHierarchy && script.started == (method != "Start"))
                {
                    script.started = true;
                    Send(script, method);
                }
            }
        }

        // Rigidbodies move by their velocity; colliders that start to overlap are told so, once.
        static void Physics()
        {
            foreach (var body in Active<Rigidbody2D>())
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            var colliders = Active<Collider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Any two overlapping enabled colliders trigger each other here, with no
                    // Rigidbody2D or isTrigger needed. Unity sends OnTriggerEnter2D only when one
                    // of the pair is a trigger and at least one has a Rigidbody2D.
                    if (((Vector2)(a.transform.position - b.transform.position)).magnitude >= a.radius + b.radius)
                        continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                        continue;
                    Trigger(a, b);
                    Trigger(b, a);
                }
            }
            touching = now;
        }

        static void Trigger(Collider2D self, Collider2D other)
        {
            if (!other.gameObject.gone)
                SendToObject(self.gameObject, "OnTriggerEnter2D", other);
        }

        internal static void SendToObject(GameObject target, string method, params object[] args)
        {
            target.components.OfType<MonoBehaviour>().ToList().ForEach(s => Send(s, method, args));
        }

        // Calls a script's method by name, as Unity does; an exception is logged and the frame goes on.
        internal static void Send(MonoBehaviour script, string method, params object[] args)
        {
            var found = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (found == null || script.gameObject.gone)
                return;
            try
            {
                found.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }
}
