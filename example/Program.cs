// The start: loads MainMenu and plays one short session as a player would.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    const float Frame = 1 / 60f;

    static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += Frame) Engine.Step(Frame);
    }

    public static void Main()
    {
        Engine.scenes = Scenes.BuildList;
        Engine.buildScene = Scenes.Build;
        SceneManager.LoadScene("MainMenu");
        Run(0.5f);
        Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name + ", Play");
        Object.FindObjectOfType<MainMenuCanvas>().LevelSelection();
        Run(0.5f);
        Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name + ", level 1's button");
        Object.FindObjectOfType<LS_Canvas>().allLevels[0].GetComponent<Button>().onClick.Invoke();
        Run(0.5f);
        Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name + ", tap");
        Engine.Tap();
        var canvas = Object.FindObjectOfType<ButtonCanvas>();
        for (int i = 0; i < 60 * 30 && !canvas.winPanel.activeSelf; i++) Engine.Step(Frame);
        Console.WriteLine("Win panel open: " + canvas.winPanel.activeSelf + ", \"" + canvas.winText.text + "\"");
        Run(3f);
        canvas.Next();
        Run(0.5f);
        Console.WriteLine("Level 1 cleared: " + (PlayerPrefs.GetInt("1") == 1) + ", milk " + PlayerPrefs.GetInt("1Milk")
            + ", TotalMilk " + PlayerPrefs.GetInt("TotalMilk") + ", helmets " + PlayerPrefs.GetInt("Helmet")
            + ", scene now " + SceneManager.GetActiveScene().name);
    }
}
