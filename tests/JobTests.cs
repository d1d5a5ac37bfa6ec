/*
 * Drives the PlanetA scene through scripted host events and checks the resulting state: cameras,
 * HUD panels, music, the oxygen slider, rigidbody motion, animator parameters and the bubble
 * inventory. The base class constructor loads the scene afresh for each test. Each test then
 * chains Play lines, such as waits, key presses and contact events, and reads objects back by name
 * through Host.Find and Get. Logged captures console output so that messages such as GAME OVER or
 * ROCKET CONSTRUCTED can be asserted. Most tests begin with press space, because the start is what
 * enables the player.
 */
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>One test for each job, played from the title screen.</summary>
public class JobTests : PlanetATest
{
    [Fact]
    public void TitleScreen()
    {
        // A 0.02 second wait is enough for start-up to leave the title state in place, with the
        // helmet scaled to 2 and the intro music looping.
        Play("wait 0.02");
        Assert.Equal("start", PlayerControl.Instance.gameStatus);
        Assert.True(Host.Find("TitleCamera").activeSelf);
        Assert.False(Host.Find("PlayCamera").activeSelf);
        Assert.Equal(Vector3.one * 2, Host.Find("Helmet").transform.localScale);
        var music = Get<AudioSource>("Player");
        Assert.Equal("InicialMusic", music.clip.name);
        Assert.True(music.loop && music.isPlaying);
    }

    [Fact]
    public void JumpStartsTheGame()
    {
        Play("wait 0.5", "press space");
        Assert.True(Get<Animator>("Astronaut").GetBool("Start"));
        Assert.Equal("PlanetA", PlayerControl.Instance.gameStatus);
        Assert.True(Get<PlayerMovements>("Player").enabled && Get<BoxCollider>("Player").enabled);
        Assert.True(Host.Find("PlayCamera").activeSelf);
        Assert.False(Host.Find("TitleCamera").activeSelf);
        Assert.False(Host.Find("NewGameText").activeSelf);
        Assert.True(Host.Find("GameHUD").activeSelf);
        // Oxygen drains even on the title screen, as the next test shows, so reading exactly 1
        // here means the start refills it.
        Assert.Equal(1f, O2);
        var music = Get<AudioSource>("Player");
        Assert.Equal("GameMusic", music.clip.name);
        Assert.True(music.loop && music.isPlaying);
    }

    [Fact]
    public void TheStartClipLetsThePlayerMoveOneSecondLater()
    {
        // Checking at 0.9 seconds and again at 1.1 seconds brackets the unlock at about one second
        // after the press.
        Play("press space", "wait 0.9");
        Assert.False(Get<PlayerMovements>("Player").canMove);
        Play("wait 0.2");
        Assert.True(Get<PlayerMovements>("Player").canMove);
    }

    [Fact]
    public void OxygenDrainsOneUnitEachO2TimeUntilTheGameIsOver()
    {
        Play("wait 1.1");
        // The third argument is the decimal precision. After 1.1 seconds oxygen is 0.99, and two
        // more seconds bring it to 0.97, so it drains about 0.01 per second across the start.
        Assert.Equal(0.99f, O2, 3);
        Assert.Equal(Vector3.one * 199, Host.Find("Helmet").transform.localScale);
        Play("press space", "wait 2");
        Assert.Equal(0.97f, O2, 3);

        var first = PlayerControl.Instance;
        var movements = Get<PlayerMovements>("Player");
        // Setting o2Level to zero directly, instead of waiting out roughly 97 seconds of drain,
        // triggers game over within the next second.
        Host.Set(first, "o2Level", 0);
        Assert.Contains("GAME OVER", Logged("wait 1"));
        Assert.False(movements.enabled);
        Assert.True(PlayerControl.Instance != null);
        // The scene reloads after game over: a new PlayerControl on the new Player takes the
        // static Instance, and the old movement component stays disabled.
        Assert.NotSame(first, PlayerControl.Instance);
        Assert.Same(Get<PlayerControl>("Player"), PlayerControl.Instance);
    }

    [Fact]
    public void WAndSThrustAlongThePivotAndADTurnIt()
    {
        var body = Get<Rigidbody>("Player");
        Play("press space", "wait 1.1", "touch Player Planet", "hold w 10");
        // While touching the planet, w thrusts along z only, sets Status to 1 and raises damping
        // to 5. Status returns to 0 one step after the key is released.
        Assert.True(body.linearVelocity.z > 0);
        Assert.Equal(0, body.linearVelocity.x, 3);
        Assert.Equal(1, Status);
        Assert.Equal(5, body.linearDamping);
        Play("wait 0.02");
        Assert.Equal(0, Status);

        Play("hold d 10");
        // Holding d for 10 turns the camera pivot and the astronaut together by 18 degrees, and
        // the next w thrust then gains positive x.
        Assert.Equal(18, Host.Find("CameraPivot").transform.localRotation.eulerAngles.y, 1);
        Assert.Equal(18, Host.Find("Astronaut").transform.localRotation.eulerAngles.y, 1);
        Play("hold w 10");
        Assert.True(body.linearVelocity.x > 0);

        // Ending contact with the planet drops damping from 5 back to 1.
        Play("part Player Planet", "wait 0.02");
        Assert.Equal(1, body.linearDamping);
    }

    [Fact]
    public void APlanetPullsThePlayerToItsCentreAndTurnsItUpright()
    {
        var player = Host.Find("Player").transform;
        var body = Get<Rigidbody>("Player");
        // Without planet contact, the thrust carries the player past z = 1. The rotation check
        // says the player's up points along its position from the origin, so it stands upright on
        // the sphere.
        Play("press space", "wait 1.1", "hold w 25", "wait 1");
        Assert.True(player.position.z > 1);
        Assert.True((player.rotation * Vector3.up - player.position.normalized).magnitude < 0.02f);

        var before = body.linearVelocity;
        Play("enter Player Planet", "wait 0.1");
        // A negative dot product with the position means the change in velocity points toward the
        // origin. In 0.1 seconds it adds 0.8 to 1.5 of speed.
        Assert.True(Vector3Dot(body.linearVelocity - before, player.position) < 0);
        Assert.InRange((body.linearVelocity - before).magnitude, 0.8f, 1.5f);
        Play("wait 2");
        // Two seconds later the speed is asserted to lie between 7.5 and 8.5.
        Assert.InRange(body.linearVelocity.magnitude, 7.5f, 8.5f);
    }

    /// <summary>
    /// A negative result means the two vectors point to opposite sides.
    /// </summary>
    static float Vector3Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

    [Fact]
    public void SpaceOnTheGroundJumpsOnce()
    {
        var body = Get<Rigidbody>("Player");
        Play("press space", "wait 0.1", "touch Player Planet", "press space");
        // A jump sets vertical speed to 5 and Status to 2. A second space with no new ground
        // contact leaves the speed at 5, so only one jump happens.
        Assert.Equal(5f, body.linearVelocity.y, 3);
        Assert.Equal(2, Status);
        Play("press space");
        Assert.Equal(5f, body.linearVelocity.y, 3);
    }

    [Fact]
    public void TreesSpawnUpToMaxBubblesAndRefillATakenSlot()
    {
        // Ten seconds fills every tree slot, with three clones as the cap. Collecting one frees a
        // slot, and the next ten seconds refill it.
        Play("press space", "wait 10");
        Assert.Equal(3, SpawnedBubbles);
        Play("touch Player WhiteBubble(Clone)", "wait 0.02");
        Assert.Equal(2, SpawnedBubbles);
        Play("wait 10");
        Assert.Equal(3, SpawnedBubbles);
    }

    [Fact]
    public void ABubbleFliesOutFallsStopsAndIsCollected()
    {
        Play("press space", "wait 3.1");
        var bubble = Host.Find("WhiteBubble(Clone)");
        var body = bubble.GetComponent<Rigidbody>();
        var launch = body.linearVelocity;
        Assert.True(launch.magnitude > 0);

        Play("enter WhiteBubble(Clone) Planet", "wait 0.1");
        Assert.True(Vector3Dot(body.linearVelocity - launch, bubble.transform.position) < 0);
        Play("touch WhiteBubble(Clone) Planet", "wait 0.1");
        var landed = bubble.transform.position;
        Play("wait 0.5");
        // Once the bubble lands, its velocity is exactly zero and its position stays unchanged for
        // half a second.
        Assert.Equal(Vector3.zero, body.linearVelocity);
        Assert.Equal(landed, bubble.transform.position);

        Play("touch Player WhiteBubble(Clone)", "wait 0.02");
        Assert.Equal(1, PlayerItems.Instance.whiteBubbles);
        // Unity's overloaded == reports a destroyed object as null.
        Assert.True(bubble == null);
    }

    [Fact]
    public void TheInventoryHoldsEachColourUpToItsCapacity()
    {
        var items = PlayerItems.Instance;
        Play("press space", "touch Player GreenBubble", "wait 0.02");
        Assert.Equal(1, items.greenBubbles);
        Assert.True(Host.Find("GreenBubble") == null);

        // Five is the white capacity, so a sixth addBubble returns false. Removing more than is
        // held returns false and changes nothing, while removing exactly what is held succeeds.
        Give("w", 5);
        Assert.False(items.addBubble("w"));
        Assert.Equal(5, items.whiteBubbles);
        Assert.False(items.removeBubble("g", 2));
        Assert.Equal(1, items.greenBubbles);
        Assert.True(items.removeBubble("w", 5));
        Assert.Equal(0, items.whiteBubbles);
    }

    [Fact]
    public void TheRocketTakesWhiteThenGreenBubbles()
    {
        var items = PlayerItems.Instance;
        string White() => Get<TextMeshProUGUI>("RocketWhiteText").text;
        Play("press space", "enter Player Rocket");
        Assert.True(Host.Find("RocketHUD").activeSelf);
        Assert.Equal("0 / 3", White());
        Assert.Equal("0 / 1", Get<TextMeshProUGUI>("RocketGreenText").text);

        Give("g", 1);
        // Green is refused while the whites are incomplete, so the count stays 1 and the rocket
        // text stays 0 / 1.
        Play("press e");
        Assert.Equal(1, items.greenBubbles);
        Assert.Equal("0 / 1", Get<TextMeshProUGUI>("RocketGreenText").text);

        Give("w", 3);
        // Two presses in the same step take only one white. Presses spaced 0.5 seconds apart each
        // take one.
        Play("press e", "press e");
        Assert.Equal("1 / 3", White());
        Assert.Equal(2, items.whiteBubbles);
        string log = Logged("wait 0.5", "press e", "wait 0.5", "press e");
        Assert.DoesNotContain("ROCKET CONSTRUCTED", log);
        Assert.Equal("3 / 3", White());
        Assert.Equal(1, items.greenBubbles);
        // The completion message comes only with the green bubble, after all three whites are in.
        Assert.Contains("ROCKET CONSTRUCTED", Logged("wait 0.5", "press e"));
        Assert.Equal("1 / 1", Get<TextMeshProUGUI>("RocketGreenText").text);

        Play("exit Player Rocket");
        Assert.False(Host.Find("RocketHUD").activeSelf);
    }

    [Fact]
    public void TheChargerCompletesOnItsLastBubbleThenRefillsOxygen()
    {
        var items = PlayerItems.Instance;
        Play("press space");
        Give("w", 5);
        Play("enter Player O2Charger");
        Assert.True(Host.Find("O2HUD").activeSelf);
        Assert.Equal("0 / 2", Get<TextMeshProUGUI>("ChargerText").text);
        // The charger needs two whites. The second one completes it, switches the base material
        // and leaves 5 - 2 = 3 whites.
        Play("press e", "wait 0.5", "press e");
        Assert.Equal("2 / 2", Get<TextMeshProUGUI>("ChargerText").text);
        Assert.True(Get<O2Charger>("O2Charger").completed);
        Assert.Equal("ChargerFull", Get<MeshRenderer>("ChargerBase").materials[0].name);
        Assert.Equal(3, items.whiteBubbles);

        // After an enemy hit, e at the completed charger refills oxygen to 1 for two whites,
        // taking the count from 3 to 1. An immediate second press takes nothing, and with only one
        // white, e refills nothing.
        Play("wait 0.5", "enter Player Enemy", "press e");
        Assert.Equal(1f, O2);
        Assert.Equal(1, items.whiteBubbles);
        Give("w", 2);
        Play("press e");
        Assert.Equal(3, items.whiteBubbles);
        items.removeBubble("w", 2);
        Play("enter Player Enemy", "press e");
        Assert.True(O2 < 1);
        Assert.Equal(1, items.whiteBubbles);

        Play("exit Player O2Charger");
        Assert.False(Host.Find("O2HUD").activeSelf);
    }

    [Fact]
    public void AnEnemyCostsOxygenAndSendsThePlayerToTheLatestCheckpoint()
    {
        Play("press space", "enter Player Checkpoint", "enter Player Enemy");
        // One enemy hit costs 0.2 of oxygen and moves the player to the checkpoint entered last.
        Assert.Equal(0.8f, O2, 3);
        Assert.Equal(Host.Find("Checkpoint").transform.position, Host.Find("Player").transform.position);
    }
}
