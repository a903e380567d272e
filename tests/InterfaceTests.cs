/*
 * Checks the cameras, minimap, inventory slot, parallax background, boss intro, drop animation,
 * bullet, level transition and main menu. Most tests build bare GameObjects, some through UiImage,
 * wire the component's public fields by hand, and advance frames with Play, sometimes holding E, W
 * or a mouse key. They then read positions, Image fill amounts, colours or whether objects are
 * active. Holding E for a frame drops a part from the player, head first and then the back part,
 * as the damage test in PlayerTests shows.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class InterfaceTests : SceneTest
{
    /// <summary>
    /// A null parent leaves the object at the scene root. Callers read the Image back through
    /// GetComponent.
    /// </summary>
    static GameObject UiImage(string name, Transform parent = null)
    {
        var image = new GameObject(name);
        image.AddComponent<Image>();
        image.transform.SetParent(parent);
        return image;
    }

    [Fact]
    public void CamerasFollowTheHeadOrTheirTarget()
    {
        var player = Program.BuildPlayer();
        // BuildPlayer is expected to create exactly one object named "Main Camera"; Single fails
        // otherwise.
        var camera = EngineLoop.Objects.Single(o => o.name == "Main Camera");
        var minimapCamera = new GameObject("Minimap Camera").AddComponent<BodyMinimapCameraControl>();
        minimapCamera.gameObjectCentred = player.Body.gameObject;
        player.transform.position = new Vector3(2, 3, 0);
        // With the player at (2, 3), both cameras sit over it at z -10. The main camera is 0.07
        // higher, and the minimap camera centred on the body is 0.06 lower.
        Play(1);
        Near(new Vector3(2, 3.07f, -10), camera.transform.position);
        Near(new Vector3(2, 2.94f, -10), minimapCamera.transform.position);

        var head = player.Head;
        // E drops the head. Moving the loose head to (7, 1) then drags the main camera with it.
        Play(1, 0, KeyCode.E);
        head.transform.position = new Vector3(7, 1, 0);
        Play(1);
        Near(new Vector3(7, 1, -10), camera.transform.position);
    }

    [Fact]
    public void TheMinimapShowsWhenTheHeadIsLostAndTheBodyIsOffScreen()
    {
        var player = Program.BuildPlayer();
        var minimap = new GameObject("Minimap").AddComponent<MinimapControl>();
        minimap.player = player;
        minimap.mainCamera = EngineLoop.Objects.Single(o => o.name == "Main Camera").GetComponent<Camera>();
        // Map is created first and Frame second, so they are children 0 and 1; the last assertion
        // reads Frame by that index.
        var map = new GameObject("Map");
        map.transform.SetParent(minimap.transform);
        new GameObject("Frame").transform.SetParent(minimap.transform);
        // With the head attached, the map stays hidden, even at x 50.
        Play(1);
        Assert.False(map.activeSelf);

        player.transform.position = new Vector3(50, 0, 0);
        Play(1);
        Assert.False(map.activeSelf);
        // After E drops the head, the map is still hidden while the body at x 50 remains on
        // screen.
        Play(1, 0, KeyCode.E);
        Play(1);
        Assert.False(map.activeSelf);

        // At x 100 the body is off screen, so the map and the frame both show.
        player.transform.position = new Vector3(100, 0, 0);
        Play(1);
        Assert.True(map.activeSelf);
        Assert.True(minimap.transform.GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void AnInventorySlotShowsItsPartAndCooldownAndGreysOutWhenEmpty()
    {
        var player = Program.BuildPlayer();
        player.BackPart = Program.Wings(new Vector3(-0.15f, 0, 0.1f), player.transform);
        var handSprite = new Sprite();
        player.LeftHand.GetComponent<SpriteRenderer>().sprite = handSprite;
        var wingsSprite = new Sprite();
        // The slot is expected to read the wings' sprite from the first child of the back part.
        player.BackPart.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = wingsSprite;
        var slot = UiImage("Slot").AddComponent<InvHeadScript>();
        slot.m_CharController = player;
        slot.m_BodyType = "LeftHand";
        slot.m_BackgroundImage = UiImage("Background");
        slot.m_CooldownImage = UiImage("Cooldown");
        var icon = slot.GetComponent<Image>();
        var background = slot.m_BackgroundImage.GetComponent<Image>();
        // Mouse0 uses the left hand so its cooldown starts, and the following frame lets the slot
        // refresh.
        Play(1);
        Play(1, 0, KeyCode.Mouse0);
        Play(1);
        Assert.Same(handSprite, icon.sprite);
        Assert.Equal(new Color32(255, 255, 255, 255), (Color32)icon.color);
        Assert.Equal(new Color32(241, 184, 71, 198), (Color32)background.color);
        // The fill equals the remaining reload divided by the 5 s cooldown, to three places. Right
        // after use, it is still between 0.9 and 1.
        Assert.Equal(player.LeftHand.AbilityReloadLast / 5, slot.m_CooldownImage.GetComponent<Image>().fillAmount, 3);
        Assert.InRange(slot.m_CooldownImage.GetComponent<Image>().fillAmount, 0.9f, 1);

        // A slot without a background still shows its part.
        var bare = UiImage("BareSlot").AddComponent<InvHeadScript>();
        // This slot has no background and no m_BodyType, yet its icon stays opaque white.
        bare.m_CharController = player;
        bare.m_CooldownImage = UiImage("BareCooldown");
        Play(1);
        Assert.Equal(new Color32(255, 255, 255, 255), (Color32)bare.GetComponent<Image>().color);

        // Changing the body type at run time switches the icon on the next frame.
        slot.m_BodyType = "BackPart";
        Play(1);
        Assert.Same(wingsSprite, icon.sprite);

        // Two E presses, with a released frame between them, drop the head and then the back part.
        // The slot's part is then gone: the background dims to (90, 90, 90, 100) and the icon's
        // alpha falls to 0.
        Play(1, 0, KeyCode.E);
        Play(1);
        Play(1, 0, KeyCode.E);
        Assert.Equal(new Color32(90, 90, 90, 100), (Color32)background.color);
        Assert.Equal(new Color32(255, 255, 255, 0), (Color32)icon.color);
    }

    [Fact]
    public void TheBackgroundMovesAgainstThePlayersVelocity()
    {
        // The player needs nothing but a Rigidbody2D carrying the velocity (10, 5).
        var player = new GameObject("Player");
        player.AddComponent<Rigidbody2D>().velocity = new Vector2(10, 5);
        var background = new GameObject("Background");
        var body = background.AddComponent<Rigidbody2D>();
        background.AddComponent<BackgroundMovementScript>().m_Player = player;
        Play(1);
        // The expected -0.3 and -0.1 equal 10 × -0.03 and 5 × -0.02, checked to four decimal
        // places.
        Assert.Equal(-0.3f, body.velocity.x, 4);
        Assert.Equal(-0.1f, body.velocity.y, 4);
    }

    [Fact]
    public void TheBossIntroFillsPausesAndShakesTheBossNameAndWLowersTheHealthBar()
    {
        var canvas = new GameObject("Canvas");
        var intro = canvas.AddComponent<BossBackgroundStartScript>();
        // The boss name starts at local (100, 50) so that the shake can be measured against it
        // later.
        intro.m_BossName = UiImage("BossName", canvas.transform);
        intro.m_BossName.transform.localPosition = new Vector3(100, 50, 0);
        intro.m_PlayerName = UiImage("PlayerName", canvas.transform);
        intro.m_VSLine = UiImage("VSLine", canvas.transform);
        intro.m_VSText = UiImage("VSText", canvas.transform);
        intro.m_BlackScreen = UiImage("BlackScreen", canvas.transform);
        intro.m_Healthbar = UiImage("Healthbar", canvas.transform);
        var boss = intro.m_BossName.GetComponent<Image>();
        var player = intro.m_PlayerName.GetComponent<Image>();
        var line = intro.m_VSLine.GetComponent<Image>();

        // Cumulative frame counts: by 10 the boss name is filled; by 25 the player name is nearly
        // filled; by 38 the line is full; by 41 the VS text shows; by 44 the boss sprite is
        // "rival2_red" and the black screen is on.
        Play(10);
        Assert.Equal(1, boss.fillAmount, 3);
        Assert.Equal(0, player.fillAmount);
        Play(15);
        Assert.InRange(player.fillAmount, 0.8f, 1);
        Assert.Equal(0, line.fillAmount);
        Play(13);
        Assert.Equal(1, line.fillAmount);
        Assert.False(intro.m_VSText.activeSelf);
        Play(3);
        Assert.True(intro.m_VSText.activeSelf);
        Assert.Null(boss.sprite);
        Play(3);
        Assert.Equal("rival2_red", boss.sprite.name);
        Assert.True(intro.m_BlackScreen.GetComponent<Image>().enabled);

        // By frame 56 the VS text, the line and the black screen are all off.
        Play(12);
        Assert.False(intro.m_VSText.activeSelf);
        Assert.False(intro.m_VSLine.activeSelf);
        Assert.False(intro.m_BlackScreen.GetComponent<Image>().enabled);
        // For the next 20 frames, each shake keeps the offset within 10 units on both axes. The
        // failure message prints the offset.
        for (int i = 0; i < 20; i++)
        {
            Play(1);
            var offset = intro.m_BossName.transform.localPosition - new Vector3(100, 50, 0);
            Assert.True(Mathf.Abs(offset.x) <= 10 && Mathf.Abs(offset.y) <= 10, $"{offset}");
        }

        // W is held two frames, released for one, then pressed again, leaving the health bar at
        // 0.98.
        Play(2, 0, KeyCode.W);
        Play(1);
        Play(1, 0, KeyCode.W);
        Assert.Equal(0.98f, intro.m_Healthbar.GetComponent<Image>().fillAmount, 4);
    }

    [Fact]
    public void ADropAnimationFollowsWhetherItsPartIsFree()
    {
        var part = Program.Part<Head>("Head", new Vector3(4, 2, 0));
        var drop = new GameObject("Drop");
        var animator = drop.AddComponent<Animator>();
        drop.AddComponent<AnimationDrop>().sprite = part;
        // The drop takes the position of the part at (4, 2) and reports IsFree while nothing holds
        // the part.
        Play(1);
        Near(new Vector3(4, 2, 0), drop.transform.position);
        Assert.True(animator.GetBool("IsFree"));

        // Setting userObject marks the part as taken, so IsFree turns false on the next frame.
        part.userObject = drop;
        Play(1);
        Assert.False(animator.GetBool("IsFree"));
    }

    [Fact]
    public void ABulletIsDestroyedOnAnythingButThePlayer()
    {
        var bullet = new GameObject("Bullet");
        bullet.AddComponent<BulletCollision>();
        // The Collision2D is built directly. A hit on an object tagged "Player" leaves the bullet
        // alive.
        bullet.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = new GameObject("Player") { tag = "Player" } });
        Assert.True(bullet);
        // An untagged wall destroys the bullet.
        bullet.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = new GameObject("Wall") });
        Assert.False(bullet);
    }

    [Fact]
    public void TheLevelEndMovesThePlayerToTheLevelTwoStart()
    {
        var player = Program.Prefab("Player");
        player.transform.position = new Vector3(1, 2, 3);
        var levelEnd = Program.Prefab("Level1End").AddComponent<Level1End>();
        levelEnd.Player = player;
        levelEnd.Level2StartPosition = new GameObject("Level2Start");
        levelEnd.Level2StartPosition.transform.position = new Vector3(50, 7, 9);
        Contact("OnTriggerEnter2D", levelEnd.gameObject, player);
        // The player takes the x and y of the Level2Start object but keeps its own z of 3.
        Near(new Vector3(50, 7, 3), player.transform.position);
    }

    [Fact]
    public void TheMainMenuFadesIntoTheLevelTogglesCreditsAndQuits()
    {
        var menu = new GameObject("Menu");
        // The Animator and LoadSceneScript share the menu object, so SendMessage below reaches
        // LoadGameScene.
        var fade = menu.AddComponent<Animator>();
        menu.AddComponent<LoadSceneScript>();
        var buttons = menu.AddComponent<PlayButtonOnClick>();
        buttons.m_animator = fade;
        buttons._object = new GameObject("Credits");
        buttons._object.SetActive(false);

        // Play sets FadeIn, and LoadGameScene makes "TwoLevels" the active scene.
        buttons.PlayOnClick();
        Assert.True(fade.GetBool("FadeIn"));
        menu.SendMessage("LoadGameScene");
        Assert.Equal("TwoLevels", SceneManager.GetActiveScene().name);

        // Each credits click toggles the credits object, which starts inactive.
        buttons.CredentialsOnClick();
        Assert.True(buttons._object.activeSelf);
        buttons.CredentialsOnClick();
        Assert.False(buttons._object.activeSelf);

        // Application.quitting is a static event, so the handler is detached right after
        // ExitOnClick to keep it out of later tests.
        bool quit = false;
        System.Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        buttons.ExitOnClick();
        Application.quitting -= onQuit;
        Assert.True(quit);
    }
}
