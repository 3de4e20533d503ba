// The host's part of the scenes: Unity scenes are not written, so this creates each scene's objects
// by name, with every field set as the scene's inspector would set it. Sprites and clips are blank
// placeholders.
using System.Linq;
using EZCameraShake;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public const int PlatformLayer = 8;

    /// <summary>The build list: MainMenu, LevelSelection, then levels "1" to "100".</summary>
    public static readonly string[] BuildList = new[] { "MainMenu", "LevelSelection" }.Concat(Enumerable.Range(1, 100).Select(i => i.ToString())).ToArray();

    public static GameObject Make(string name, Transform parent = null, string tag = null, float x = 0, float y = 0)
    {
        var g = new GameObject(name);
        if (tag != null) g.tag = tag;
        g.transform.parent = parent;
        g.transform.position = new Vector3(x, y, 0);
        return g;
    }

    public static AudioClip Clip(string name, float seconds = 0.5f) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    public static Sprite Sprite(string name) => new Sprite { name = name };

    static T Child<T>(string name, Transform parent, bool active = true) where T : Component
    {
        GameObject g = Make(name, parent);
        g.SetActive(active);
        return g.AddComponent<T>();
    }

    static Button Button(string name, Transform parent, UnityEngine.Events.UnityAction click)
    {
        var button = Child<Button>(name, parent);
        button.gameObject.AddComponent<Image>();
        button.onClick.AddListener(click);
        return button;
    }

    /// <summary>Creates the named scene's objects (set as Engine.buildScene).</summary>
    public static void Build(string name)
    {
        Make("Main Camera", null, "MainCamera").AddComponent<Camera>().gameObject.AddComponent<CameraShaker>();
        GameObject music = Make("BGMusic", null, "BGMusic");
        var bgMusic = music.AddComponent<BGMusic>();
        bgMusic.aS = music.AddComponent<AudioSource>();
        bgMusic.buttonTap = Clip("ButtonTap", 0.2f);
        bgMusic.winSound = Clip("Win", 2f);
        bgMusic.loseSound = Clip("Lose", 2f);

        if (name == "MainMenu") Make("MainMenuCanvas").AddComponent<MainMenuCanvas>();
        else if (name == "LevelSelection") LevelSelection();
        else Level();
    }

    static void LevelSelection()
    {
        GameObject canvasObject = Make("LS_Canvas");
        var canvas = canvasObject.AddComponent<LS_Canvas>();
        canvas.selectedCircle = Sprite("SelectedCircle");
        canvas.unSelectedCircle = Sprite("UnSelectedCircle");
        canvas.circles = Enumerable.Range(1, 10).Select(i => Child<Image>("Circle" + i, canvasObject.transform)).ToArray();
        canvas.next = Button("Next", canvasObject.transform, canvas.NextButton);
        canvas.previous = Button("Previous", canvasObject.transform, canvas.PreviousButton);
        canvas.levels = Make("Levels", canvasObject.transform).AddComponent<RectTransform>() as RectTransform;
        Sprite locked = Sprite("Locked"), unlocked = Sprite("Unlocked"), milk1 = Sprite("Milk1"), milk2 = Sprite("Milk2"), milk3 = Sprite("Milk3");
        canvas.allLevels = Enumerable.Range(0, 100).Select(i =>
        {
            // Ten buttons a page, pages 2000 units apart.
            GameObject button = Make("Level" + (i + 1), canvas.levels, null, i / 10 * 2000 + i % 5 * 300, i % 10 / 5 * -300);
            button.AddComponent<Button>();
            button.AddComponent<Image>();
            var level = button.AddComponent<LevelButton>();
            level.level1 = i == 0;
            level.locked = locked; level.unlocked = unlocked; level.milk1 = milk1; level.milk2 = milk2; level.milk3 = milk3;
            Child<Text>("Text", button.transform);
            return button.transform;
        }).ToArray();
    }

    static void Level()
    {
        new GameObject("UnityAds").AddComponent<UnityAds>();

        // The floor's top is at y = -0.5; the house stands at its far end.
        GameObject floor = Make("Floor", null, "Platform", 14, -1);
        floor.layer = PlatformLayer;
        floor.AddComponent<BoxCollider2D>().size = new Vector2(40, 1);
        GameObject house = Make("House", null, "House", 12, 0);
        house.AddComponent<BoxCollider2D>().isTrigger = true;
        foreach (float x in new[] { 3f, 6f, 9f })
        {
            GameObject milk = Make("Milk", null, "Eatable", x, -0.15f);
            var collider = milk.AddComponent<CircleCollider2D>();
            collider.isTrigger = true;
            collider.radius = 0.25f;
        }

        Player();
        GameObject mask = Make("SpriteMask");
        var spriteMask = mask.AddComponent<OnStartSpriteMask>();
        spriteMask.sprite = Make("Mask", mask.transform).transform;
        spriteMask.sprite.localScale = Vector3.zero;
        Make("Frame", mask.transform);
        Canvas(mask);
    }

    static void Player()
    {
        GameObject player = Make("Player", null, "Player", 0, -0.15f);
        var movement = player.AddComponent<PlayerMovement>();
        movement.positionOffsetY = 0.35f;
        player.AddComponent<Rigidbody2D>().gravityScale = 0;
        player.AddComponent<CircleCollider2D>().radius = 0.3f;
        player.AddComponent<AudioSource>();
        movement.gaitSource = player.AddComponent<AudioSource>();
        GameObject model = Make("Model", player.transform);
        model.transform.localRotation = Quaternion.Euler(0, 90, 0);
        model.AddComponent<Animator>();
        movement.helmets = new[] { Make("Helmet1", model.transform), Make("Helmet2", model.transform) };
        movement.particleSpawn = Make("ParticleSpawn", player.transform, null, -0.3f, -0.4f).transform;

        GameObject prefabs = Make("Prefabs", null, null, 0, -50);
        GameObject Prefab(string name) => Make(name, prefabs.transform, null, 0, -50);
        movement.helmetDebris = new[] { Prefab("HelmetDebris1"), Prefab("HelmetDebris2") };
        movement.runParticles = Prefab("RunParticles");
        movement.flipParticles = Prefab("FlipParticles");
        movement.deadParticle = Prefab("DeadParticle");
        movement.milkParticles = Prefab("MilkParticles");
        movement.fightParticles = Prefab("FightParticles");
        movement.enemyFightSound = Clip("EnemyFight");
        movement.deathSound = Clip("Death");
        movement.walkSound = Clip("Walk", 60);
        movement.runSound = Clip("Run", 60);
        movement.arrowSound = Clip("Arrow");
    }

    static void Canvas(GameObject mask)
    {
        GameObject canvasObject = Make("ButtonCanvas", null, "ButtonCanvas");
        canvasObject.AddComponent<Canvas>();
        canvasObject.AddComponent<AudioSource>();
        var canvas = canvasObject.AddComponent<ButtonCanvas>();
        Transform t = canvasObject.transform;
        canvas.helmetNumber = Child<Text>("HelmetNumber", t);
        canvas.levelNumber = Child<Text>("LevelNumber", t);
        canvas.helmetButton = Button("HelmetButton", t, canvas.HelmetOn);
        canvas.pauseButton = Button("PauseButton", t, canvas.Pause);
        canvas.retryButton = Button("RetryButton", t, canvas.Restart);
        canvas.pausePanel = Make("PausePanel", t);
        canvas.pauseText = Child<Text>("PauseText", canvas.pausePanel.transform);
        canvas.winPanel = Make("WinPanel", t);
        canvas.winText = Child<Text>("WinText", canvas.winPanel.transform);
        canvas.helmetNotif = Make("HelmetNotif", t);
        canvas.milks = Enumerable.Range(1, 3).Select(i => Child<Animator>("WinMilk" + i, canvas.winPanel.transform).gameObject).ToArray();
        canvas.milksHUD = Enumerable.Range(1, 3).Select(i =>
        {
            var image = Child<Image>("MilkHUD" + i, t);
            image.gameObject.AddComponent<Animator>();
            return image;
        }).ToArray();
        canvas.pausePanel.SetActive(false);
        canvas.winPanel.SetActive(false);
        canvas.helmetNotif.SetActive(false);
        canvas.milkEnabled = Sprite("MilkEnabled");
        canvas.milkCollectParticles = Make("MilkCollectParticles", t, null, 0, -50);
        canvas.spriteMask = mask;
        canvas.pauseLines = new[] { "Taking a nap?", "The cheese can wait.", "Paws off for a moment." };
        canvas.winLines = new[] { "Home sweet home!", "Squeaky clean!", "What a mouse!" };
        canvas.milk1sound = Clip("Milk1");
        canvas.milk2sound = Clip("Milk2");
        canvas.milk3sound = Clip("Milk3");
        canvas.milkCollectSound = Clip("MilkCollect");
        canvas.flipSound = Clip("Flip");
    }
}
