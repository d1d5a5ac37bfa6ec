/*
 * Checks rules that the job tests lean on. Contacts before the start have no effect, oxygen damage
 * below zero ends the game and reloads the scene, and a bubble a full inventory refuses stays in
 * place while its tree still counts it.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on, where a fault would not show in the job's own test.</summary>
public class RuleTests : PlanetATest
{
    [Fact]
    public void BeforeTheStartThePlayersColliderIsOffSoContactsReachNothing()
    {
        var start = Host.Find("Player").transform.position;
        Play("wait 0.5", "enter Player Enemy", "enter Player Rocket", "touch Player GreenBubble", "wait 0.6");
        // Only the passive drain shows, 0.99 after 1.1 seconds, with no enemy cost, movement, HUD
        // or pickup.
        Assert.Equal(0.99f, O2, 3);
        Assert.Equal(start, Host.Find("Player").transform.position);
        Assert.False(Host.Find("RocketHUD").activeSelf);
        Assert.Equal(0, PlayerItems.Instance.greenBubbles);
    }

    [Fact]
    public void DamageBelowZeroEndsTheGameAndPlanetALoadsAfresh()
    {
        var first = PlayerControl.Instance;
        Play("press space");
        // At 0.2 per hit, five hits bring oxygen from 1 to about 0 without game over, and the
        // sixth takes it below zero.
        Assert.DoesNotContain("GAME OVER", Logged("enter Player Enemy", "enter Player Enemy", "enter Player Enemy", "enter Player Enemy", "enter Player Enemy"));
        Assert.Contains("GAME OVER", Logged("enter Player Enemy", "wait 0.02"));
        Assert.True(PlayerControl.Instance != null);
        Assert.NotSame(first, PlayerControl.Instance);
        Assert.Null(Host.Find("Player").GetComponent<PlayerControl>().gameStatus);
    }

    [Fact]
    public void ABubbleThePlayerHasNoRoomForStaysAndItsTreeKeepsCount()
    {
        Play("press space", "wait 10");
        Give("w", 5);
        var bubble = Host.Find("WhiteBubble(Clone)");
        Play("touch Player WhiteBubble(Clone)", "wait 0.02");
        Assert.True(bubble != null);
        Assert.Equal(5, PlayerItems.Instance.whiteBubbles);

        PlayerItems.Instance.removeBubble("w", 1);
        // Once there is room again, the same bubble is taken, and its tree refills back to three.
        Play("touch Player WhiteBubble(Clone)", "wait 10");
        Assert.True(bubble == null);
        Assert.Equal(3, SpawnedBubbles);
    }
}
