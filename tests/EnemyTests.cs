/*
 * Drives each enemy type through a short scene. Program helpers build the player, enemy and
 * ground, Play advances frames with optional input, and Contact sends a trigger message to both
 * objects. The assertions read the enemy's Rigidbody2D velocity, animator flags, the player's
 * Health, and whether objects still exist; a destroyed Unity object compares false. Bullet makes
 * the tagged projectile that ends most of the fights. The last test checks that parts placed under
 * an enemy are claimed after one frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : SceneTest
{
    /// <summary>
    /// Tags the prefab "Bullet" before returning it. Contacts with this object are expected to
    /// destroy the mob, the opossum and the pink boy.
    /// </summary>
    static GameObject Bullet()
    {
        var bullet = Program.Prefab("Bullet");
        bullet.tag = "Bullet";
        return bullet;
    }

    [Fact]
    public void AMobPatrolsTurnsToThePlayerHurtsItAndDiesByABullet()
    {
        var player = Program.BuildPlayer();
        player.transform.position = new Vector3(20, 0, 0);
        // With a zone of 3 around its spawn at x 10, the mob's patrol spans x 7 to 13. The player
        // at 20 is far outside it, and the mob is expected to walk left at MoveSpeed 1.
        var mob = Program.Mob<MobBehavior>("Mob", new Vector3(10, 0, 0), player.gameObject);
        mob.PatrolZoneSize = 3;
        mob.MoveSpeed = 1;
        var body = mob.GetComponent<Rigidbody2D>();
        Play(1);
        Assert.Equal(new Vector2(-1, 0), body.velocity);

        // At x 12, inside the zone and two units ahead, the mob is expected to turn right toward
        // the player and flip its sprite.
        player.transform.position = new Vector3(12, 0, 0);
        Play(1);
        Assert.Equal(new Vector2(1, 0), body.velocity);
        Assert.True(mob.GetComponent<SpriteRenderer>().flipX);

        // Past the zone around its start it turns back, whatever the player does.
        mob.transform.position = new Vector3(14, 0, 0);
        // x 14 lies one unit past the zone edge at 13, so the mob heads left even though the
        // player at 16 is further right.
        player.transform.position = new Vector3(16, 0, 0);
        Play(1);
        Assert.Equal(new Vector2(-1, 0), body.velocity);

        // A falling mob keeps its fall while it turns back.
        body.velocity = new Vector2(0, -3);
        // The vertical -3 set above must survive, so only the x component is expected to change.
        Play(1);
        Assert.Equal(new Vector2(-1, -3), body.velocity);

        // The player is expected to lose one point of health, going from 5 to 4.
        Contact("OnTriggerEnter2D", mob.gameObject, player.gameObject);
        Assert.Equal(4, player.Health);

        var bullet = Bullet();
        Contact("OnTriggerEnter2D", mob.gameObject, bullet);
        // The one contact is expected to destroy both the bullet and the mob.
        Assert.False(bullet);
        Assert.False(mob);
        // A "MobHand" clone is expected at the mob's last position, x 14. Single also fails if
        // more than one was spawned.
        Near(new Vector3(14, 0, 0), EngineLoop.Objects.Single(o => o.name == "MobHand(Clone)").transform.position);
    }

    [Fact]
    public void TheFrogHopsOnlyWhileGroundedTowardThePlayerOrBackToItsSpawn()
    {
        var player = Program.BuildPlayer();
        player.transform.position = new Vector3(12, 0, 0);
        // A zone of 5 around the spawn at x 10 covers x 5 to 15.
        var frog = Program.Mob<FrogController>("Frog", new Vector3(10, 0, 0), player.gameObject);
        frog.PatrolZoneSize = 5;
        frog.MoveSpeed = 2;
        frog.AbilityReloadTime = 1;
        var body = frog.GetComponent<Rigidbody2D>();
        var ground = Program.Ground();
        // Without a ground contact the frog must not hop, so its velocity stays zero.
        Play(1);
        Assert.Equal(Vector2.zero, body.velocity);

        Contact("OnTriggerEnter2D", frog.gameObject, ground);
        // Once grounded, it hops toward the player at x 12: x is MoveSpeed 2 in the player's
        // direction, y is 2, and IsJumping is set.
        Play(1);
        Assert.Equal(new Vector2(2, 2), body.velocity);
        Assert.True(frog.GetComponent<Animator>().GetBool("IsJumping"));

        body.velocity = Vector2.zero;
        // After the velocity is zeroed, five more grounded frames are expected to bring no second
        // hop.
        Play(5);
        Assert.Equal(Vector2.zero, body.velocity);

        // x 16 is past the zone edge at 15, so the next hop goes back toward the spawn, at x -2,
        // even though the player at 20 lies the other way.
        frog.transform.position = new Vector3(16, 0, 0);
        player.transform.position = new Vector3(20, 0, 0);
        Play(6);
        Assert.Equal(new Vector2(-2, 2), body.velocity);

        body.velocity = Vector2.zero;
        // After the ground contact ends, eleven frames pass with no hop.
        Contact("OnTriggerExit2D", frog.gameObject, ground);
        Play(11);
        Assert.Equal(Vector2.zero, body.velocity);
    }

    [Fact]
    public void TheEagleDashesEveryReload()
    {
        var player = Program.BuildPlayer();
        var eagle = Program.Mob<EagleController>("Eagle", new Vector3(10, 0, 0), player.gameObject);
        eagle.MoveSpeed = 1;
        eagle.AbilityReloadTime = 1;
        var body = eagle.GetComponent<Rigidbody2D>();
        var animator = eagle.GetComponent<Animator>();
        // After one frame the eagle is dashing with x velocity -20 and EagleDash set.
        Play(1);
        Assert.Equal(new Vector2(-20, 0), body.velocity);
        Assert.True(animator.GetBool("EagleDash"));

        // Three frames later the dash is over: the velocity is zero and the flag is cleared.
        Play(3);
        Assert.Equal(Vector2.zero, body.velocity);
        Assert.False(animator.GetBool("EagleDash"));

        // Ten more frames allow the same dash to start again.
        Play(10);
        Assert.Equal(new Vector2(-20, 0), body.velocity);
    }

    [Fact]
    public void TheOpossumPunchesPushesHurtsAndDiesByABullet()
    {
        var player = Program.BuildPlayer();
        var opossum = Program.Mob<OpposumController>("Opossum", new Vector3(10, 0, 0), player.gameObject);
        var animator = opossum.GetComponent<Animator>();
        var box = Program.Prefab("Box");
        box.transform.position = new Vector3(11, 0, 0);
        var boxBody = box.AddComponent<Rigidbody2D>();
        // After one frame the opossum is already punching.
        Play(1);
        Assert.True(animator.GetBool("isPunch"));

        // The box at x 11 is knocked to (70, 0).
        Contact("OnTriggerEnter2D", opossum.gameObject, box);
        Assert.Equal(new Vector2(70, 0), boxBody.velocity);
        // The player loses one health and is knocked left faster than 60.
        Contact("OnTriggerEnter2D", opossum.gameObject, player.gameObject);
        Assert.Equal(4, player.Health);
        Assert.True(player.GetComponent<Rigidbody2D>().velocity.x < -60);

        // Eleven frames later the punch flag is clear, yet contacts still push the box and cost
        // health, which drops to 3.
        Play(11);
        Assert.False(animator.GetBool("isPunch"));
        Contact("OnTriggerEnter2D", opossum.gameObject, box);
        Assert.Equal(new Vector2(70, 0), boxBody.velocity);
        Contact("OnTriggerEnter2D", opossum.gameObject, player.gameObject);
        Assert.Equal(3, player.Health);

        // Forty-one more frames start the punch again; then a bullet contact destroys the opossum.
        Play(41);
        Assert.True(animator.GetBool("isPunch"));
        Contact("OnTriggerEnter2D", opossum.gameObject, Bullet());
        Assert.False(opossum);
    }

    [Fact]
    public void PinkBoyJumpsNearThePlayerHurtsOnCollisionAndItsHeadBreaksBrockables()
    {
        var player = Program.BuildPlayer();
        var pinkBoy = Program.Mob<PinkBoyController>("PinkBoy", new Vector3(5, 0, 0), player.gameObject);
        var legs = Program.Prefab("Legs");
        // These legs have a vertical velocity of 6 and are parented under the pink boy. Their
        // trigger contacts with the ground drive the jump checks below.
        legs.AddComponent<PinkBoyLegsController>()._VerticalVelocity = 6;
        legs.transform.SetParent(pinkBoy.transform);
        var head = Program.Prefab("Head");
        head.AddComponent<PinkBoyHeadController>();
        var body = pinkBoy.GetComponent<Rigidbody2D>();
        var ground = Program.Ground();
        // After the first frame the legs touch the ground, but with the player away, no jump
        // follows.
        Play(1);
        Contact("OnTriggerStay2D", legs, ground);
        Play(1);
        Assert.Equal(0, body.velocity.y);

        // The player, now half a unit from the pink boy at x 5, triggers a jump of 6 after one
        // frame.
        player.transform.position = new Vector3(5.5f, 0, 0);
        Play(1);
        Assert.Equal(6, body.velocity.y);
        // Twelve frames later y reads 12, twice the jump velocity.
        Play(12);
        Assert.Equal(12, body.velocity.y);
        // Once the legs leave the ground, twelve more frames leave y unchanged at 12.
        Contact("OnTriggerExit2D", legs, ground);
        Play(12);
        Assert.Equal(12, body.velocity.y);

        // This hurt comes through a collision message, not a trigger, and takes health from 5 to
        // 4.
        pinkBoy.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = player.gameObject });
        Assert.Equal(4, player.Health);

        var wall = Program.Prefab("Wall");
        wall.tag = "Brockable";
        // A head trigger contact destroys an object tagged "Brockable".
        Contact("OnTriggerEnter2D", head, wall);
        Assert.False(wall);

        pinkBoy.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = Bullet() });
        Assert.False(pinkBoy);
    }

    [Fact]
    public void AnEnemyClaimsItsParts()
    {
        // The three parts are created under the enemy's transform and assigned to its fields.
        // After one frame each reports isFree false, while the part created with no parent stays
        // free.
        var enemy = new GameObject("Enemy").AddComponent<EnemyController>();
        enemy.Head = Program.Part<Head>("Head", Vector3.zero, enemy.transform);
        enemy.Body = Program.Part<Body>("Body", Vector3.zero, enemy.transform);
        enemy.Legs = Program.Part<LegsController>("Legs", Vector3.zero, enemy.transform);
        var loose = Program.Part<Body>("LooseBody", Vector3.zero);
        Play(1);
        Assert.False(enemy.Head.isFree);
        Assert.False(enemy.Body.isFree);
        Assert.False(enemy.Legs.isFree);
        Assert.True(loose.isFree);
    }
}
