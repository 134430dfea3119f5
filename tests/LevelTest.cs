using System.Reflection;
using UnityEngine;
using Xunit;

// The stand-in's scene is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds a level as a scene holds it, with the example's prefabs, and steps it on the host.
public abstract class LevelTest
{
    protected LevelTest() => Host.Reset();

    // An AI or AImp enemy placed from the example's prefab, as the level places it.
    protected static T Enemy<T>(Vector3 at, params Vector3[] path) where T : Component
    {
        bool mp = typeof(T) == typeof(AImp);
        Transform prefab = Level.Enemy(mp, Level.Bullet("be"), path);
        return ((Transform)(mp ? Network.Instantiate(prefab, at, Quaternion.identity, 0) : Object.Instantiate(prefab, at, Quaternion.identity))).GetComponent<T>();
    }

    // A bullet tagged tag that has just reached what stands at the target.
    protected static void Hit(Component target, string tag = "bp") => Object.Instantiate(Level.Bullet(tag), target.transform.position, Quaternion.identity);

    // Hits in as many frames, then one more frame for the enemy to act on them.
    protected static void Shoot(Component enemy, int hits)
    {
        for (int hit = 0; hit < hits; hit++)
        {
            Hit(enemy);
            Host.Step();
        }
        Host.Step();
    }

    // A network player of peer number peer, with playerHealthmp and a main camera child.
    protected static GameObject Peer(Vector3 at, int peer = 0)
    {
        GameObject p = Level.Make("player", "Player", at, typeof(BoxCollider), typeof(NetworkView), typeof(playerHealthmp));
        Host.Own(p.GetComponent<NetworkView>(), peer);
        Level.Make("cam", "MainCamera", at, typeof(Camera)).transform.parent = p.transform;
        return p;
    }

    protected static int Pods => GameObject.Find("damagetexture").GetComponent<sighted>().pods;

    protected static Vector3[] Trail(Component enemy, params Vector3[] set)
    {
        FieldInfo trail = enemy.GetType().GetField("returnPath", BindingFlags.Instance | BindingFlags.NonPublic);
        if (set.Length > 0)
            trail.SetValue(enemy, set);
        return (Vector3[])trail.GetValue(enemy);
    }

    protected static void Near(Vector3 expected, Vector3 actual, float within = 0.001f) =>
        Assert.True(Vector3.Distance(expected, actual) < within, $"{actual} is not {expected}");
}
