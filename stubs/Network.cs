// A stand-in for the Unity engine, written from the scripts' own calls; it is not Unity.
// Legacy networking in one process: this peer's calls reach its own objects only.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public struct NetworkPlayer
    {
        internal int id;
        public static bool operator ==(NetworkPlayer a, NetworkPlayer b) => a.id == b.id;
        public static bool operator !=(NetworkPlayer a, NetworkPlayer b) => a.id != b.id;
    }

    public struct NetworkViewID
    {
        internal int id;
    }

    public struct NetworkMessageInfo { }

    public enum RPCMode { All, AllBuffered }

    [AttributeUsage(AttributeTargets.Method)]
    public class RPCAttribute : Attribute { }

    // A writing stream records the values in order; a reading one made from them hands them back.
    public class BitStream
    {
        readonly List<object> values;
        int next;

        internal BitStream(List<object> values, bool isWriting)
        {
            this.values = values;
            this.isWriting = isWriting;
        }

        public bool isWriting { get; }
        public void Serialize(ref float value) => Pass(ref value);
        public void Serialize(ref Vector3 value) => Pass(ref value);
        public void Serialize(ref Quaternion value) => Pass(ref value);

        void Pass<T>(ref T value)
        {
            if (isWriting)
                values.Add(value);
            else
                value = (T)values[next++];
        }
    }

    public static class Network
    {
        internal static int views;
        public static bool isServer { get; internal set; }
        public static NetworkPlayer player { get; internal set; }

        public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
        {
            Object copy = Object.Instantiate(prefab, position, rotation);
            foreach (Component c in (copy as GameObject ?? ((Component)copy).gameObject).comps)
                if (c is NetworkView view)
                {
                    view.owner = player;
                    view.viewID = new NetworkViewID { id = ++views };
                }
            return copy;
        }

        public static void Destroy(GameObject gameObject) => Object.Destroy(gameObject);

        // No peer joins later, so no call is kept for one.
        public static void RemoveRPCs(NetworkViewID viewID) { }
    }

    public class NetworkView : Behaviour
    {
        public NetworkPlayer owner { get; internal set; }
        public NetworkViewID viewID { get; internal set; }
        public bool isMine => owner == Network.player;

        // All and AllBuffered both include this peer, the only one in the process.
        public void RPC(string name, RPCMode mode, params object[] args)
        {
            foreach (Component c in gameObject.comps.ToArray())
            {
                MethodInfo m = c.GetType().GetMethod(name);
                if (m != null && m.IsDefined(typeof(RPCAttribute)))
                    m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }
    }
}
