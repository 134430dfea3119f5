/*
 * Each test builds a networked scene through Level and Host, steps frames, and checks enemy
 * targets, movement, health and tint, the pods count read from the damagetexture object, trails,
 * respawns, walker motion and stream copies. The constructor in LevelTest resets the host before
 * every test. Level.Server or Host.Peer sets the process's role before anything is placed. Tests
 * that call Host.Reset part-way rebuild the scene from nothing for a second case.
 */
using UnityEngine;
using Xunit;

public class MultiplayerTests : LevelTest
{
    [Fact]
    public void Server_enemy_targets_a_heard_player_tells_its_peer_and_shoots()
    {
        Level.Server();
        GameObject player = Peer(Vector3.zero);
        AImp ai = Enemy<AImp>(new Vector3(0, 0, 6), new Vector3(0, 0, 20));
        Host.Step();
        // The player stands at the origin, behind the enemy at z 6, whose patrol point lies ahead
        // at z 20. A target of zero after one frame is therefore the heard player, and Pods counts
        // that one sighting.
        Assert.Equal((Vector3.zero, 1), (ai.target, Pods));
        Assert.NotNull(GameObject.Find("damagetexture").GetComponent<GUITexture>());
        Host.Step(100);
        Assert.True(player.GetComponent<playerHealthmp>().health < 10);
    }

    [Fact]
    public void Server_enemy_acts_only_on_the_server_counts_pods_for_its_target_peer_and_takes_the_nearer_player()
    {
        // As a non-server peer numbered 1 this process gets no damagetexture from Level.Server, so
        // one is made by hand for the Pods read below.
        Host.Peer(false, 1);
        Level.Make("damagetexture", "Untagged", Vector3.zero, typeof(sighted));
        Peer(Vector3.zero, 1);
        AImp ai = Enemy<AImp>(new Vector3(0, 0, 6), new Vector3(0, 0, 20));
        Hit(ai);
        Host.Step(60);
        // On this peer the enemy stays at z 6, counts no pod and keeps health 5 despite the hit.
        Assert.Equal((new Vector3(0, 0, 6), 0, 5f), (ai.transform.position, Pods, ai.health));
        Host.Reset();
        Level.Server();
        Peer(new Vector3(0, 0, -2), 1);
        // From the enemy at z 6, the player at z 2 is 4 away and the one at z -2 is 8 away. The
        // nearer one must win.
        GameObject near = Peer(new Vector3(0, 0, 2), 0);
        ai = Enemy<AImp>(new Vector3(0, 0, 6), new Vector3(0, 0, 20));
        Host.Step();
        Assert.Equal((near.transform.position, 1), (ai.target, Pods));
        Vector3 at = ai.transform.position;
        Host.Step();
        // One frame moves the enemy exactly its speed, to four decimals.
        Assert.Equal(ai.speed, Vector3.Distance(at, ai.transform.position), 4);
        near.transform.position = new Vector3(0, 0, -1000);
        Host.Step();
        // With the near player 1000 units off, the target falls back to the peer-1 player at z -2,
        // and Pods reads 0. The pod count follows the peer-0 target only.
        Assert.Equal((new Vector3(0, 0, -2), 0), (ai.target, Pods));
        Shoot(ai, 5);
        Assert.Equal(0, Pods);
    }

    [Fact]
    public void Server_enemy_takes_damage_syncs_its_state_and_drops_a_player_who_leaves()
    {
        Level.Server();
        GameObject player = Peer(Vector3.zero, 1);
        AImp ai = Enemy<AImp>(new Vector3(0, 0, 6), new Vector3(0, 0, 20));
        // The copy starts at (9, 9, 9), so any match after the sync can only come from the stream.
        AImp copy = Enemy<AImp>(new Vector3(9, 9, 9), new Vector3(0, 0, 20));
        Hit(ai);
        Host.Step();
        Color tint = ai.GetComponent<Renderer>().material.color;
        // One hit takes health from 5 to 4 and tints the material to r 0.9375 and g and b 0.75.
        Assert.Equal((4f, 0.9375f, 0.75f, 0.75f), (ai.health, tint.r, tint.g, tint.b));
        Host.Sync(ai, copy);
        Assert.Equal((ai.transform.position, ai.transform.rotation, 4f), (copy.transform.position, copy.transform.rotation, copy.health));
        // The leave is reported by hand with the player's owner before the player is destroyed.
        // After that, the target must return to the patrol point.
        ai.OnPlayerDisconnected(player.GetComponent<NetworkView>().owner);
        Network.Destroy(player);
        Host.Step(100);
        Assert.Equal(new Vector3(0, 0, 20), ai.target);
    }

    [Fact]
    public void Server_enemy_killed_by_hits_comes_back_after_t_seconds_with_its_patrol()
    {
        Level.Server();
        Peer(Vector3.zero);
        Vector3 start = new Vector3(0, 0, 6);
        Vector3[] path = { new Vector3(0, 0, 20), new Vector3(0, 0, -20) };
        AImp ai = Enemy<AImp>(start, path);
        // The key is set before the first frame, so the respawned enemy must carry key 1 as both
        // key and startkey.
        ai.key = 1;
        Host.Step();
        Shoot(ai, 5);
        Host.Step();
        Assert.True(ai == null);
        Assert.Equal(0, Pods);
        // Five hits kill it. The drop leaves one or two healthpacks, and Pods is 0 with the enemy
        // gone.
        Assert.InRange(GameObject.FindGameObjectsWithTag("healthpack").Length, 1, 2);
        Host.Step(155);
        AImp back = GameObject.FindGameObjectsWithTag("Enemy")[0].GetComponent<AImp>();
        Assert.Equal((path, 1, 1), (back.path, back.key, back.startkey));
        // Unlike the single-player explosion, no object named explosion is left after the respawn.
        Near(start, back.transform.position, 0.5f);
        Assert.Null(GameObject.Find("explosion"));
    }

    [Fact]
    public void Trails_drop_points_by_their_own_rules_while_the_patrol_point_is_hidden()
    {
        // The wall spans x -10 to 10 and z 4.5 to 5.5, so it stands between the origin and both
        // the patrol point and any trail point at z 8.
        void Wall() => Level.Make("wall", "Untagged", new Vector3(0, 0, 5), typeof(BoxCollider)).GetComponent<Collider>().size = new Vector3(20, 2, 1);
        Level.Player(new Vector3(0, 0, -1000));
        Wall();
        Vector3 a = new Vector3(1, 0, 1), blocked = new Vector3(0, 0, 8), c = new Vector3(-1, 0, -2);
        AI ai = Enemy<AI>(Vector3.zero, new Vector3(0, 0, 20));
        Trail(ai, a, blocked, c);
        Host.Step();
        // Only (0,0,8), beyond the wall, is dropped. Points a and c on the near side stay.
        Assert.Equal(new[] { a, c }, Trail(ai));
        Host.Reset();
        Level.Server();
        Wall();
        AImp aimp = Enemy<AImp>(Vector3.zero, new Vector3(0, 0, 20));
        Trail(aimp, new Vector3(1, 0, 8), blocked, c);
        Host.Step();
        // Both points beyond the wall go, leaving only c.
        Assert.Equal(new[] { c }, Trail(aimp));
    }

    [Fact]
    public void Antifreeze_brings_the_player_back_where_it_was_when_the_camera_goes()
    {
        Host.Peer(true, 0);
        var restore = (antifreeze)Level.Make("antifreeze", "Untagged", Vector3.zero, typeof(antifreeze)).GetComponent(typeof(antifreeze));
        restore.player = Host.Prefab(Level.Make("player", "Player", Vector3.zero, typeof(NetworkView), typeof(playerHealthmp)));
        restore.cam = Host.Prefab(Level.Make("cam", "MainCamera", Vector3.zero, typeof(Camera)));
        Host.Step();
        Transform player = Camera.main.transform.parent;
        player.position = new Vector3(5, 0, 3);
        player.GetComponent<playerHealthmp>().health = 7;
        Host.Step();
        Object.Destroy(Camera.main.gameObject);
        // After the camera is destroyed, two frames are enough to get a fresh player whose
        // position and health match the values set on the old one.
        Host.Step(2);
        Transform again = Camera.main.transform.parent;
        Assert.True(again != player);
        Assert.Equal((new Vector3(5, 0, 3), 7), (again.position, again.GetComponent<playerHealthmp>().health));
        // The new main camera sits 0.9 above the restored player.
        Near(new Vector3(5, 0.9f, 3), Camera.main.transform.position);
    }

    [Fact]
    public void Enemy_bullet_takes_one_health_from_the_player_it_enters()
    {
        GameObject player = Peer(Vector3.zero);
        Object.Instantiate(Level.Shot(), Vector3.zero, Quaternion.identity);
        Host.Step();
        // The shot is placed on the player, and health falls from 10 to 9 in one frame.
        Assert.Equal(9, player.GetComponent<playerHealthmp>().health);
    }

    [Fact]
    public void Walker_moves_its_way_falls_jumps_only_after_landing_and_a_copy_follows_the_stream()
    {
        // The floor's top face is at y 0. The walker is 2 tall, so it rests with its centre at y
        // 1. Its 90-degree yaw sends Vertical input along +x.
        Level.Make("floor", "Untagged", new Vector3(0, -0.5f, 0), typeof(BoxCollider)).GetComponent<Collider>().size = new Vector3(20, 1, 20);
        GameObject walker = Level.Make("player", "Player", new Vector3(0, 3, 0), typeof(CharacterController), typeof(NetworkView), typeof(FPSWalkermp));
        walker.transform.rotation = Quaternion.Euler(0, 90, 0);
        walker.GetComponent<Collider>().size = new Vector3(1, 2, 1);
        GameObject copy = Level.Make("player", "Player", new Vector3(-5, 3, 0), typeof(CharacterController), typeof(NetworkView), typeof(FPSWalkermp));
        Host.Own(copy.GetComponent<NetworkView>(), 1);
        Host.Axis("Vertical", 1);
        Host.Button("Jump", true);
        float y = 3;
        int frames = 0;
        for (; walker.transform.position.y > 1; frames++, y = walker.transform.position.y)
        {
            Host.Step();
            // With Jump held the whole way down, y must still fall every frame; it may only jump
            // once it has landed.
            Assert.True(walker.transform.position.y < y);
        }
        // x grows 6 × 0.02 = 0.12 per frame, so 20 falling frames would put it at x 2.4.
        Near(new Vector3(6 * 0.02f * frames, 1, 0), walker.transform.position, 0.01f);
        Host.Step();
        Assert.True(walker.transform.position.y > 1);
        Assert.Equal(new Vector3(-5, 3, 0), copy.transform.position);
        // The copy is owned by peer 1, so it does not move on its own and its walker script is
        // off.
        Assert.False(copy.GetComponent<FPSWalkermp>().enabled);
        Host.Sync(walker.GetComponent<FPSWalkermp>(), copy.GetComponent<FPSWalkermp>());
        Assert.Equal((walker.transform.position, walker.transform.rotation), (copy.transform.position, copy.transform.rotation));
        Host.Button("Jump", false);
        // Move stops a fall only while |x| < (1 + 20) / 2 = 10.5. Past x 11 no floor is below, and
        // the first frame off the edge must drop it by less than 0.1.
        while (walker.transform.position.x < 11)
            Host.Step();
        y = walker.transform.position.y;
        Host.Step();
        Assert.True(y - walker.transform.position.y < 0.1f);
    }

    [Fact]
    public void Multiplayer_health_follows_playerHealth_rules()
    {
        GameObject player = Peer(new Vector3(2, 0, 0));
        player.GetComponent<playerHealthmp>().health = 3;
        Host.Step();
        player.transform.position = Vector3.zero;
        Hit(player.transform, "bbe");
        Host.Step();
        // The hit leaves health at 3, the value set before the first frame. The player is also put
        // back at (2,0,0), where it stood on that frame.
        Assert.Equal((3, new Vector3(2, 0, 0)), (player.GetComponent<playerHealthmp>().health, player.transform.position));
    }
}
