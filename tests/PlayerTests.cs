/*
 * Checks the player's controls and parts: walking, jumping, hand and back-part abilities, picking
 * up and dropping parts, and the playzone reset. Most tests call BuildPlayer, play a first frame,
 * then hold keys or horizontal input through Play and deliver trigger contacts with Contact. They
 * read velocities, material colours, part parents, isFree flags and Health. The first test instead
 * runs Program.Main on scripted console input and searches its printed frames.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : SceneTest
{
    [Fact]
    public void TheExamplePlaysTheReadmeInput()
    {
        var output = new StringWriter();
        // Console.Out is restored in finally, so a failing Main does not leave later output
        // captured by the StringWriter.
        var console = System.Console.Out;
        System.Console.SetIn(new StringReader("right\nright\n\n\nF\nshift\n\n\nright\nright\n"));
        System.Console.SetOut(output);
        try
        {
            Program.Main();
        }
        finally
        {
            System.Console.SetOut(console);
        }

        var text = output.ToString();
        // Lines are matched by substring. The expected output shows the player at x 10 on frame 2,
        // the pickup tip for Wings, six parts at health 5 on frame 5, and later health 4 without
        // the Head.
        Assert.Contains("frame 2: position (10.00, 0.00, 0.00)", text);
        Assert.Contains("tip: <b>F</b> to pickup 'Wings'", text);
        Assert.Contains("frame 5: position (10.00, 0.00, 0.00) health 5 parts Head, Body, ShamanLeftHand, RightHand, Legs, Wings", text);
        Assert.Contains("health 4 parts Body, ShamanLeftHand, RightHand, Legs, Wings", text);
    }

    [Fact]
    public void WalkingMovesThePlayerFlipsTheHeadWaddlesAndMirrorsTheBack()
    {
        var player = Program.BuildPlayer();
        var wings = Program.Wings(new Vector3(-0.15f, 0, 0.1f), player.transform);
        player.BackPart = wings;
        var ground = Program.Ground();
        Play(1);
        // The ground contact comes after the first frame, before any walking.
        Contact("OnTriggerEnter2D", player.gameObject, ground);

        // Three frames of right input carry the player past x 14. The head is not flipped,
        // forward.x is negative and the wings sit at negative local x.
        Play(3, 1);
        Assert.True(player.transform.position.x > 14);
        Assert.False(player.Head.GetComponent<SpriteRenderer>().flipX);
        Assert.True(player.transform.forward.x < 0);
        Assert.True(wings.transform.localPosition.x < 0);

        var x = player.transform.position.x;
        // One frame of left input moves the player back more than 4 units, flips the head and
        // mirrors the wings to positive local x.
        Play(1, -1);
        Assert.True(player.transform.position.x < x - 4);
        Assert.True(player.Head.GetComponent<SpriteRenderer>().flipX);
        Assert.True(wings.transform.localPosition.x > 0);
    }

    [Fact]
    public void SpaceJumpsOnlyAfterAGroundContactAndTheLegsReload()
    {
        var player = Program.BuildPlayer();
        player.Legs.AbilityReloadTime = 0.5f;
        var body = player.GetComponent<Rigidbody2D>();
        var ground = Program.Ground();
        // Space without any ground contact leaves y at 0.
        Play(1, 0, KeyCode.Space);
        Assert.Equal(0, body.velocity.y);

        // After a contact and one frame, Space sets y to 5.
        Contact("OnTriggerEnter2D", player.gameObject, ground);
        Play(1);
        Play(1, 0, KeyCode.Space);
        Assert.Equal(5, body.velocity.y);

        // A new contact at once still waits for the reload.
        Contact("OnTriggerStay2D", player.gameObject, ground);
        Play(1);
        Play(1, 0, KeyCode.Space);
        Assert.Equal(5, body.velocity.y);
        // Three frames later the reload of 0.5 allows a second jump, leaving y at 10.
        Play(3);
        Play(1, 0, KeyCode.Space);
        Assert.Equal(10, body.velocity.y);

        // Not again before the next contact.
        Play(10);
        // Ten frames with no new contact: Space changes nothing.
        Play(1, 0, KeyCode.Space);
        Assert.Equal(10, body.velocity.y);
    }

    [Fact]
    public void MouseButtonsTintTheHandsRedForThreeSecondsWithACooldown()
    {
        var player = Program.BuildPlayer();
        // BuildPlayer's left hand is a ShamanLeftHand. It is replaced here by a plain LeftHand.
        // Both materials are captured once, and the later checks read those same objects.
        Object.Destroy(player.LeftHand.gameObject);
        player.LeftHand = Program.Part<LeftHand>("LeftHand", new Vector3(-0.09f, -0.06f, 0), player.transform);
        var left = player.LeftHand.GetComponent<Renderer>().material;
        var right = player.RightHand.GetComponent<Renderer>().material;
        Play(1);

        // Mouse0 tints only the left hand red.
        Play(1, 0, KeyCode.Mouse0);
        Assert.Equal(Color.red, left.color);
        Assert.Equal(Color.white, right.color);
        // The tint lasts through 25 more frames and is gone after 10 more.
        Play(25);
        Assert.Equal(Color.red, left.color);
        Play(10);
        Assert.Equal(Color.white, left.color);

        // The cooldown of 5 s still runs.
        Assert.InRange(player.LeftHand.AbilityReloadLast, 1, 2);
        Play(1, 0, KeyCode.Mouse0);
        Assert.Equal(Color.white, left.color);

        // The right hand has its own cooldown: Mouse1 tints it at once.
        Play(1, 0, KeyCode.Mouse1);
        Assert.Equal(Color.red, right.color);
        // Twenty frames later the left hand's cooldown has passed, and Mouse0 tints it again.
        Play(20);
        Play(1, 0, KeyCode.Mouse0);
        Assert.Equal(Color.red, left.color);
    }

    [Fact]
    public void TheShamanHandThrowsItsOrangeTheWayTheHeadFaces()
    {
        var player = Program.BuildPlayer();
        var hand = (ShamanLeftHand)player.LeftHand;
        Play(1);
        // The orange clone spawns at the hand with velocity (10, 0). The check then confirms its
        // collisions with every collider among the player's children are ignored.
        Play(1, 0, KeyCode.Mouse0);
        var orange = EngineLoop.Objects.Single(o => o.name == "Orange(Clone)");
        Near(hand.transform.position, orange.transform.position);
        Assert.Equal(new Vector2(10, 0), orange.GetComponent<Rigidbody2D>().velocity);
        var thrown = orange.GetComponent<Collider2D>();
        foreach (Transform child in player.transform)
        {
            Assert.True(Physics2D.GetIgnoreCollision(thrown, child.GetComponent<Collider2D>()));
        }

        // One frame of left input turns the player, and 50 frames cover the reload. Last picks the
        // newest clone, which flies at -10 with its sprite flipped.
        Play(1, -1);
        Play(50);
        Play(1, 0, KeyCode.Mouse0);
        orange = EngineLoop.Objects.Last(o => o.name == "Orange(Clone)");
        Assert.Equal(new Vector2(-10, 0), orange.GetComponent<Rigidbody2D>().velocity);
        Assert.True(orange.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void TheTailPunchPushesBodiesKillsMobsAndShieldsItsOwner()
    {
        var player = Program.BuildPlayer();
        var tail = Program.Part<TailController>("Tail", new Vector3(-0.15f, 0, 0.1f), player.transform);
        var tailSprite = new GameObject("TailSprite");
        // The Animator sits on a child, where the Punch flag is read.
        tailSprite.AddComponent<Animator>();
        tailSprite.transform.SetParent(tail.transform, false);
        tail.AbilityReloadTime = 2;
        player.BackPart = tail;
        var box = Program.Prefab("Box");
        box.transform.position = new Vector3(1, 0, 0);
        box.AddComponent<Rigidbody2D>();
        var mob = Program.Mob<MobBehavior>("Mob", new Vector3(-1, 0, 0), player.gameObject);
        Play(1);

        // Before LeftShift, a tail contact does not push the box.
        Contact("OnTriggerEnter2D", tail.gameObject, box);
        Assert.Equal(Vector2.zero, box.GetComponent<Rigidbody2D>().velocity);

        // LeftShift starts the punch. The box is then knocked past x velocity 60, and the mob
        // dies, leaving its hand at the mob's position (-1, 0).
        Play(1, 0, KeyCode.LeftShift);
        Assert.True(tailSprite.GetComponent<Animator>().GetBool("Punch"));
        Contact("OnTriggerEnter2D", tail.gameObject, box);
        Assert.True(box.GetComponent<Rigidbody2D>().velocity.x > 60);
        Contact("OnTriggerEnter2D", tail.gameObject, mob.gameObject);
        Assert.False(mob);
        Near(new Vector3(-1, 0, 0), EngineLoop.Objects.Single(o => o.name == "MobHand(Clone)").transform.position);
        // Damage during the hit is ignored, so Health stays 5.
        player.GetDamage(1);
        Assert.Equal(5, player.Health);

        // Eleven frames later the hit has ended, and the same damage takes Health to 4.
        Play(11);
        Assert.False(tail._IsStartHit);
        player.GetDamage(1);
        Assert.Equal(4, player.Health);

        // A hit longer than the reload still ends.
        tail.AbilityReloadTime = 0.5f;
        // With a reload of 0.5 the hit still starts on LeftShift and is over eleven frames later.
        Play(10);
        Play(1, 0, KeyCode.LeftShift);
        Assert.True(tail._IsStartHit);
        Play(11);
        Assert.False(tail._IsStartHit);
    }

    [Fact]
    public void TheWingsDashTheWayThePlayerFaces()
    {
        var player = Program.BuildPlayer();
        player.BackPart = Program.Wings(new Vector3(-0.15f, 0, 0.1f), player.transform);
        var body = player.GetComponent<Rigidbody2D>();
        Play(1);
        // Two frames of right input make the player face right before the dash.
        Play(2, 1);
        Play(1);

        // LeftShift dashes at x 1000, and three frames later the velocity is zero again.
        Play(1, 0, KeyCode.LeftShift);
        Assert.Equal(1000, body.velocity.x);
        Play(3);
        Assert.Equal(Vector2.zero, body.velocity);

        // Ten frames cover the reload. One frame of left input then makes the next dash go to
        // -1000.
        Play(10);
        Play(1, -1);
        Play(1, 0, KeyCode.LeftShift);
        Assert.Equal(-1000, body.velocity.x);

        // A dash longer than the reload still ends.
        ((WingsController)player.BackPart).dashTime = 2;
        // With dashTime 2 the dash still runs after LeftShift and has stopped 21 frames later.
        Play(10);
        Play(1, 0, KeyCode.LeftShift);
        Assert.Equal(-1000, body.velocity.x);
        Play(21);
        Assert.Equal(Vector2.zero, body.velocity);
    }

    [Fact]
    public void FSwapsInTheNearestPartInRange()
    {
        var player = Program.BuildPlayer();
        var oldHead = player.Head;
        // Both heads are in contact, at 0.8 and 0.3 from the origin.
        var far = Program.Part<Head>("FarHead", new Vector3(0.8f, 0, 0));
        var near = Program.Part<Head>("NearHead", new Vector3(0.3f, 0, 0));
        Play(1);
        Contact("OnTriggerStay2D", player.gameObject, far.gameObject);
        Contact("OnTriggerStay2D", player.gameObject, near.gameObject);
        // The tip moves to the nearer head, at 0.3, and shows the pickup text.
        Play(1);
        Assert.Equal(near.transform.position, player._ItemTips.transform.position);
        Assert.Equal("<b>F</b> to pickup \n'Head'", player._ItemTips.transform.GetChild(1).GetComponent<Text>().text);

        // F swaps in the near head under the player's transform. The old head loses its parent and
        // gains a Rigidbody2D.
        Play(1, 0, KeyCode.F);
        Assert.Same(near, player.Head);
        Assert.Same(player.transform, near.transform.parent);
        Assert.Null(oldHead.transform.parent);
        Assert.NotNull(oldHead.GetComponent<Rigidbody2D>());
        // One frame later the free flags have flipped and the vision filter has left Normal.
        Play(1);
        Assert.True(oldHead.isFree);
        Assert.False(near.isFree);
        Assert.NotEqual(CVDFilter.VisionType.Normal, player.filter.currentType);

        // Only the new legs stay in range, since the contacts with both heads are ended below.
        var legs = Program.Part<LegsController>("NewLegs", new Vector3(0.2f, 0, 0));
        legs.moveSpeed = 2;
        Contact("OnTriggerExit2D", player.gameObject, near.gameObject);
        Contact("OnTriggerExit2D", player.gameObject, far.gameObject);
        Contact("OnTriggerStay2D", player.gameObject, legs.gameObject);
        // The first frame of F does not swap the legs, but two more held frames do, and Health
        // stays at MAX_HEALTH.
        Play(1, 0, KeyCode.F);
        Assert.NotSame(legs, player.Legs);
        Play(2, 0, KeyCode.F);
        Assert.Same(legs, player.Legs);
        Assert.Equal(PlayerController.MAX_HEALTH, player.Health);
        var x = player.transform.position.x;
        // One frame of right input moves the player exactly 2, the new legs' moveSpeed.
        Play(1, 1);
        Assert.Equal(x + 2, player.transform.position.x, 3);

        // With no part in range, the tip hides after a frame.
        Contact("OnTriggerExit2D", player.gameObject, legs.gameObject);
        Play(1);
        Assert.False(player._ItemTips.activeSelf);
    }

    [Fact]
    public void DamageDropsTheHeadThenTheBackThenEachHand()
    {
        var player = Program.BuildPlayer();
        player.BackPart = Program.Wings(new Vector3(-0.15f, 0, 0.1f), player.transform);
        // This is the order in which the E hits are expected to drop the parts.
        var parts = new IUserPart[] { player.Head, player.BackPart, player.LeftHand, player.RightHand };
        Play(1);
        foreach (var part in parts)
        {
            // Each E frame is followed by a released frame. Each round drops the next part,
            // leaving it with no parent and free.
            Play(1, 0, KeyCode.E);
            Play(1);
            Assert.Null(part.transform.parent);
            Assert.True(part.isFree);
        }

        // Four hits leave Health at 1. A fifth brings it to 0 while the body and legs stay
        // attached.
        Assert.Equal(1, player.Health);
        Play(1, 0, KeyCode.E);
        Assert.Equal(0, player.Health);
        Assert.Same(player.transform, player.Body.transform.parent);
        Assert.Same(player.transform, player.Legs.transform.parent);
    }

    [Fact]
    public void LeavingThePlayzoneSendsThePlayerBackToItsSpawn()
    {
        var player = Program.BuildPlayer();
        player.transform.position = new Vector3(3, 2, 0);
        var zone = Program.Prefab("Playzone");
        zone.tag = "Playzone";
        Play(1);
        // Two frames of right input plus a falling velocity of -7 move the player away from its
        // spawn.
        Play(2, 1);
        player.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -7);

        // Leaving the zone returns the player to the spawn at (3, 2) and zeroes its velocity.
        Contact("OnTriggerExit2D", player.gameObject, zone);
        Near(new Vector3(3, 2, 0), player.transform.position);
        Assert.Equal(Vector2.zero, player.GetComponent<Rigidbody2D>().velocity);
    }
}
