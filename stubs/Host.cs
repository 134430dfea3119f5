// A stand-in for the Unity engine, written from the scripts' own calls; it is not Unity.
// The host: what the engine's player loop and a scene file would do. Not engine API.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> pending = new List<Component>();
        internal static readonly List<Object> doomed = new List<Object>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // An empty scene at time 0, with no input, on an 800 x 600 screen, not a server.
        public static void Reset(int seed = 0)
        {
            objects.Clear();
            pending.Clear();
            doomed.Clear();
            routines.Clear();
            touching.Clear();
            Input.axes.Clear();
            Input.buttons.Clear();
            GUI.drawn.Clear();
            Time.frame = 0;
            Random.rng = new System.Random(seed);
            ScreenSize(800, 600);
            Application.loadedLevel = 0;
            Peer(false, 0);
            Network.views = 0;
        }

        // An asset: never updated nor found; Instantiate makes live copies of it.
        public static Transform Prefab(GameObject gameObject)
        {
            Mark(gameObject);
            return gameObject.transform;
        }

        static void Mark(GameObject g)
        {
            g.prefab = true;
            g.Children().ForEach(Mark);
        }

        public static void ScreenSize(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static void Axis(string name, float value) => Input.axes[name] = value;

        public static void Button(string name, bool held)
        {
            if (held)
                Input.buttons.Add(name);
            else
                Input.buttons.Remove(name);
        }

        // This process as the server or as client peer number player.
        public static void Peer(bool server, int player)
        {
            Network.isServer = server;
            Network.player = new NetworkPlayer { id = player };
        }

        // The view stands for an object of peer number player.
        public static void Own(NetworkView view, int player) => view.owner = new NetworkPlayer { id = player };

        // One network update: writer's OnSerializeNetworkView writes, reader's reads the same values.
        public static void Sync(Component writer, Component reader)
        {
            var values = new List<object>();
            Send(writer, "OnSerializeNetworkView", new BitStream(values, true), new NetworkMessageInfo());
            Send(reader, "OnSerializeNetworkView", new BitStream(values, false), new NetworkMessageInfo());
        }

        // The text that OnGUI drew in the last frame.
        public static string ScreenText => string.Join(" ", GUI.drawn);

        public static void Step(int frames = 1)
        {
            for (int f = 0; f < frames; f++)
            {
                Component[] fresh = pending.ToArray();
                pending.Clear();
                foreach (Component c in fresh)
                    if (!c.go.prefab && !c.Dead)
                        Send(c, "Awake");
                foreach (Component c in fresh)
                    if (!c.go.prefab && !c.Dead)
                    {
                        c.started = true;
                        if (((Behaviour)c).enabled)
                            Send(c, "Start");
                    }
                // FixedUpdate runs exactly once per frame here, in step with Update, whereas Unity
                // runs it zero or more times a frame on its own fixed timestep.
                Each("FixedUpdate");
                Collide();
                Each("Update");
                foreach (var r in routines.ToArray())
                    if (r.at <= Time.time)
                    {
                        routines.Remove(r);
                        if (r.owner)
                            Run(r.owner, r.routine);
                    }
                GUI.drawn.Clear();
                Each("OnGUI");
                foreach (Object o in doomed.ToArray())
                    if (o is GameObject g)
                        Kill(g);
                    else if (o is Component c && c.go.comps.Remove(c))
                        c.destroyed = true;
                doomed.Clear();
                Time.frame++;
            }
        }

        internal static List<Collider> Colliders()
        {
            var all = new List<Collider>();
            foreach (GameObject g in objects)
                if (g.Live)
                    foreach (Component c in g.comps)
                        if (c is Collider k)
                            all.Add(k);
            return all;
        }

        static void Each(string message)
        {
            foreach (GameObject g in objects.ToArray())
                if (g.Live)
                    foreach (Component c in g.comps.ToArray())
                        if (c.started && ((Behaviour)c).enabled)
                            Send(c, message);
        }

        // A pair that has just begun to overlap: OnTriggerEnter when either is a trigger, else OnCollisionEnter.
        static void Collide()
        {
            List<Collider> all = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (ReferenceEquals(a.go, b.go) || !a.Touches(b))
                        continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                        continue;
                    // Only OnTriggerEnter and OnCollisionEnter are sent here, and no Rigidbody is
                    // needed; Unity also sends Stay and Exit messages, and reports contacts only
                    // when at least one of the pair has a Rigidbody.
                    bool trigger = a.isTrigger || b.isTrigger;
                    Tell(a, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? b : new Collision { collider = b });
                    Tell(b, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? a : new Collision { collider = a });
                }
            touching = now;
        }

        static void Tell(Collider c, string message, object arg)
        {
            foreach (Component k in c.go.comps.ToArray())
                if (k is MonoBehaviour)
                    Send(k, message, arg);
        }

        static void Send(Component c, string message, params object[] args)
        {
            MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null)
                return;
            object result = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
            if (result is IEnumerator routine)
                Run((MonoBehaviour)c, routine);
        }

        // A coroutine runs to its next yield and waits there for its WaitForSeconds.
        static void Run(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
        }

        static void Kill(GameObject g)
        {
            g.Children().ForEach(Kill);
            g.destroyed = true;
            objects.Remove(g);
        }
    }
}
