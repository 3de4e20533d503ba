/*
 * Tests that build two hazards by hand and check their timing. Each test starts a fresh scene and
 * adds the behaviour component after the colliders, renderers, sounds and children it works with.
 * It then advances play time and checks state at fixed moments. The plate test also shows that a
 * plate dropped from height shatters, while one resting just above the floor keeps its zero
 * gravity.
 */
using UnityEngine;
using Xunit;

public class BuildTests
{
    [Fact]
    public void ElectricPulsesOnForOnTimeEveryOffTime()
    {
        Play.Fresh();
        GameObject hazard = Scenes.Make("Electric", null, "Electric");
        var box = hazard.AddComponent<BoxCollider2D>();
        var sprite = hazard.AddComponent<SpriteRenderer>();
        var sound = hazard.AddComponent<AudioSource>();
        sound.clip = Scenes.Clip("Zap", 10);
        GameObject spark = Scenes.Make("Spark", hazard.transform);
        hazard.AddComponent<Electric>();

        // The assertions place the first switch-on between 1.9 s and 2.1 s. They then require the
        // collider, sprite, sound and spark child to be off again 2 s later, at 4.1 s.
        Play.Run(1.9f);
        Assert.False(box.enabled || sprite.enabled || sound.isPlaying);
        Play.Run(0.2f);
        Assert.True(box.enabled && sprite.enabled && sound.isPlaying && spark.activeSelf);
        Play.Run(2f);
        Assert.False(box.enabled || sprite.enabled || sound.isPlaying || spark.activeSelf);
    }

    /// <summary>
    /// Builds a weightless plate with a cheese child at the same spot. The shatter object sits far
    /// below at y -50, and the test counts its copies by their "(Clone)" name.
    /// </summary>
    static GameObject Plate(float x, float y, out GameObject cheese)
    {
        GameObject plate = Scenes.Make("Plate", null, null, x, y);
        plate.AddComponent<BoxCollider2D>();
        plate.AddComponent<Rigidbody2D>().gravityScale = 0;
        plate.AddComponent<Animator>();
        plate.AddComponent<AudioSource>();
        cheese = Scenes.Make("Cheese", plate.transform, null, x, y);
        cheese.AddComponent<CircleCollider2D>();
        var script = plate.AddComponent<PlateCheese>();
        script.particles = Scenes.Make("Particles", cheese.transform);
        script.shatterParticles = Scenes.Make("Shatter", null, null, 0, -50);
        return plate;
    }

    [Fact]
    public void PlateFallsAndShattersOnAHardLandingOnly()
    {
        Play.Fresh();
        GameObject floor = Scenes.Make("Floor", null, "Platform", 0, -5);
        floor.AddComponent<BoxCollider2D>().size = new Vector2(20, 1);
        GameObject resting = Plate(5, -4, out _);
        GameObject plate = Plate(0, 5, out GameObject cheese);

        Play.Run(0.2f);
        Assert.True(plate.GetComponent<BoxCollider2D>().isTrigger);
        // At 0.6 s the plate is shaking but still at y 5. By 2.6 s it has been destroyed, and its
        // cheese is unparented with its collider on. Exactly one shatter clone exists.
        Play.Run(0.4f);
        Assert.True(plate.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("PlateCheeseShake"));
        Assert.Equal(5, plate.transform.position.y, 2);
        Play.Run(2f);
        Assert.True(plate == null);
        Assert.True(cheese.GetComponent<CircleCollider2D>().enabled);
        Assert.True(cheese.transform.parent == null);
        Assert.Equal(1, Play.Count("Shatter(Clone)"));
        Assert.True(resting != null && resting.GetComponent<Rigidbody2D>().gravityScale == 0);
    }
}
