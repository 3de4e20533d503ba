/*
 * Tests of the player's interactions: collecting milk and cheeses, changing speed, flipping to the
 * ceiling, turning at arrows, dying on hazards, wearing helmets and swinging hinges. The tests
 * drive the player with the button canvas and with pieces placed along its walk, then assert
 * speed, rotation, animation, sounds and spawned particle clones. Arrow is shared with PieceTests
 * for setting up turns.
 */
using System.Linq;
using EZCameraShake;
using UnityEngine;
using Xunit;

public class PlayerTests
{
    static ButtonCanvas Canvas => Play.Get<ButtonCanvas>();

    [Fact]
    public void MilkAndCheesesAddMilkAndRemoveWhatTheirSetupSays()
    {
        Play.Fresh();
        Play.Load("1");
        // Each cheese carries flags that choose what it removes along with itself. The flags cover
        // a hinge parent's collider, a spring sibling or the parent objects.
        GameObject Cheese(float x, Transform parent, bool hinge = false, bool spring = false)
        {
            GameObject cheese = Play.Piece("Cheese", x, -0.15f, parent);
            var script = cheese.AddComponent<CheeseParentDelete>();
            (script.hingeCheese, script.springCheese) = (hinge, spring);
            return cheese;
        }
        GameObject hingeParent = Scenes.Make("HingeParent", null, null, 1.5f, 5);
        hingeParent.AddComponent<BoxCollider2D>();
        GameObject hingeCheese = Cheese(1.5f, hingeParent.transform, hinge: true);
        GameObject springParent = Scenes.Make("SpringParent");
        GameObject springCheese = Cheese(2.2f, springParent.transform, spring: true);
        var spring = Scenes.Make("Spring", springParent.transform, null, 0, 5).AddComponent<BoxCollider2D>();
        GameObject grandparent = Scenes.Make("Grandparent");
        Cheese(4.5f, Scenes.Make("Parent", grandparent.transform).transform);
        GameObject plainParent = Scenes.Make("PlainParent");
        Cheese(7.5f, plainParent.transform);

        Engine.Tap();
        Play.Run(0.3f);
        // At 0.3 s after the tap nothing is collected. By 0.5 s the first HUD milk is lit and
        // animating.
        Assert.Equal(0, Canvas.milkCollected);
        Play.Run(0.2f);
        Assert.True(Canvas.milksHUD[0].sprite == Canvas.milkEnabled && Play.Is(Canvas.milksHUD[0], "MilkCollection"));
        // The hinge cheese removes itself and its parent's box collider but leaves the parent.
        Assert.True(hingeCheese == null && hingeParent.GetComponent<BoxCollider2D>() == null && hingeParent != null);
        Play.Run(0.3f);
        // The spring cheese removes the spring beside it and itself stays.
        Assert.True(spring == null && springCheese != null && Canvas.milkCollected == 2);
        Assert.True(Play.Playing(Canvas.GetComponent<AudioSource>(), Canvas.milkCollectSound));
        Play.Run(0.4f);
        Assert.True(Play.Find("Milk").transform.position.x > 3 && Play.Count("MilkParticles(Clone)") == 1);
        Assert.Equal(3, Play.Count("MilkCollectParticles(Clone)"));
        Play.Run(3f);
        Assert.True(grandparent == null && plainParent == null);
        // Level "1" yields 3 milk on its own, as asserted in ScreenTests, and the four added
        // cheeses bring the total to 7.
        Assert.Equal(7, Canvas.milkCollected);
        Assert.True(Play.Is(Canvas.milksHUD[2], "MilkCollection"));
    }

    [Fact]
    public void FastAndNormalSpeedChangeTheWalk()
    {
        Play.Fresh();
        PlayerMovement player = Play.Walk();
        Play.Run(0.2f);
        Canvas.Fast();
        Play.Run(1);
        // Fast raises the walk from 2.5 to 3.75, plays the run animation and sound, and spawns run
        // particles.
        Assert.Equal(3.75f, player.speed, 3);
        Assert.True(Play.Is(player, "Run") && Play.Playing(player.gaitSource, player.runSound));
        int particles = Play.Count("RunParticles(Clone)");
        Assert.InRange(particles, 2, 10);
        Canvas.NormalSpeed();
        Play.Run(1);
        Assert.Equal(2.5f, player.speed, 3);
        Assert.True(Play.Is(player, "Walk") && Play.Playing(player.gaitSource, player.walkSound));
        // Back at normal speed no further run particles appear, so the count is unchanged.
        Assert.Equal(particles, Play.Count("RunParticles(Clone)"));
        Play.Until(() => player.inHouse);
        Canvas.Fast();
        // Once the player is in the house, Fast changes nothing and leaves the flag off.
        Assert.Equal(2.5f, player.speed, 3);
        Assert.False(Canvas.fast);
    }

    [Fact]
    public void FlipTurnsThePlayerOntoTheCeilingOnlyWhenItCan()
    {
        Play.Fresh();
        PlayerMovement player = Play.Walk();
        Play.Run(0.2f);
        Canvas.Flip();
        Play.Run(0.1f);
        // Without a ceiling the flip request is rejected.
        Assert.False(Canvas.flip);
        Play.Ceiling();
        GameObject block = Play.Piece("BlockColls", 1, 0);
        block.transform.localScale = new Vector3(6, 6, 1);
        Play.Run(0.2f);
        Canvas.Flip();
        Play.Run(0.1f);
        // With a block in the way the player stays upright.
        Assert.Equal(0, player.transform.eulerAngles.z);
        Object.Destroy(block);
        Play.Run(0.2f);
        Canvas.Flip();
        Assert.True(Play.Playing(Play.Find("Flip").GetComponent<AudioSource>(), Canvas.flipSound));
        Play.Run(0.1f);
        Assert.Equal(180, player.transform.eulerAngles.z, 1);
        Assert.Equal(0.9f, Play.Find("FlipParticles(Clone)").transform.position.y, 2);
        float x = player.transform.position.x;
        Play.Run(0.5f);
        // After the flip the player hangs below the flip point at y 0.9 by its offset. It moves on
        // at 2.5 × 0.5 = 1.25 units in half a second.
        Assert.Equal(0.9f - player.positionOffsetY, player.transform.position.y, 2);
        Assert.Equal(x + 1.25f, player.transform.position.x, 1);
    }

    internal static GameObject Arrow(float x, bool right, bool floating = false)
    {
        GameObject g = Play.Piece("Arrow", x);
        var arrow = g.AddComponent<Arrow>();
        (arrow.right, arrow.left, arrow.floatingArrow) = (right, !right, floating);
        arrow.floatingPop = Scenes.Clip("Pop");
        // Only ground arrows get the scale pulse; floating ones have none.
        if (!floating) g.AddComponent<TrignometricScale>();
        return g;
    }

    [Fact]
    public void ArrowsAgainstTheWalkTurnThePlayer()
    {
        Play.Fresh();
        PlayerMovement player = Play.Walk();
        GameObject along = Arrow(1, true), against = Arrow(5, false), floating = Arrow(3, true, true);
        // The floating arrow pops and is destroyed, leaving a BubblePop, without turning the
        // player.
        Play.Until(() => floating == null);
        Assert.True(Play.Find("BubblePop") != null && player.speed > 0);
        Play.Until(() => player.speed < 0);
        // Only the arrow against the walk, at 5, turns the player. Its scale pulse runs for under
        // 0.4 s and the scale settles back to 1.
        Assert.True(player.transform.position.x > 4 && player.transform.GetChild(0).forward.x < -0.99f);
        Assert.True(against.GetComponent<TrignometricScale>().enabled && !along.GetComponent<TrignometricScale>().enabled);
        Assert.True(Play.Playing(player.GetComponent<AudioSource>(), player.arrowSound));
        Play.Run(0.1f);
        Assert.NotEqual(1, against.transform.localScale.x, 3);
        Play.Run(0.3f);
        Assert.False(against.GetComponent<TrignometricScale>().enabled);
        Play.Run(0.9f);
        Assert.Equal(1, against.transform.localScale.x, 2);
        // Heading left, the player meets the right-pointing arrow at 1 and turns back right before
        // x 2.5.
        Assert.True(player.speed > 0 && player.trackSpeed > 0 && player.transform.position.x < 2.5f);
    }

    [Theory]
    [InlineData("BadCheese", false)]
    [InlineData("Spikes", false)]
    [InlineData("Electric", true)]
    [InlineData("Enemy", true)]
    public void HazardsKillWithoutAHelmet(string hazard, bool shakes)
    {
        Play.Fresh();
        PlayerMovement player = Play.Walk();
        Play.Piece(hazard, 1.5f);
        Play.Until(() => player.dead);
        Play.Run(0.1f);
        Assert.False(player.GetComponent<CircleCollider2D>().enabled);
        Assert.True(Play.Is(player, "FallDownLeft") && Play.Count("DeadParticle(Clone)") == 1);
        AudioClip sound = hazard == "Enemy" ? player.enemyFightSound : player.deathSound;
        Assert.True(Play.Playing(player.GetComponent<AudioSource>(), sound));
        // Electric and Enemy shake the camera at the moment of death. One second later only the
        // enemy's shake is still in effect.
        Assert.Equal(shakes, CameraShaker.Instance.transform.position.sqrMagnitude > 0);
        Play.Run(1);
        Assert.Equal(hazard == "Enemy", CameraShaker.Instance.transform.position.sqrMagnitude > 0);
    }

    [Fact]
    public void AHelmetBreaksInsteadAndTheHazardGoes()
    {
        Play.Fresh();
        PlayerPrefs.SetInt("Helmet", 4);
        PlayerMovement player = Play.Walk();
        GameObject electric = Scenes.Make("ElectricParent");
        GameObject[] hazards = { Play.Piece("BadCheese", 1.5f), Play.Piece("Spikes", 4.5f), Play.Piece("Electric", 7.5f, -0.15f, electric.transform), Play.Piece("Enemy", 10.5f) };
        // The electric entry is replaced by its parent, so the loop waits for the parent to be
        // destroyed.
        hazards[2] = electric;
        foreach (GameObject hazard in hazards)
        {
            // Each press equips exactly one visible helmet. That helmet is used up by the next
            // hazard, which is destroyed while the player survives.
            Canvas.helmetButton.onClick.Invoke();
            Assert.True(player.helmet && player.helmets.Count(h => h.activeSelf) == 1);
            Play.Until(() => hazard == null);
            Assert.False(player.helmet || player.helmets.Any(h => h.activeSelf) || player.dead);
        }
        Assert.Equal(0, PlayerPrefs.GetInt("Helmet"));
        // All four stored helmets are spent, each leaving debris under the player.
        Assert.Equal(4, player.transform.children.Count(c => c.name.StartsWith("HelmetDebris")));
        Play.Until(() => player.inHouse);
    }

    [Fact]
    public void HingeSwingsOnTouchAndBackOnLeaving()
    {
        Play.Fresh();
        PlayerMovement player = Play.Walk();
        GameObject hinge = Play.Piece("Hinge", 1.5f);
        var animator = hinge.AddComponent<Animator>();
        var sound = hinge.AddComponent<AudioSource>();
        Play.Until(() => animator.lastTrigger == "Hinged");
        Assert.True(sound.isPlaying);
        Play.Until(() => animator.lastTrigger == "Unhinged");
        Assert.True(player.transform.position.x > 2);
    }
}
