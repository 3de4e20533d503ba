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
}
