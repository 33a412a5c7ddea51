// Stands in for the Unity engine's player loop: the frame step, scene objects, invokes and the inspector's field setting.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<(MonoBehaviour target, string method, double due, float rate)> invokes =
            new List<(MonoBehaviour, string, double, float)>();

        // The game clock, in seconds.
        public static double time;

        internal static List<T> Live<T>() => objects.ToList().SelectMany(g => g.components).OfType<T>().ToList();

        internal static void Send(Component target, string method, params object[] args) =>
            target.GetType().GetMethod(method, Members)?.Invoke(target, args);

        static bool Running(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        // One frame: Awake on new components (all before any Start), Start, FixedUpdate, contacts, Update,
        // LateUpdate, due invokes, then the destroys.
        public static void Step()
        {
            // Awake runs here, at the next frame, for components added since the last one, unlike
            // Unity, which calls it as soon as a component is added to an active object.
            // Components added during this Step wait for the next one.
            foreach (var b in Live<MonoBehaviour>().Where(b => !b.awoken && b.gameObject.activeInHierarchy))
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            foreach (var b in Live<MonoBehaviour>().Where(b => b.awoken && !b.started && Running(b)))
            {
                b.started = true;
                Send(b, "Start");
            }
            Each("FixedUpdate");
            Live<Rigidbody>().ForEach(r => r.Contacts());
            Each("Update");
            Each("LateUpdate");
            Input.EndFrame();
            time += Time.deltaTime;
            foreach (var i in invokes.Where(i => i.due <= time + 1e-6).ToList())
            {
                if (!invokes.Remove(i))
                    continue;
                if (i.rate > 0)
                    invokes.Add((i.target, i.method, i.due + i.rate, i.rate));
                if (i.target)
                    Send(i.target, i.method);
            }
            doomed.ToList().ForEach(Kill);
            doomed.Clear();
        }

        static void Each(string method)
        {
            foreach (var b in Live<MonoBehaviour>().Where(b => b.started && Running(b)))
                Send(b, method);
        }

        internal static void Kill(Object o)
        {
            if (o is GameObject g)
            {
                g.transform.children.ToList().ForEach(c => Kill(c.gameObject));
                g.components.ForEach(c => c.destroyed = true);
                g.transform.parent = null;
                objects.Remove(g);
            }
            else
                ((Component)o).gameObject.components.Remove((Component)o);
            o.destroyed = true;
        }

        // A new start: every object goes, and the engine's state is as at launch.
        public static void Reset()
        {
            objects.ToList().ForEach(Kill);
            invokes.Clear();
            doomed.Clear();
            System.Array.Clear(Physics.ignored);
            Input.Release(0, 0);
            Input.EndFrame();
            time = 0;
        }

        // Sets fields by name, [SerializeField] ones included, as the scene loader does.
        public static T Set<T>(T target, params (string field, object value)[] fields)
        {
            foreach (var (field, value) in fields)
                Field(target, field).SetValue(target, value);
            return target;
        }

        public static object Get(object target, string field) => Field(target, field).GetValue(target);

        static FieldInfo Field(object target, string field) =>
            target.GetType().GetField(field, Members) ?? throw new System.MissingFieldException(target.GetType().Name, field);
    }
}
