/*
 * Tests for the level pieces: spikes, treadmills, portals, the dog, springs, cheese timers,
 * wheeled houses and cheeses, spinners, gravity bodies, the start mask and small effects. Helpers
 * build each piece and assign its serialized fields in code, adding the behaviour after the parts
 * it uses. Each test then runs play time and asserts positions, speeds, animator states or sounds
 * at chosen moments. Several tests load level "1" for its floor and player and add pieces on top.
 * Speeds are compared against the walking speed of 2.5, with 1.25 and 3.75 marking half and
 * one-and-a-half speed on a belt.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PieceTests
{
    /// <summary>
    /// Spikes travel toward a point one unit to the right on the same row at speed 2. The optional
    /// start delay is a quarter second.
    /// </summary>
    static MovingSpikes Spikes(float y, bool delay)
    {
        GameObject g = Scenes.Make("MovingSpikes", null, "Spikes", 0, y);
        var spikes = g.AddComponent<MovingSpikes>();
        spikes.pointB = Scenes.Make("PointB", null, null, 1, y).transform;
        spikes.speed = 2;
        spikes.startDelay = delay;
        spikes.delayAmount = 0.25f;
        return spikes;
    }

    [Fact]
    public void DelayedSpikesMoveAtTheSameRateShifted()
    {
        Play.Fresh();
        MovingSpikes plain = Spikes(0, false), delayed = Spikes(2, true);
        // After 0.3 s at speed 2 the plain spikes have moved 0.6. The delayed ones reach that same
        // x 0.25 s later, which is their delayAmount, and never leave y 2.
        Play.Run(0.3f);
        float earlier = plain.transform.position.x;
        Assert.Equal(0.6f, earlier, 1);
        Play.Run(0.25f);
        Assert.Equal(earlier, delayed.transform.position.x, 1);
        Assert.Equal(2, delayed.transform.position.y);
    }

    /// <summary>
    /// A belt stretched to a 4 by 2 scale around x. leftflow chooses the flow direction the speed
    /// checks below depend on.
    /// </summary>
    static Treadmill Belt(float x, bool leftflow)
    {
        GameObject g = Play.Piece("Treadmill", x, 0);
        g.transform.localScale = new Vector3(4, 2, 1);
        g.AddComponent<SpriteRenderer>();
        var belt = g.AddComponent<Treadmill>();
        belt.leftflow = leftflow;
        return belt;
    }

    /// <summary>
    /// The model child is turned 90° about y so its forward points along +x; tests read its
    /// forward.x to see which way the dog faces. platformLayer is a bit mask, so the layer index is
    /// shifted into a single bit.
    /// </summary>
    static EnemyMovement Dog(float x)
    {
        GameObject dog = Play.Piece("Enemy", x);
        dog.AddComponent<Rigidbody2D>().gravityScale = 0;
        dog.AddComponent<AudioSource>();
        Scenes.Make("DogModel", dog.transform, null, x, -0.15f).AddComponent<Animator>().transform.localRotation = Quaternion.Euler(0, 90, 0);
        var movement = dog.AddComponent<EnemyMovement>();
        (movement.platformLayer, movement.positionOffsetY) = (1 << Scenes.PlatformLayer, 0.35f);
        (movement.walking, movement.smelling) = (Scenes.Clip("Walking", 60), Scenes.Clip("Smelling", 60));
        return movement;
    }

    [Fact]
    public void TreadmillsSpeedUpWithTheFlowAndSlowAgainstIt()
    {
        Play.Fresh();
        PlayerMovement player = Play.Walk();
        Treadmill against = Belt(2, true);
        Belt(6, false);
        // Each pass waits until the player's belt state matches the expected speed, then checks
        // it. The belt at 2 flows left, against the walk, giving half speed 1.25. Between belts
        // the speed is 2.5. The belt at 6 flows with the walk, giving 3.75. After the last belt it
        // is 2.5 again.
        foreach (float speed in new[] { 1.25f, 2.5f, 3.75f, 2.5f })
        {
            Play.Until(() => player.onTreadmill == (speed != 2.5f));
            Assert.Equal(speed, player.speed, 3);
        }
        // A texture offset past 0.5 shows the belt scrolled its material while the player was on
        // it.
        Assert.True(against.GetComponent<SpriteRenderer>().material.GetTextureOffset("_MainTex").x > 0.5f);

        player = Play.Walk();
        Belt(2, false);
        Play.Ceiling();
        Play.Until(() => player.onTreadmill);
        // Flipping onto the ceiling while on a right-flowing belt turns the speed to -3.75.
        // Leaving the belt gives the plain reversed walk, -2.5.
        Play.Get<ButtonCanvas>().Flip();
        Play.Run(0.1f);
        Assert.Equal(-3.75f, player.speed, 3);
        Play.Until(() => !player.onTreadmill);
        Assert.Equal(-2.5f, player.speed, 3);

        // Two flips on a belt under the ceiling, then arrow turns on and off it.
        player = Play.Walk();
        Belt(2, false).transform.localScale = new Vector3(8, 4, 1);
        Play.Ceiling();
        PlayerTests.Arrow(1, true);
        PlayerTests.Arrow(5, false);
        // The two flips are 0.2 s apart, and the speed sequence shows the player back on the floor
        // afterwards. The arrow at 5 turns the player left onto the right-flowing belt at -1.25,
        // half speed against the flow. The arrow at 1 sends it right again at 2.5 off the belt.
        for (int i = 0; i < 2; i++)
        {
            Play.Run(0.2f);
            Play.Get<ButtonCanvas>().Flip();
        }
        foreach (float speed in new[] { 2.5f, -1.25f, 2.5f })
        {
            Play.Until(() => player.onTreadmill == (speed < 0));
            Assert.Equal(speed, player.speed, 3);
        }

        Play.Load("1");
        EnemyMovement dog = Dog(3);
        Belt(6, false);
        PlayerTests.Arrow(5.5f, true);
        PlayerTests.Arrow(8, false);
        // The dog follows the same speed rules as the player. It gains 3.75 with the flow and 2.5
        // off the belt. After the left-pointing arrow at 8 it goes -1.25 against the flow.
        foreach (float speed in new[] { 3.75f, 2.5f, -1.25f })
        {
            Play.Until(() => dog.onTreadmill == (speed != 2.5f));
            Assert.Equal(speed, dog.speed, 3);
        }
        Play.Until(() => dog.transform.position.x > 7.3f);
        Assert.Equal(2.5f, dog.speed, 3);
    }

    static Teleportal Portal(float x, bool left)
    {
        // Each portal sits under its own holder at the same spot. The tests read the holder's z
        // and the portal's own collider, which the Play.Piece helper provides.
        GameObject g = Play.Piece("Portal", x, -0.15f, Scenes.Make("PortalHolder", null, null, x, -0.15f).transform);
        g.AddComponent<SpriteRenderer>();
        g.AddComponent<AudioSource>();
        var portal = g.AddComponent<Teleportal>();
        (portal.facingLeft, portal.facingRight) = (left, !left);
        // Sprites are looked up by colour name. The test later compares the renderer's sprite name
        // to see which colour flag won.
        portal.sprite = new[] { "Yellow", "Green", "Red", "Purple" }.Select(Scenes.Sprite).ToArray();
        return portal;
    }

    [Fact]
    public void AnArmedPortalSendsThePlayerToTheOther()
    {
        Play.Fresh();
        PlayerMovement player = Play.Walk();
        Teleportal a = Portal(3, true), b = Portal(8, false);
        (a.otherPort, b.otherPort) = (b.transform, a.transform);
        (a.horFlip, a.yellow, b.purple, a.delayAfter) = (true, true, true, 1);
        Belt(2.5f, false);
        // One frame in, each portal shows the colour its flag chose. Portal a's holder sits at z
        // -1 with its collider still off.
        Play.Run(0.1f);
        Assert.Equal(new[] { "Yellow", "Purple" }, new[] { a, b }.Select(p => p.GetComponent<SpriteRenderer>().sprite.name));
        Assert.True(a.transform.parent.position.z == -1 && !a.GetComponent<BoxCollider2D>().enabled);
        Play.Until(() => a.teleported);
        Assert.True(a.GetComponent<BoxCollider2D>().enabled && player.transform.position.x < 2.5f);
        // Once the player comes out near b at x above 7, b is not marked as teleported and its
        // collider stays off. The sound and the teleported flag belong to a alone.
        Play.Until(() => player.transform.position.x > 7);
        Assert.True(!b.teleported && !b.GetComponent<BoxCollider2D>().enabled);
        Assert.True(a.GetComponent<AudioSource>().isPlaying && a.teleported);
        // delayAfter is 1 s, so a's teleported flag clears after one second. horFlip has left the
        // player walking left at -2.5.
        Play.Run(1);
        Assert.False(a.teleported);
        Assert.Equal(-2.5f, player.speed, 3);
    }

    [Theory]
    [InlineData(true, false, false, 180, -2.5f)]
    [InlineData(false, true, false, 90, 2.5f)]
    [InlineData(false, false, true, 270, 2.5f)]
    public void PortalFlagsTurnThePlayer(bool verFlip, bool plus90, bool minus90, float z, float speed)
    {
        Play.Fresh();
        Play.Load("1");
        var portal = new GameObject("Portal").AddComponent<Teleportal>();
        (portal.verFlip, portal.plus90, portal.minus90) = (verFlip, plus90, minus90);
        var player = Play.Get<PlayerMovement>();
        player.Teleport(portal);
        // verFlip turns the player upside down and reverses the walk to -2.5. plus90 gives 90°.
        // minus90 is read back as 270 because eulerAngles reports angles in 0 to 360.
        Assert.Equal(z, player.transform.eulerAngles.z, 1);
        Assert.Equal(speed, player.speed);
    }

    [Fact]
    public void DogWalksTurnsAtArrowsSmellsAndIdlesAtTheEnd()
    {
        Play.Fresh();
        Play.Load("1");
        GameObject floor = Play.Find("Floor");
        floor.tag = "PlatformParent";
        EnemyMovement dog = Dog(18);
        // startAfter is an absolute time, so the dog waits half a second. At 0.4 s it is still at
        // 18, and by 0.9 s it has moved and become a child of the floor tagged PlatformParent.
        dog.startAfter = Time.time + 0.5f;
        PlayerTests.Arrow(21, false);
        PlayerTests.Arrow(16, true);
        Play.Run(0.4f);
        Assert.Equal(18, dog.transform.position.x);
        Play.Run(0.5f);
        Assert.True(dog.transform.position.x > 18 && dog.transform.parent == floor.transform);
        Play.Until(() => dog.speed < 0);
        Assert.True(dog.transform.GetChild(0).forward.x < -0.99f);
        Play.Until(() => dog.speed > 0);
        Animator animator = dog.GetComponentInChildren<Animator>();
        var sound = dog.GetComponent<AudioSource>();
        // The clip playing must match the animator state: the walking clip in "Walking", otherwise
        // the smelling clip.
        Assert.True(Play.Playing(sound, animator.state == "Walking" ? dog.walking : dog.smelling));
        Engine.Tap();
        Play.Until(() => Play.Get<PlayerMovement>().inHouse);
        Play.Run(0.1f);
        float x = dog.transform.position.x;
        Play.Run(1);
        // After the player reaches the house the dog idles, falls silent and stays at the same x
        // for a full second.
        Assert.True(Play.Is(dog, "Idle") && !sound.isPlaying && dog.transform.position.x == x);
    }

    [Fact]
    public void SpringCheeseTogglesItsParentsAnimationWithALateSound()
    {
        Play.Fresh();
        Play.Load("1");
        GameObject spring = Play.Piece("SpringCheese", 0, -0.15f, Scenes.Make("SpringParent").AddComponent<Animator>().transform);
        var sound = spring.AddComponent<AudioSource>();
        spring.AddComponent<SpringCheese>();
        // At 0.1 s the parent's animator already plays "SpringCheese" but the sound has not
        // started. It starts by 0.4 s.
        Play.Run(0.1f);
        Assert.True(Play.Is(spring.transform.parent, "SpringCheese") && !sound.isPlaying);
        Play.Run(0.3f);
        Assert.True(sound.isPlaying);
        // Turning the collider off and on again for 0.1 s makes a second toggle, seen as the
        // reverse animation.
        spring.GetComponent<BoxCollider2D>().enabled = false;
        Play.Run(0.1f);
        spring.GetComponent<BoxCollider2D>().enabled = true;
        Play.Run(0.1f);
        Assert.True(Play.Is(spring.transform.parent, "SpringCheeseReverse"));
    }

    [Fact]
    public void ThreeCheeseCrossfadesOnceAsEachCheeseGoes()
    {
        Play.Fresh();
        GameObject[] cheese = { Scenes.Make("C1"), Scenes.Make("C2"), Scenes.Make("C3") };
        var animator = Scenes.Make("ThreeCheese").AddComponent<Animator>();
        animator.gameObject.AddComponent<ThreeCheese>().cheese = cheese;
        // Destroying one cheese plays the matching crossfade once. After the test resets to Idle
        // with no new loss, the animator stays Idle.
        Object.Destroy(cheese[0]);
        Play.Run(0.1f);
        Assert.True(Play.Is(animator, "3Cheese-1"));
        animator.Play("Idle");
        Object.Destroy(cheese[1]);
        Play.Run(0.1f);
        Assert.True(Play.Is(animator, "3Cheese-2"));
        animator.Play("Idle");
        Play.Run(0.1f);
        Assert.True(Play.Is(animator, "Idle"));
    }

    [Fact]
    public void CheeseTimerDrainsThenTurnsTheCheeseBad()
    {
        Play.Fresh();
        PlayerMovement player = Play.Walk();
        GameObject cheese = Play.Piece("Cheese", 2.5f);
        Scenes.Make("Child1", cheese.transform);
        Scenes.Make("Child2", cheese.transform);
        var sprite = cheese.AddComponent<SpriteRenderer>();
        var timer = cheese.AddComponent<CheeseTimer>();
        (timer.dial, timer.timeBeforeBad, timer.startAfter) = (Scenes.Make("Dial").AddComponent<UnityEngine.UI.Image>(), 0.5f, 0.2f);
        (timer.badColor, timer.tagChange) = (new Color(0, 1, 0), "BadCheese");
        Play.Run(0.2f);
        Assert.Equal(1, timer.dial.fillAmount);
        Play.Run(0.3f);
        Assert.InRange(timer.dial.fillAmount, 0.2f, 0.8f);
        Play.Run(0.4f);
        Assert.True(cheese.CompareTag("BadCheese") && cheese.transform.childCount == 0 && sprite.color.r < 1);
        // Once bad, the cheese on the player's path at 2.5 kills the player.
        Play.Until(() => player.dead);
    }

    /// <summary>
    /// Shared builder for wheeled pieces: a weightless body, a sound and a child named Wheel. The
    /// component type is added last.
    /// </summary>
    static GameObject Wheel<T>(string tag, float x) where T : Component
    {
        GameObject g = Play.Piece(tag, x);
        g.AddComponent<Rigidbody2D>().gravityScale = 0;
        g.AddComponent<AudioSource>();
        Scenes.Make("Wheel", g.transform);
        g.AddComponent<T>();
        return g;
    }

    /// <summary>A Platform wall on the platform layer, standing on the floor of level "1".</summary>
    static void Wall(float x)
    {
        // The 1 by 5 collider centred at y 2 spans y -0.5 to 4.5, tall enough for the climb
        // checks.
        GameObject wall = Scenes.Make("Wall", null, "Platform", x, 2);
        (wall.layer, wall.AddComponent<BoxCollider2D>().size) = (Scenes.PlatformLayer, new Vector2(1, 5));
    }

    [Fact]
    public void HouseOnWheelRollsAfterTheTapUntilThePlayerTouchesIt()
    {
        Play.Fresh();
        Play.Load("1");
        var house = Wheel<HouseOnWheel>("House", 4).GetComponent<HouseOnWheel>();
        var slowed = Wheel<HouseOnWheel>("Untagged", 20).GetComponent<HouseOnWheel>();
        var climber = Wheel<HouseOnWheel>("Untagged", 26).GetComponent<HouseOnWheel>();
        // Every house moves at 1 unit per second along the platform layer. The slowed one starts
        // beside the belt at 21.5, and the climber beside the wall at 28.5.
        foreach (HouseOnWheel h in new[] { house, slowed, climber }) (h.platformLayer, h.positionOffsetY, h.speed) = (1 << Scenes.PlatformLayer, 0.35f, 1);
        GameObject belt = Play.Piece("Treadmill", 21.5f, 0);
        Wall(28.5f);
        Play.Run(0.5f);
        Assert.Equal(4, house.transform.position.x);
        Engine.Tap();
        // The house waits for the tap. It then rolls 1 unit/s, so 1.5 s later it is at 4 + 1.5 =
        // 5.5 with its sound on. Meanwhile the belt holds the slowed house near zero speed.
        Play.Run(1.5f);
        Assert.Equal(5.5f, house.transform.position.x, 1);
        Assert.True(house.GetComponent<AudioSource>().isPlaying && slowed.onTreadmill && slowed.speed < 0.01f);
        // Once the house has no children left, its sound stops and its x stays fixed.
        Play.Until(() => house.transform.childCount == 0);
        Assert.False(house.GetComponent<AudioSource>().isPlaying);
        float x = house.transform.position.x;
        Play.Run(0.5f);
        Assert.Equal(x, house.transform.position.x);
        // Disabling the belt's collider restores the slowed house's speed of 1. By now the climber
        // has turned 90° onto the wall.
        belt.GetComponent<BoxCollider2D>().enabled = false;
        Play.Run(0.1f);
        Assert.Equal(1, slowed.speed);
        Assert.Equal(90, climber.transform.eulerAngles.z, 0);
    }

    [Fact]
    public void CheeseOnWheelRollsAfterTheTapAlongTheFloor()
    {
        Play.Fresh();
        Play.Load("1");
        CheeseOnWheel Cheese(float x, bool left)
        {
            var wheel = Wheel<CheeseOnWheel>("Cheese", x).GetComponent<CheeseOnWheel>();
            (wheel.platformLayer, wheel.positionOffsetY, wheel.startLeft) = (1 << Scenes.PlatformLayer, 0.35f, left);
            return wheel;
        }
        CheeseOnWheel left = Cheese(20, true), right = Cheese(24, false);
        Wall(28.5f);
        Play.Run(0.5f);
        Assert.Equal(20, left.transform.position.x);
        Engine.Tap();
        Play.Run(1);
        // One second after the tap each cheese has moved 2.5 units, left from 20 to 17.5 and right
        // from 24 to 26.5. The comparison is within 0.1.
        Assert.Equal((17.5f, 26.5f), (left.transform.position.x, right.transform.position.x), new Near());
        Assert.Equal(-0.15f, left.transform.position.y, 3);
        Assert.InRange(left.GetComponent<AudioSource>().pitch, 2, 2.2f);
        Assert.True(left.GetComponent<AudioSource>().isPlaying);
        Play.Run(1);
        // The right cheese reaches the wall at 28.5, turns 90° and rises above y 0.5.
        Assert.Equal(90, right.transform.eulerAngles.z, 0);
        Assert.True(right.transform.position.y > 0.5f);
    }

    /// <summary>
    /// Compares float pairs within 0.1 on each item. The constant hash code makes all pairs hash
    /// alike, so equality always falls to Equals.
    /// </summary>
    class Near : System.Collections.Generic.IEqualityComparer<(float, float)>
    {
        public bool Equals((float, float) a, (float, float) b) => System.Math.Abs(a.Item1 - b.Item1) < 0.1f && System.Math.Abs(a.Item2 - b.Item2) < 0.1f;
        public int GetHashCode((float, float) a) => 0;
    }

    [Fact]
    public void SpinnersTurnByScaledOrUnscaledSecond()
    {
        Play.Fresh();
        var delayed = Scenes.Make("Delayed").AddComponent<AutoRotate>();
        var left = Scenes.Make("Left").AddComponent<AutoRotate>();
        (left.delay, left.right, delayed.rotSpeed, left.rotSpeed) = (false, false, 600, 600);
        var rotator = Scenes.Make("Rotator").AddComponent<Rotator>();
        rotator.speed = 90;
        // With timeScale 0 the rotator still turns 90°/s × 0.5 s = 45°, so it runs on unscaled
        // time.
        Time.timeScale = 0;
        Play.Run(0.5f);
        Assert.Equal(45, rotator.transform.eulerAngles.z, 1);
        Time.timeScale = 1;
        Play.Run(0.1f);
        // In 0.1 s of scaled time the delayed spinner has not moved. The non-delayed left spinner
        // turned 600 × 0.1 = 60° the other way, which reads as 300.
        Assert.Equal((0, 300), (delayed.transform.eulerAngles.z, left.transform.eulerAngles.z), new Near());
        Engine.Tap();
        Play.Run(0.05f);
        // After the tap the delayed spinner turns 600 × 0.05 = 30°.
        Assert.Equal(30, delayed.transform.eulerAngles.z, 1);
    }

    [Fact]
    public void FauxBodyFallsTowardItsAttractorUpright()
    {
        Play.Fresh();
        var planet = Scenes.Make("Planet").AddComponent<FauxAttractor>();
        planet.gravity = -10;
        GameObject body = Scenes.Make("Body", null, null, 3, 0);
        var rb = body.AddComponent<Rigidbody2D>();
        body.AddComponent<FauxBody>().attractor = planet;
        Play.Run(0.3f);
        // The body drops its own gravity and freezes rotation. The attractor at the origin with
        // gravity -10 pulls it from x 3 toward 0 within 2 to 2.9. It stays at y 0, and its up axis
        // points away along +x.
        Assert.True(rb.gravityScale == 0 && rb.constraints == RigidbodyConstraints2D.FreezeRotation);
        Assert.InRange(body.transform.position.x, 2, 2.9f);
        Assert.Equal(0, body.transform.position.y, 3);
        Assert.Equal(1, body.transform.up.x, 2);
    }

    [Fact]
    public void SpriteMaskOpensOnThePlayerAndClosesAtTheEnd()
    {
        Play.Fresh();
        Play.Load("1");
        Transform mask = Play.Get<OnStartSpriteMask>().sprite, player = Play.Get<PlayerMovement>().transform;
        // The mask stays closed at scale 0 for 1.5 s, then opens to 35 by 7.5 s. After the tap it
        // stays centred at x 0 while the player walks.
        Play.Run(1.5f);
        Assert.Equal(0, mask.localScale.x);
        Play.Run(6);
        Assert.Equal(35, mask.localScale.x, 1);
        Engine.Tap();
        Play.Run(1);
        Assert.True(player.position.x > 2 && mask.position.x == 0);
        Play.Until(() => player.GetComponent<PlayerMovement>().inHouse);
        Play.Run(1.5f);
        // After a win it closes below scale 5 around x 12.
        Assert.True(mask.position.x == 12 && mask.localScale.x < 5);

        Play.Load("1");
        (mask, player) = (Play.Get<OnStartSpriteMask>().sprite, Play.Get<PlayerMovement>().transform);
        Play.Piece("Spikes", 5);
        Play.Run(7.5f);
        Engine.Tap();
        Play.Until(() => player.GetComponent<PlayerMovement>().dead);
        Play.Run(1.5f);
        // After a death it closes below scale 1 on the player's x.
        Assert.True(mask.position.x == player.position.x && mask.localScale.x < 1);
    }

    [Fact]
    public void SmallEffects()
    {
        Play.Fresh();
        GameObject[] confetti = { Scenes.Make("C1"), Scenes.Make("C2") };
        foreach (GameObject c in confetti) c.SetActive(false);
        Scenes.Make("Confetti").AddComponent<ConfettiTiming>().confetties = confetti;
        GameObject parent = Scenes.Make("Parent");
        Scenes.Make("Smoke", parent.transform).AddComponent<DestroySelf>().parent = true;
        var self = Scenes.Make("Self").AddComponent<DestroySelf>();
        (self.self, self.lifeline) = (true, 0.8f);
        GameObject effects = Scenes.Make("Effects");
        var audio = effects.AddComponent<AudioSource>();
        AudioClip[] clips = { Scenes.Clip("A"), Scenes.Clip("B") };
        effects.AddComponent<RandomAudio>().shatterSounds = clips;
        var sprite = effects.AddComponent<SpriteRenderer>();
        Sprite[] smokes = { Scenes.Sprite("S1"), Scenes.Sprite("S2") };
        effects.AddComponent<RandomSprite>().smokes = smokes;
        var cheese = Scenes.Make("Cheese");
        cheese.AddComponent<SpriteRenderer>();
        cheese.AddComponent<CheeseSprite>().sprite = smokes[1];

        // Within 0.1 s the random sound is playing one of the given clips, the random sprite is
        // one of the given sprites, the cheese shows its assigned sprite, and the smoke has
        // destroyed its parent.
        Play.Run(0.1f);
        Assert.True(audio.isPlaying && clips.Contains(audio.clip) && smokes.Contains(sprite.sprite));
        Assert.True(cheese.GetComponent<SpriteRenderer>().sprite == smokes[1] && parent == null);
        Play.Run(0.5f);
        // At 0.6 s only the first confetti is active and the self-destroying object, with a
        // lifeline of 0.8 s, still exists. By 1.1 s the second confetti is active and the object
        // is gone.
        Assert.Equal(new[] { true, false }, confetti.Select(c => c.activeSelf));
        Assert.True(self != null);
        Play.Run(0.5f);
        Assert.True(confetti[1].activeSelf && self == null);
    }
}
