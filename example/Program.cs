using UnityEngine;

// Plays the host's part: builds a level from the scripts in src/, as a scene would hold them, and
// steps it on the engine stand-in, printing one status line per simulated second.
public static class Level
{
    public static void Main(string[] args)
    {
        Host.Reset();
        if (args.Length > 0 && args[0] == "mp")
            Multiplayer();
        else
            SinglePlayer();
        for (int second = 1; second <= 15; second++)
        {
            Host.Step(50);
            GameObject player = GameObject.FindGameObjectsWithTag("Player")[0];
            string line = $"t={Time.time:F0}s player health {((playerHealth)player.GetComponent(typeof(playerHealth))).health} at {player.transform.position};";
            foreach (GameObject e in GameObject.FindGameObjectsWithTag("Enemy"))
            {
                dynamic ai = e.GetComponent<AI>() ?? (Component)e.GetComponent<AImp>();
                line += $" enemy health {ai.health} at {e.transform.position} target {ai.target};";
            }
            System.Console.WriteLine($"{line} pods {GameObject.Find("damagetexture").GetComponent<sighted>().pods}; screen: {Host.ScreenText}");
        }
    }

    // A scene object with the given parts.
    public static GameObject Make(string name, string tag, Vector3 position, params System.Type[] parts)
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.position = position;
        foreach (System.Type part in parts)
            g.AddComponent(part);
        return g;
    }

    // A bullet prefab with a small collider that flies at 20 units a second.
    public static Transform Bullet(string tag, params System.Type[] parts)
    {
        GameObject b = Make("bullet", tag, Vector3.zero, parts);
        b.AddComponent(typeof(BoxCollider));
        ((bullet)b.AddComponent(typeof(bullet))).bspeed = 20;
        b.GetComponent<Collider>().size = new Vector3(0.2f, 0.2f, 0.2f);
        return Host.Prefab(b);
    }

    // A healthpack prefab: a trigger that the player walks into.
    public static Transform Pickup()
    {
        GameObject pack = Make("healthpack", "healthpack", Vector3.zero, typeof(BoxCollider), typeof(healthpack));
        pack.GetComponent<Collider>().isTrigger = true;
        return Host.Prefab(pack);
    }

    // An enemy prefab (AI, or AImp with a NetworkView) patrolling path, with a gun one unit ahead,
    // its bullet, and an explosion whose bringback (or bringbackmp) brings it back after 3 seconds.
    public static Transform Enemy(bool mp, Transform bullet, params Vector3[] path)
    {
        GameObject e = Make("enemy", "Enemy", Vector3.zero, typeof(Rigidbody), typeof(Renderer), typeof(BoxCollider), mp ? typeof(AImp) : typeof(AI));
        if (mp)
            e.AddComponent(typeof(NetworkView));
        e.GetComponent<Collider>().size = new Vector3(1, 2, 1);
        GameObject gun = Make("gun", "Untagged", new Vector3(0, 0, 1));
        gun.transform.parent = e.transform;
        GameObject explosion = Make("explosion", "Untagged", Vector3.zero, mp ? typeof(bringbackmp) : typeof(bringback));
        bringback back = explosion.GetComponent<bringback>();
        back.obj = e.transform;
        back.health = Pickup();
        back.mino = 1;
        back.maxo = 3;
        back.t = 3;
        dynamic ai = e.GetComponent<AI>() ?? (Component)e.GetComponent<AImp>();
        ai.gun = gun.transform;
        ai.bullet = bullet;
        ai.path = path;
        ai.stopDistance = 8;
        ai.explosionobj = Host.Prefab(explosion);
        ai.damagetexture = new Texture2D(1, 1);
        return Host.Prefab(e);
    }

    // "damagetexture" with sighted, and a player with a collider, playerHealth and a main camera
    // 0.9 units up that holds playergun.
    public static GameObject Player(Vector3 position)
    {
        Make("damagetexture", "Untagged", Vector3.zero, typeof(sighted));
        GameObject player = Make("Player", "Player", position, typeof(BoxCollider), typeof(playerHealth));
        GameObject cam = Make("Main Camera", "MainCamera", position + new Vector3(0, 0.9f, 0), typeof(Camera), typeof(playergun));
        cam.transform.parent = player.transform;
        cam.GetComponent<playergun>().bullet = Bullet("bp");
        return player;
    }

    // The player fires while Fire1 is held at an enemy ahead; a wall stands aside.
    public static void SinglePlayer()
    {
        Player(Vector3.zero);
        Camera.main.GetComponent<playergun>().delay = 0.5f;
        Host.Button("Fire1", true);
        Object.Instantiate(Enemy(false, Bullet("be"), new Vector3(0, 0, 20), new Vector3(0, 0, 12)), new Vector3(0, 0, 20), Quaternion.identity);
        Make("wall", "Untagged", new Vector3(4, 0, 8), typeof(BoxCollider)).GetComponent<Collider>().size = new Vector3(2, 3, 2);
    }

    // This process as the server, with "damagetexture" holding sighted.
    public static void Server()
    {
        Host.Peer(true, 0);
        Make("damagetexture", "Untagged", Vector3.zero, typeof(sighted));
    }

    // A bemp bullet prefab: a trigger, so bemp's OnTriggerEnter takes the health.
    public static Transform Shot()
    {
        Transform shot = Bullet("be", typeof(bemp));
        shot.GetComponent<Collider>().isTrigger = true;
        return shot;
    }

    // Run as the server: antifreeze spawns the walking player, a network enemy shoots bemp bullets.
    public static void Multiplayer()
    {
        Server();
        Make("floor", "Untagged", new Vector3(0, -0.5f, 0), typeof(BoxCollider)).GetComponent<Collider>().size = new Vector3(60, 1, 60);
        GameObject player = Make("player", "Player", Vector3.zero, typeof(CharacterController), typeof(NetworkView), typeof(FPSWalkermp), typeof(playerHealthmp));
        player.GetComponent<Collider>().size = new Vector3(1, 2, 1);
        antifreeze spawner = (antifreeze)Make("antifreeze", "Untagged", new Vector3(0, 1, 0), typeof(antifreeze)).GetComponent(typeof(antifreeze));
        spawner.player = Host.Prefab(player);
        spawner.cam = Host.Prefab(Make("cam", "MainCamera", Vector3.zero, typeof(Camera)));
        Transform enemy = Enemy(true, Shot(), new Vector3(0, 1, 18), new Vector3(0, 1, 10));
        Network.Instantiate(enemy, new Vector3(0, 1, 18), Quaternion.identity, 0);
        Host.Axis("Horizontal", 0.2f);
    }
}
