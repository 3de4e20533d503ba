/*
 * Tests of the screens and the saved progress around the levels: the main menu, background music,
 * level selection, the in-level buttons, winning, losing and ads. State passes between scenes
 * through PlayerPrefs keys, such as each level's number, "<level>Milk", "TotalMilk", "Helmet",
 * "LevelPage", "AdOnNext" and "AdOnFail". Many tests seed these keys before loading a scene and
 * read them back afterwards. The music object lasts across scene loads, so its clips are checked
 * from any scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests
{
    static BGMusic Music => Play.Get<BGMusic>();

    [Fact]
    public void MainMenuPlaysQuitsAndOpensThePolicy()
    {
        Play.Fresh();
        Play.Load("MainMenu");
        var menu = Play.Get<MainMenuCanvas>();
        Assert.Contains("Application.OpenURL https://", Play.Output(menu.PrivacyPolicy));
        // Escape on the main menu quits, and the menu's tap plays the music object's button sound.
        Assert.Contains("Application.Quit", Play.Output(() => { Engine.Press(KeyCode.Escape); Play.Run(0.1f); }));
        Assert.True(Play.Playing(Music.aS, Music.buttonTap));
        menu.LevelSelection();
        Play.Run(0.1f);
        Assert.Equal("LevelSelection", Play.Scene);
    }

    [Fact]
    public void OneMusicOutlivesLoadsAndPlaysItsClips()
    {
        Play.Fresh();
        Play.Load("MainMenu");
        BGMusic music = Music;
        Play.Load("LevelSelection");
        Play.Load("1");
        // Loading more scenes leaves one tagged music object, the same instance found on the menu.
        Assert.Single(GameObject.FindGameObjectsWithTag("BGMusic"));
        Assert.True(music == Music);
        music.ButtonSound();
        Assert.True(Play.Playing(music.aS, music.buttonTap));
        music.WinSound();
        Assert.True(Play.Playing(music.aS, music.winSound));
        music.LoseSound();
        Assert.True(Play.Playing(music.aS, music.loseSound));
    }

    [Fact]
    public void LevelSelectionShowsSavedProgressAndPages()
    {
        Play.Fresh();
        PlayerPrefs.SetInt("1", 1);
        PlayerPrefs.SetInt("1Milk", 2);
        PlayerPrefs.SetInt("LevelPage", 3);
        Play.Load("LevelSelection");
        var canvas = Play.Get<LS_Canvas>();
        Transform[] levels = canvas.allLevels;
        // Loading the screen marks the first key, "0", as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("0"));
        // Level 1 is cleared with 2 milk, so it shows its milk sprite. Level 2 is unlocked by it,
        // and level 3 stays locked.
        Assert.Equal(new[] { "1", "2", "LOCKED" }, levels.Take(3).Select(l => l.GetComponentInChildren<Text>().text));
        Assert.Equal(new[] { "Milk2", "Unlocked", "Locked" }, levels.Take(3).Select(l => l.GetComponent<Image>().sprite.name));
        Assert.Equal(3, canvas.page);
        // Paging wraps: three steps back from page 3 go 2, 1 and then 10, and two steps forward go
        // 1 and then 2.
        canvas.previous.onClick.Invoke();
        canvas.previous.onClick.Invoke();
        canvas.previous.onClick.Invoke();
        Assert.Equal(10, canvas.page);
        canvas.next.onClick.Invoke();
        canvas.next.onClick.Invoke();
        Play.Run(4);
        Assert.Equal(2, canvas.page);
        Assert.True(canvas.circles[1].sprite == canvas.selectedCircle && canvas.circles[2].sprite == canvas.unSelectedCircle);
        // Page 2 scrolls the level strip to about -2000 and lights the second page circle.
        Assert.InRange(canvas.levels.localPosition.x, -2010, -1990);

        // A locked level's button does nothing; an unlocked one loads its scene.
        levels[2].GetComponent<Button>().onClick.Invoke();
        Play.Run(0.1f);
        Assert.Equal("LevelSelection", Play.Scene);
        levels[1].GetComponent<Button>().onClick.Invoke();
        Play.Run(0.1f);
        Assert.Equal("2", Play.Scene);

        Play.Load("LevelSelection");
        Play.Get<LS_Canvas>().BackButton();
        Play.Run(0.1f);
        Assert.Equal("MainMenu", Play.Scene);
        Play.Load("LevelSelection");
        Engine.Press(KeyCode.D);
        Engine.Press(KeyCode.Escape);
        Play.Run(0.1f);
        // Pressing D before Escape leaves level 1's saved value at 0, and the screen returns to
        // the menu.
        Assert.Equal(("MainMenu", 0), (Play.Scene, PlayerPrefs.GetInt("1")));

        LoadWithoutStart("LevelSelection");
        Play.Get<LS_Canvas>().unlockAllLevels = true;
        Play.Run(0.1f);
        // With unlockAllLevels set before the first frame, even level 100 shows its number, and
        // the screen opens on page 1.
        Assert.Equal("100", Play.Get<LS_Canvas>().allLevels[99].GetComponentInChildren<Text>().text);
        Assert.Equal(1, Play.Get<LS_Canvas>().page);
    }

    /// <summary>Loads a scene without running its first frame, so a test can set fields first.</summary>
    static void LoadWithoutStart(string name)
    {
        // SceneManager.LoadScene finishes on the next frame, so the scene's objects exist only
        // after the step.
        UnityEngine.SceneManagement.SceneManager.LoadScene(name);
        Engine.Step(Play.Frame);
    }

    [Fact]
    public void LevelStartLocksButtonsAndShowsHelmets()
    {
        Play.Fresh();
        Play.Load("1");
        var canvas = Play.Get<ButtonCanvas>();
        Assert.Equal("1", canvas.levelNumber.text);
        // On entering a level the pause, retry and helmet buttons are locked. After 1.5 s pause
        // and retry open up.
        Assert.False(canvas.pauseButton.interactable || canvas.retryButton.interactable || canvas.helmetButton.interactable);
        Assert.Equal("0", canvas.helmetNumber.text);
        Play.Run(1.5f);
        Assert.True(canvas.pauseButton.interactable && canvas.retryButton.interactable);

        Play.Load("3");
        // Level "3" grants one helmet. Reloading it after the key is set to 0 does not grant it
        // again.
        Assert.Equal("1", Play.Get<ButtonCanvas>().helmetNumber.text);
        Assert.True(Play.Get<ButtonCanvas>().helmetButton.interactable);
        PlayerPrefs.SetInt("Helmet", 0);
        Play.Load("3");
        Assert.Equal(0, PlayerPrefs.GetInt("Helmet"));
    }

    [Fact]
    public void PauseStopsGameTimeUntilResume()
    {
        Play.Fresh();
        Play.Load("1");
        var canvas = Play.Get<ButtonCanvas>();
        canvas.pauseButton.onClick.Invoke();
        Assert.Contains(canvas.pauseText.text, canvas.pauseLines);
        Assert.True(canvas.pausePanel.activeSelf && Time.timeScale == 0);
        // While paused, time is frozen and the pause button stays locked. After Resume it opens
        // again 1.5 s later.
        Play.Run(3);
        Assert.False(canvas.pauseButton.interactable);
        canvas.Resume();
        Assert.False(canvas.pausePanel.activeSelf);
        Play.Run(1.5f);
        Assert.True(canvas.pauseButton.interactable);

        Engine.Tap();
        Play.Until(() => Play.Get<PlayerMovement>().inHouse);
        canvas.Pause();
        // Once the player is in the house, Pause shows no panel and keeps time running.
        Assert.False(canvas.pausePanel.activeSelf || Time.timeScale == 0);
    }

    [Fact]
    public void SceneButtonsLoadTheirScenesAndShowAds()
    {
        Play.Fresh();
        Play.Load("1");
        var ads = Play.Get<UnityAds>();
        Play.Get<ButtonCanvas>().Restart();
        Play.Run(0.1f);
        // Restart reloads the same level and shows one ad.
        Assert.Equal(("1", 1), (Play.Scene, ads.adsShown.Count));

        Play.Get<ButtonCanvas>().Next();
        Play.Run(0.1f);
        ads = Play.Get<UnityAds>();
        Play.Get<ButtonCanvas>().Next();
        // The second Next shows an ad at once, before the next frame, and resets "AdOnNext" to 0.
        Assert.Equal((1, 0), (ads.adsShown.Count, PlayerPrefs.GetInt("AdOnNext")));
        Play.Run(0.1f);
        Assert.Equal("3", Play.Scene);
        Play.Get<ButtonCanvas>().PreviousScene();
        Play.Run(0.1f);
        Assert.Equal("2", Play.Scene);

        Play.Load("15");
        Engine.Press(KeyCode.Escape);
        Play.Run(0.1f);
        // Leaving level 15 stores page 2, and leaving level 100, which has no next level, stores
        // page 10.
        Assert.Equal(("LevelSelection", 2), (Play.Scene, PlayerPrefs.GetInt("LevelPage")));
        Play.Load("100");
        Play.Get<ButtonCanvas>().Next();
        Play.Run(0.1f);
        Assert.Equal(("LevelSelection", 10), (Play.Scene, PlayerPrefs.GetInt("LevelPage")));
        Play.Load("7");
        Play.Get<ButtonCanvas>().Home();
        Play.Run(0.1f);
        Assert.Equal("MainMenu", Play.Scene);
    }

    [Fact]
    public void WinningSavesMilkAndGivesAHelmet()
    {
        Play.Fresh();
        PlayerPrefs.SetInt("1Milk", 1);
        PlayerPrefs.SetInt("TotalMilk", 4);
        Play.Load("1");
        var canvas = Play.Get<ButtonCanvas>();
        Engine.Tap();
        Play.Until(() => Play.Get<PlayerMovement>().inHouse);
        Play.Run(0.1f);
        // Winning marks level "1" as cleared and plays the win sound.
        Assert.Equal(1, PlayerPrefs.GetInt("1"));
        Assert.True(Play.Playing(Music.aS, Music.winSound));
        Play.Run(2.4f);
        Assert.True(canvas.winPanel.activeSelf && canvas.spriteMask == null);
        Assert.Contains(canvas.winText.text, canvas.winLines);
        // The best milk rises from 1 to 3, and the total gains the difference: 4 + (3 − 1) = 6.
        Assert.Equal((3, 6), (PlayerPrefs.GetInt("1Milk"), PlayerPrefs.GetInt("TotalMilk")));
        Play.Run(3);
        Assert.Equal(new[] { "WinStar", "WinStar", "WinStar3" }, canvas.milks.Select(m => m.GetComponent<Animator>().state));
        // The stars show three milk, with the third using its own state. A helmet is awarded with
        // its notice, and "MilkForHelmet" reads 12.
        Assert.Equal((1, 12), (PlayerPrefs.GetInt("Helmet"), PlayerPrefs.GetInt("MilkForHelmet")));
        Assert.True(canvas.helmetNotif.activeSelf);
    }

    [Theory]
    [InlineData(1, "WinStar", "", "")]
    [InlineData(2, "WinStar", "WinStar", "")]
    public void WinStarsFollowTheMilkCount(int milk, string first, string second, string third)
    {
        Play.Fresh();
        Play.Load("1");
        var canvas = Play.Get<ButtonCanvas>();
        canvas.milkCollected = milk;
        // MonoBehaviour.Invoke calls Win by name, so a test can set the milk count and skip
        // playing the level.
        canvas.Invoke("Win", 0);
        Play.Run(3);
        Assert.Equal(new[] { first, second, third }, canvas.milks.Select(m => m.GetComponent<Animator>().state));
    }

    [Fact]
    public void LosingReloadsTheLevelAndShowsAnAdEveryThirdFail()
    {
        Play.Fresh();
        PlayerPrefs.SetInt("AdOnFail", 2);
        Play.Load("1");
        GameObject spikes = Scenes.Make("Spikes", null, "Spikes", 2, -0.3f);
        spikes.AddComponent<BoxCollider2D>().isTrigger = true;
        var ads = Play.Get<UnityAds>();
        var player = Play.Get<PlayerMovement>();
        Engine.Tap();
        Play.Until(() => player.dead);
        Play.Run(0.1f);
        Assert.True(Play.Playing(Music.aS, Music.loseSound));
        Play.Run(3.2f);
        // After about 3.3 s the level has reloaded: the old player is destroyed and a new living
        // one exists.
        Assert.True(player == null && !Play.Get<PlayerMovement>().dead);
        // "AdOnFail" was 2 before the death. The reload shows one ad and leaves the counter at 1.
        Assert.Equal((1, 1), (ads.adsShown.Count, PlayerPrefs.GetInt("AdOnFail")));
    }

    [Fact]
    public void PlayerWalksAfterTheFirstTapAlongTheFloorToTheHouse()
    {
        Play.Fresh();
        Play.Load("1");
        var player = Play.Get<PlayerMovement>();
        Play.Run(1);
        Assert.Equal(0, player.transform.position.x);
        Engine.Tap();
        Play.Run(1);
        // Nothing moves before the tap. One second after it the player has walked 2.5 units and
        // rides the floor top at -0.5 plus its offset.
        Assert.Equal(2.5f, player.transform.position.x, 1);
        Assert.Equal(-0.5f + player.positionOffsetY, player.transform.position.y, 3);
        Play.Until(() => player.inHouse, 10);
        Assert.Equal(3, Play.Get<ButtonCanvas>().milkCollected);
    }

    [Fact]
    public void PlayerClimbsAWallAheadAndRidesAPlatformParent()
    {
        Play.Fresh();
        Play.Load("1");
        var player = Play.Get<PlayerMovement>();
        GameObject floor = Play.Find("Floor");
        floor.tag = "PlatformParent";
        GameObject wall = Scenes.Make("Wall", null, "Platform", 3, 2);
        wall.AddComponent<BoxCollider2D>().size = new Vector2(1, 5);
        Engine.Tap();
        Play.Run(0.5f);
        Assert.True(player.transform.parent == floor.transform);
        floor.transform.position += new Vector3(0, 0.5f, 0);
        // The player is a child of the floor tagged PlatformParent, so raising the floor by 0.5
        // lifts it from -0.15 to 0.35.
        Assert.Equal(0.35f, player.transform.position.y, 2);
        Play.Run(1.5f);
        Assert.Equal(90, player.transform.eulerAngles.z, 0);
        // Meeting the wall at x 3, the player turns 90°, climbs above y 1 and is no longer
        // parented to the floor.
        Assert.True(player.transform.position.y > 1 && player.transform.parent == null);
    }
}
