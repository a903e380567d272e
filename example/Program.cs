using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part for the level's player scene (the scene built in code,
/// frames, input and contacts) and no more. One frame for each line of standard input.
/// </summary>
public static class Program
{
    public const float FrameTime = 0.1f;

    /// <summary>
    /// The player as the level wires it, with its parts, item tip and camera.
    /// </summary>
    public static PlayerController BuildPlayer()
    {
        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<CircleCollider2D>().isTrigger = true;
        var controller = player.AddComponent<PlayerController>();

        controller.Head = Part<Head>("Head", new Vector3(0, 0.07f, 0), player.transform);
        controller.Body = Part<Body>("Body", new Vector3(0, -0.06f, 0), player.transform);
        var shamanHand = Part<ShamanLeftHand>("ShamanLeftHand", new Vector3(-0.09f, -0.06f, 0), player.transform);
        shamanHand.Orange = Prefab("Orange");
        shamanHand.Orange.tag = "Bullet";
        shamanHand.Orange.AddComponent<Rigidbody2D>();
        shamanHand.Orange.AddComponent<BulletCollision>();
        controller.LeftHand = shamanHand;
        controller.RightHand = Part<RightHand>("RightHand", new Vector3(0.09f, -0.06f, 0), player.transform);
        controller.Legs = Part<LegsController>("Legs", new Vector3(0, -0.10f, 0), player.transform);

        controller._ItemTips = new GameObject("ItemTips");
        new GameObject("Background").transform.SetParent(controller._ItemTips.transform);
        var tipText = new GameObject("Text");
        tipText.AddComponent<Text>();
        tipText.transform.SetParent(controller._ItemTips.transform);

        var camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        var cameraControl = camera.AddComponent<CameraControl>();
        cameraControl.player = controller;
        cameraControl.gameObjectCentred = controller.Head.gameObject;
        controller.filter = camera.AddComponent<CVDFilter>();
        return controller;
    }

    /// <summary>
    /// A body part with its sprite and trigger, under parent or lying free.
    /// </summary>
    public static T Part<T>(string name, Vector3 position, Transform parent = null) where T : IUserPart
    {
        var part = new GameObject(name) { tag = "PartOfBody" };
        part.transform.SetParent(parent);
        part.transform.localPosition = position;
        part.AddComponent<SpriteRenderer>();
        part.AddComponent<CircleCollider2D>().isTrigger = true;
        return part.AddComponent<T>();
    }

    /// <summary>
    /// Wings with their animator and animated sprite, a one second reload and a short dash.
    /// </summary>
    public static WingsController Wings(Vector3 position, Transform parent = null)
    {
        var wings = Part<WingsController>("Wings", position, parent);
        wings.gameObject.AddComponent<Animator>();
        new GameObject("WingsSprite").AddComponent<SpriteRenderer>().transform.SetParent(wings.transform, false);
        wings.AbilityReloadTime = 1;
        wings.dashTime = 0.2f;
        return wings;
    }

    /// <summary>
    /// A mob that hunts the player and drops a hand when it dies.
    /// </summary>
    public static T Mob<T>(string name, Vector3 position, GameObject player) where T : MobBehavior
    {
        var mob = Prefab(name);
        mob.transform.position = position;
        mob.AddComponent<Rigidbody2D>();
        mob.AddComponent<Animator>();
        var controller = mob.AddComponent<T>();
        controller.Player = player;
        controller.damage = 1;
        controller._BodyPart = Part<RightHand>(name + "Hand", new Vector3(0, -1000, 0)).gameObject;
        return controller;
    }

    /// <summary>
    /// An object with a sprite and a collider, kept far below the level until placed: the
    /// scripts copy it or it is placed where it stands.
    /// </summary>
    public static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        prefab.transform.position = new Vector3(0, -1000, 0);
        prefab.AddComponent<SpriteRenderer>();
        prefab.AddComponent<CircleCollider2D>();
        return prefab;
    }

    /// <summary>
    /// A wide ground whose top lies just under the player's feet.
    /// </summary>
    public static GameObject Ground()
    {
        var ground = new GameObject("Ground") { tag = "Ground" };
        ground.transform.position = new Vector3(0, -100.4f, 0);
        ground.AddComponent<CircleCollider2D>().radius = 100;
        return ground;
    }

    public static void Main()
    {
        var player = BuildPlayer();
        Ground();
        Wings(new Vector3(10, 0, 0));
        var opossum = Mob<OpposumController>("Opossum", new Vector3(20, 0, 0), player.gameObject);
        opossum.PatrolZoneSize = 3;
        opossum.MoveSpeed = 1;

        var touching = new HashSet<GameObject>();
        string line;
        for (int frame = 1; (line = Console.ReadLine()) != null; frame++)
        {
            var held = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            float horizontal = held.Contains("right") ? 1 : held.Contains("left") ? -1 : 0;
            EngineLoop.SetInput(horizontal, held.Except(new[] { "right", "left" })
                .Select(key => key == "shift" ? KeyCode.LeftShift : Enum.Parse<KeyCode>(key, true)).ToArray());
            EngineLoop.Frame(FrameTime);
            DeliverContacts(player.gameObject, touching);

            var parts = player.transform.Cast<Transform>().Where(t => t.GetComponent<IUserPart>()).Select(t => t.name);
            var tip = player._ItemTips.activeSelf ? " tip: " + player._ItemTips.transform.GetChild(1).GetComponent<Text>().text.Replace("\n", "") : "";
            Console.WriteLine($"frame {frame}: position {player.transform.position} health {player.Health} parts {string.Join(", ", parts)}{tip}");
        }
    }

    /// <summary>
    /// Enter, Stay and Exit between the player and each other free object, as the physics would;
    /// colliders touch where they overlap as boxes of their radius.
    /// </summary>
    static void DeliverContacts(GameObject player, HashSet<GameObject> touching)
    {
        var playerCollider = player.GetComponent<CircleCollider2D>();
        foreach (var other in EngineLoop.Objects.Where(o => o != player && o.GetComponent<CircleCollider2D>()).ToList())
        {
            var collider = other.GetComponent<CircleCollider2D>();
            var apart = other.transform.position - player.transform.position;
            var reach = collider.radius + playerCollider.radius;
            bool touches = other.transform.parent == null && Mathf.Abs(apart.x) <= reach && Mathf.Abs(apart.y) <= reach;
            var message = touches ? (touching.Add(other) ? "OnTriggerEnter2D" : "OnTriggerStay2D") : touching.Remove(other) ? "OnTriggerExit2D" : null;
            if (message != null)
            {
                player.SendMessage(message, collider);
                other.SendMessage(message, playerCollider);
            }
        }
    }
}
