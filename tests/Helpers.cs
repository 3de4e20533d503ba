using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Fresh engine state, frames and look-ups shared by the tests.</summary>
static class Play
{
    public const float Frame = 1 / 60f;

    public static void Fresh()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Engine.scenes = Scenes.BuildList;
        Engine.buildScene = Scenes.Build;
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < System.Math.Round(seconds / Frame); i++) Engine.Step(Frame);
    }

    /// <summary>Loads a scene from the example's builder and runs its first frame.</summary>
    public static void Load(string name)
    {
        SceneManager.LoadScene(name);
        Engine.Step(Frame);
        Engine.Step(Frame);
    }

    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name);
    public static int Count(string name) => Engine.objects.Count(g => g.name == name);
    public static T Get<T>() where T : Object => Object.FindObjectOfType<T>();

    /// <summary>Runs frames until the condition holds, at most the given seconds.</summary>
    public static void Until(System.Func<bool> done, float seconds = 20)
    {
        for (int i = 0; i < seconds / Frame && !done(); i++) Engine.Step(Frame);
        Assert.True(done());
    }

    /// <summary>What the action writes to the console.</summary>
    public static string Output(System.Action action)
    {
        var writer = new System.IO.StringWriter();
        System.IO.TextWriter old = System.Console.Out;
        System.Console.SetOut(writer);
        try { action(); } finally { System.Console.SetOut(old); }
        return writer.ToString();
    }

    /// <summary>A tagged object with a small box collider, a trigger unless said otherwise.</summary>
    public static GameObject Piece(string tag, float x, float y = -0.15f, Transform parent = null, bool trigger = true)
    {
        GameObject g = Scenes.Make(tag, parent, tag, x, y);
        var box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.5f, 0.5f);
        box.isTrigger = trigger;
        return g;
    }

    /// <summary>A Platform ceiling over the start of level "1", within flip reach.</summary>
    public static void Ceiling() => Scenes.Make("Ceiling", null, "Platform", 5, 1.2f).AddComponent<BoxCollider2D>().size = new Vector2(10, 0.6f);

    /// <summary>Loads level "1" and taps, so the player starts walking.</summary>
    public static PlayerMovement Walk()
    {
        Load("1");
        Engine.Tap();
        return Get<PlayerMovement>();
    }

    public static string Scene => SceneManager.GetActiveScene().name;
    public static bool Playing(AudioSource source, AudioClip clip) => source.clip == clip && source.isPlaying;
    public static bool Is(Component c, string state) => c.GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
}
