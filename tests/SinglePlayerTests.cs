/*
 * Each test places a single-player level with Level, steps frames on Host, and checks enemy
 * targets and keys, health and tint, explosions and respawns, bullets, pickups, gunfire and the
 * damage overlay. The player is often put at far, 1000 units off, so only the enemy's own patrol
 * and trail take part. Host.Reset inside a test clears the scene before a second case is built.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SinglePlayerTests : LevelTest
{
    /// <summary>
    /// Far enough off that neither hearing nor sight reaches the player in these scenes.
    /// </summary>
    static readonly Vector3 far = new Vector3(0, 0, -1000);

    [Fact]
    public void Enemy_patrols_its_path_and_wraps_to_the_first_point()
    {
        Level.Player(far);
        Vector3[] path = { new Vector3(0, 0, 4), new Vector3(4, 0, 4) };
        AI ai = Enemy<AI>(Vector3.zero, path);
        var keys = new List<int> { 0 };
        for (int f = 0; f < 300 && keys.Count < 4; f++)
        {
            Host.Step();
            // A key change is logged only when it differs from the last one logged. At each change
            // the enemy must be within 1.1 of the point just left, and its target must be the new
            // key's point.
            if (ai.key != keys[^1])
            {
                Near(path[keys[^1]], ai.transform.position, 1.1f);
                keys.Add(ai.key);
                Assert.Equal(path[ai.key], ai.target);
            }
        }
        // Two points and four logged keys prove that the key wraps from the last point back to 0.
        Assert.Equal(new[] { 0, 1, 0, 1 }, keys);
    }

    [Fact]
    public void Enemy_walks_back_its_trail_while_a_wall_hides_its_patrol_point()
    {
        Vector3 point = new Vector3(0, 0, -10), player = new Vector3(4, 0, 0);
        Level.Player(player);
        Level.Make("wall", "Untagged", new Vector3(0, 0, -5), typeof(BoxCollider)).GetComponent<Collider>().size = new Vector3(6, 2, 1);
        AI ai = Enemy<AI>(Vector3.zero, point);
        // With hearing and sight at zero, only the hit can turn it toward the player at (4,0,0).
        // The wall at z -5 then hides the point at z -10, so the start at zero, taken from its
        // trail, comes before the point itself.
        ai.hearing = ai.sightRange = 0;
        Hit(ai);
        var targets = new List<Vector3>();
        for (int f = 0; f < 600 && targets.Count < 3; f++)
        {
            Host.Step();
            if (targets.Count == 0 || ai.target != targets[^1])
                targets.Add(ai.target);
        }
        Assert.Equal(new[] { player, Vector3.zero, point }, targets);
    }

    [Fact]
    public void Enemy_hears_the_player_behind_it_raises_pods_shoots_and_keeps_its_distance()
    {
        GameObject player = Level.Player(Vector3.zero);
        AI ai = Enemy<AI>(new Vector3(0, 0, 6), new Vector3(0, 0, 20));
        GameObject overlay = GameObject.Find("damagetexture");
        Host.Step();
        Assert.Equal(Vector3.zero, ai.target);
        Assert.Equal(1, Pods);
        Assert.Same(ai.damagetexture, ((GUITexture)overlay.GetComponent(typeof(GUITexture))).texture);
        Host.Step(200);
        Assert.True(player.GetComponent<playerHealth>().health < 10);
        // After 200 frames it holds at stopDistance from the player, give or take 0.2.
        Assert.InRange(Vector3.Distance(ai.transform.position, Vector3.zero), ai.stopDistance - 0.2f, ai.stopDistance + 0.2f);
        player.transform.position = far;
        Host.Step();
        Assert.Equal(0, Pods);
    }

    [Fact]
    public void Enemy_sees_ahead_never_behind_and_a_boss_loads_its_level_instead_of_exploding()
    {
        GameObject player = Level.Player(Vector3.zero);
        AI ai = Enemy<AI>(new Vector3(0, 0, 6), new Vector3(0, 0, 20));
        ai.hearing = 0;
        ai.boss = true;
        ai.leveltoload = 2;
        Host.Step(50);
        // With hearing off, the player behind it at the origin is ignored for 50 frames. Moved to
        // z 30, ahead of it, the player becomes the target.
        Assert.Equal(new Vector3(0, 0, 20), ai.target);
        player.transform.position = new Vector3(0, 0, 30);
        Host.Step();
        Assert.Equal(player.transform.position, ai.target);
        Shoot(ai, 5);
        Assert.True(ai == null);
        // A boss death loads level 2 and leaves no explosion object.
        Assert.Equal(2, Application.loadedLevel);
        Assert.Null(GameObject.Find("explosion"));
    }

    [Fact]
    public void Enemy_tints_red_when_hit_and_leaves_an_explosion_carrying_its_patrol_at_zero()
    {
        Level.Player(far);
        Vector3 start = new Vector3(2, 0, 0);
        Vector3[] path = { new Vector3(2, 0, 9), new Vector3(2, 0, -9) };
        AI ai = Enemy<AI>(start, path);
        ai.key = 1;
        Hit(ai);
        Host.Step();
        Color tint = ai.GetComponent<Renderer>().material.color;
        Assert.Equal((4f, 0.9375f, 0.75f, 0.75f), (ai.health, tint.r, tint.g, tint.b));
        Shoot(ai, 4);
        Assert.True(ai == null);
        Assert.Equal(0, Pods);
        var back = (bringback)GameObject.Find("explosion").GetComponent(typeof(bringback));
        // One hit took health from 5 to 4; four more make five, which kills it. The explosion
        // keeps the path, the start (2,0,0) and key 1 for the respawn.
        Assert.Equal((path, start, 1), (back.path, back.bringbackposition, back.key));
    }

    [Fact]
    public void Explosion_drops_pickups_then_brings_the_enemy_back_after_t_seconds()
    {
        Level.Player(far);
        Vector3[] path = { new Vector3(0, 0, 9), new Vector3(0, 0, -9) };
        var explosion = ((AI)Level.Enemy(false, Level.Bullet("be"), path).GetComponent(typeof(AI))).explosionobj;
        var back = (bringback)((Transform)Object.Instantiate(explosion, new Vector3(5, 0, 5), Quaternion.identity)).GetComponent(typeof(bringback));
        back.path = path;
        back.bringbackposition = new Vector3(1, 0, 1);
        back.key = 1;
        Host.Step();
        // The explosion places between mino and maxo - 1 healthpacks on its first frame.
        Assert.InRange(GameObject.FindGameObjectsWithTag("healthpack").Length, back.mino, back.maxo - 1);
        Host.Step(140);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
        Host.Step(20);
        AI ai = GameObject.FindGameObjectsWithTag("Enemy")[0].GetComponent<AI>();
        // No enemy exists after 141 frames but one does after 161. It returns with the path, key 1
        // and startkey 1, heads for path[1], and the explosion is gone.
        Assert.Equal((path, path[1], 1, 1), (ai.path, ai.target, ai.key, ai.startkey));
        Assert.True(back == null);
    }

    [Fact]
    public void Bullet_flies_forward_at_bspeed_and_goes_on_any_collision()
    {
        Level.Make("wall", "Untagged", new Vector3(25, 0, 0), typeof(BoxCollider));
        var b = (Transform)Object.Instantiate(Level.Bullet("bp"), Vector3.zero, Quaternion.Euler(0, 90, 0));
        Host.Step(50);
        // Yawed 90 degrees, the bullet moves along +x at 0.4 per frame: 50 frames take it to x 20.
        // It reaches the wall's face at x 24.5 about 11 frames later, so 20 more frames are enough
        // for it to be gone.
        Near(new Vector3(20, 0, 0), b.position);
        Host.Step(20);
        Assert.True(b == null);
    }

    [Fact]
    public void Healthpack_heals_a_hurt_player_only()
    {
        GameObject player = Level.Player(Vector3.zero);
        var pack = (Transform)Object.Instantiate(Level.Pickup(), new Vector3(0, 0, 6), Quaternion.identity);
        Host.Step(100);
        // A player at full health leaves the pack where it lies for 100 frames.
        Assert.Equal(new Vector3(0, 0, 6), pack.position);
        Hit(player.transform, "bbe");
        Host.Step(100);
        Assert.True(pack == null);
        Assert.Equal(6, player.GetComponent<playerHealth>().health);
    }

    [Fact]
    public void Player_loses_health_to_hits_and_starts_again_at_zero()
    {
        GameObject player = Level.Player(Vector3.zero);
        Hit(player.transform, "be");
        Host.Step();
        Assert.Equal("health: 9", Host.ScreenText);
        player.transform.position = new Vector3(3, 0, 0);
        Hit(player.transform, "bbe");
        Hit(player.transform, "bbe");
        Host.Step();
        // Two bbe hits in one frame bring the player back to health 10 at its start, the origin.
        Assert.Equal((10, Vector3.zero), (player.GetComponent<playerHealth>().health, player.transform.position));
    }

    [Fact]
    public void Gun_fires_once_per_delay_or_every_frame_scattered_with_rf()
    {
        Level.Player(Vector3.zero);
        Host.Button("Fire1", true);
        Host.Step(150);
        // Holding Fire1 for 150 frames gives only two shots.
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("bp").Length);
        Host.Reset();
        Level.Player(Vector3.zero);
        Camera.main.GetComponent<playergun>().rf = true;
        Host.Button("Fire1", true);
        Host.Step(3);
        GameObject[] shots = GameObject.FindGameObjectsWithTag("bp");
        Assert.Equal(3, shots.Length);
        foreach (GameObject shot in shots)
            Assert.InRange(Vector3.Dot(shot.transform.forward, Camera.main.transform.forward), 0.95f, 0.99999f);
    }

    [Fact]
    public void Overlay_covers_the_screen_while_pods_count_and_goes_at_zero()
    {
        GameObject overlay = Level.Make("damagetexture", "Untagged", Vector3.zero, typeof(sighted), typeof(GUITexture));
        Host.ScreenSize(640, 480);
        overlay.GetComponent<sighted>().pods = 1;
        Host.Step();
        // On a 640 by 480 screen, the inset starts at minus half the width and height, so it
        // covers the whole screen around its centre.
        Assert.Equal(new Rect(-320, -240, 640, 480), overlay.GetComponent<GUITexture>().pixelInset);
        overlay.GetComponent<sighted>().pods = 0;
        Host.Step();
        Assert.Null(overlay.GetComponent<GUITexture>());
    }
}
