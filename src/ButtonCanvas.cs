/*
 * Runs a level's HUD and its outcome. Each frame Update checks whether the player has reached the
 * house or died. Once per scene load it then either marks the level done and opens the win panel
 * after 2.5 seconds, or reloads the scene 3.2 seconds later. AddMilk counts pickups during play.
 * On a win that count drives the star animation, and only its gain over the level's best is added
 * to a saved milk total, which HelmetNotif turns into helmets at a doubling price. Button handlers
 * change speed, pause, load scenes, show ads and spend helmets, using the Player and BGMusic
 * objects found in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ButtonCanvas : MonoBehaviour
{
    private PlayerMovement player;
    private Animator playerAnim;

    public bool flip, fast;

    [Space]
    [Header("HELMET")]
    public Text helmetNumber;
    public int noOfHelmet;
    public Button helmetButton;

    [HideInInspector]
    public int milkCollected;
    public Image[] milksHUD;
    public Sprite milkEnabled;

    public Text levelNumber;
    public Text pauseText;
    public Text winText;

    public GameObject pausePanel;
    public GameObject winPanel;
    public GameObject helmetNotif;
    public GameObject[] milks;
    public GameObject spriteMask;
    public GameObject milkCollectParticles;

    public Button pauseButton;
    public Button retryButton;

    public string[] pauseLines;
    public string[] winLines;

    public AudioClip milk1sound;
    public AudioClip milk2sound;
    public AudioClip milk3sound;
    public AudioClip milkCollectSound;
    public AudioClip flipSound;
    AudioSource aS;
    BGMusic bgMusic;

    /// <summary>
    /// These are set as soon as the level is decided, so the win and lose checks in Update each run
    /// at most once per scene load.
    /// </summary>
    private bool win, lose;

    void Awake()
    {
        // Time.timeScale is global and survives scene loads, so a level left from the pause panel
        // would otherwise start frozen.
        Time.timeScale = 1;
        GetComponent<Canvas>().worldCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

        // GetInt returns 0 for a missing key, so 0 means no helmet price is saved yet. The price
        // starts at 6 milk and HelmetNotif doubles it each time: 6, 12, 24.
        if (PlayerPrefs.GetInt("MilkForHelmet") == 0)
        {
            PlayerPrefs.SetInt("MilkForHelmet", 6);
        }
    }

    void Start()
    {
        aS = GetComponent<AudioSource>();
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovement>();
        playerAnim = GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<Animator>();

        if(SceneManager.GetActiveScene().name == "3")
        {
            // HelmetGift makes the free helmet on scene 3 a one-time grant across replays.
            if (PlayerPrefs.GetInt("HelmetGift") == 0)
            {
                PlayerPrefs.SetInt("Helmet", PlayerPrefs.GetInt("Helmet") + 1);
                PlayerPrefs.SetInt("HelmetGift", 1);
            }
        }

        levelNumber.text = SceneManager.GetActiveScene().name;
        // Pause and retry stay disabled for 1.5 seconds. Invoke finds ButtonsOn by its name
        // string, so renaming that method stops the buttons from being re-enabled.
        pauseButton.interactable = false;
        retryButton.interactable = false;
        Invoke("ButtonsOn", 1.5f);
        bgMusic = GameObject.FindGameObjectWithTag("BGMusic").GetComponent<BGMusic>();
    }

    void ButtonsOn()
    {
        pauseButton.interactable = true;
        retryButton.interactable = true;
    }

    // Update is called once per frame
    void Update()
    {
        // The count is read every frame so the text and button state follow helmets granted in
        // HelmetNotif or spent in HelmetOn.
        helmetNumber.text = PlayerPrefs.GetInt("Helmet").ToString();

        if (PlayerPrefs.GetInt("Helmet") <= 0)
        {
            helmetButton.interactable = false;
        }
        else
        {
            helmetButton.interactable = true;
        }

        // A win needs the player in the house and alive with no outcome yet. The scene-name key
        // set to 1 records the level as completed.
        if (player.inHouse == true && win == false && player.dead == false && lose == false)
        {
            win = true;
            PlayerPrefs.SetInt(SceneManager.GetActiveScene().name, 1);
            Invoke("Win", 2.5f);
            bgMusic.WinSound();
        }

        // A loss is the mirror case: OnLose reloads the level 3.2 seconds later.
        if (player.dead == true && win == false && player.inHouse == false && lose == false)
        {
            lose = true;
            Invoke("OnLose", 3.2f);
            bgMusic.LoseSound();
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            // This clears every saved key, including helmets, milk totals, completed levels and ad
            // counters.
            PlayerPrefs.DeleteAll();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            LevelSelection();
        }
    }

    void Win()
    {
        winPanel.SetActive(true);
        // Random.Range with ints excludes the upper bound, so any index from 0 to Length - 1 can
        // be picked.
        winText.text = winLines[Random.Range(0, winLines.Length)];
        Destroy(spriteMask.gameObject);
        StartCoroutine(MilkAnimation());
        // Only improvement over the level's best saved count adds to TotalMilk. For example, with
        // a best of 1 and 3 collected, 2 is added and 3 is stored; a later run with 2 adds
        // nothing.
        if (milkCollected > PlayerPrefs.GetInt(SceneManager.GetActiveScene().name + "Milk"))
        {
            int gain = milkCollected - PlayerPrefs.GetInt(SceneManager.GetActiveScene().name + "Milk");
            PlayerPrefs.SetInt("TotalMilk", PlayerPrefs.GetInt("TotalMilk") + gain);
            PlayerPrefs.SetInt(SceneManager.GetActiveScene().name + "Milk", milkCollected);
        }
        Debug.Log("TotalMilk " + PlayerPrefs.GetInt("TotalMilk"));
        Debug.Log("MilkForHelmet " + PlayerPrefs.GetInt("MilkForHelmet"));
        Debug.Log("ThisLvl " + PlayerPrefs.GetInt(SceneManager.GetActiveScene().name + "Milk"));
    }

    void HelmetNotif()
    {
        // TotalMilk is never spent, so the doubling price is what spaces helmets out. At price 6,
        // a total of 7 grants one helmet and raises the price to 12. At most one helmet is granted
        // per call, even if the total covers several prices.
        if(PlayerPrefs.GetInt("TotalMilk") >= PlayerPrefs.GetInt("MilkForHelmet"))
        {
            PlayerPrefs.SetInt("Helmet", PlayerPrefs.GetInt("Helmet") + 1);
            PlayerPrefs.SetInt("MilkForHelmet", PlayerPrefs.GetInt("MilkForHelmet") * 2);
            helmetNotif.SetActive(true);
        }
        Debug.Log("Helmet Milk " + PlayerPrefs.GetInt("MilkForHelmet"));
        Debug.Log("TotalMilk " + PlayerPrefs.GetInt("TotalMilk"));
    }

    /// <summary>
    /// Reveals one star per collected milk, starting 1 second after the panel opens and 0.5 seconds
    /// apart, with the third using WinStar3; it then checks for a helmet. Counts above 3 match no
    /// branch.
    /// </summary>
    IEnumerator MilkAnimation()
    {
        // Zero milk plays nothing and never calls HelmetNotif.
        if (milkCollected == 1)
        {
            yield return new WaitForSeconds(1f);
            milks[0].GetComponent<Animator>().Play("WinStar");
            aS.clip = milk1sound;
            aS.volume = 0.8f;
            aS.Play();
            yield return new WaitForSeconds(0.5f);
            HelmetNotif();
        }
        else if (milkCollected == 2)
        {
            yield return new WaitForSeconds(1f);
            milks[0].GetComponent<Animator>().Play("WinStar");
            aS.clip = milk1sound;
            aS.volume = 0.8f;
            aS.Play();
            yield return new WaitForSeconds(0.5f);
            milks[1].GetComponent<Animator>().Play("WinStar");
            aS.clip = milk2sound;
            aS.volume = 0.8f;
            aS.Play();
            yield return new WaitForSeconds(0.5f);
            HelmetNotif();
        }
        else if (milkCollected == 3)
        {
            yield return new WaitForSeconds(1f);
            milks[0].GetComponent<Animator>().Play("WinStar");
            aS.clip = milk1sound;
            aS.volume = 0.8f;
            aS.Play();
            yield return new WaitForSeconds(0.5f);
            milks[1].GetComponent<Animator>().Play("WinStar");
            aS.clip = milk2sound;
            aS.volume = 0.8f;
            aS.Play();
            yield return new WaitForSeconds(0.5f);
            milks[2].GetComponent<Animator>().Play("WinStar3");
            aS.clip = milk3sound;
            aS.volume = 0.8f;
            aS.Play();
            yield return new WaitForSeconds(0.5f);
            HelmetNotif();
        }
    }

    /// <summary>
    /// The loss counter is read before it is raised. Starting from 0, the third loss finds 2, shows
    /// an ad and resets to 0, and the increment then leaves 1, so later ads come every second loss.
    /// LoadScene only takes effect at the end of the frame, so the lines after it still run.
    /// </summary>
    void OnLose()
    {
        Time.timeScale = 1;
        if (PlayerPrefs.GetInt("AdOnFail") == 2)
        {
            if (FindObjectOfType<UnityAds>())
            {
                FindObjectOfType<UnityAds>().ShowAd(string.Empty);
                PlayerPrefs.SetInt("AdOnFail", 0);
            }
        }
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        bgMusic.ButtonSound();
        PlayerPrefs.SetInt("AdOnFail", PlayerPrefs.GetInt("AdOnFail") + 1);
    }

    /// <summary>
    /// Fast and NormalSpeed both call player.Fast. The fast flag lets only one of them act at a
    /// time, so their calls alternate, and neither acts once the player is in the house or dead.
    /// </summary>
    public void Fast()
    {
        if (fast == false)
        {
            if (player != null)
            {
                if (!player.inHouse && !player.dead)
                {
                    fast = true;
                    player.Fast();
                    playerAnim.CrossFade("Run", 0.1f);
                    player.GaitSoundFunction("Run");
                }
            }
        }
    }

    public void NormalSpeed()
    {
        if (fast == true)
        {
            if (player != null)
            {
                if (!player.inHouse && !player.dead)
                {
                    fast = false;
                    player.Fast();
                    playerAnim.CrossFade("Walk", 0.5f);
                    player.GaitSoundFunction("Walk");
                }
            }
        }
    }

    public void Flip()
    {
        if (flip == false)
        {
            if (player != null)
            {
                if (!player.inHouse && !player.dead)
                {
                    flip = true;
                    if (player.canJump)
                    {
                        // A separate object plays the flip clip, so the canvas's own source used
                        // for milk sounds is not taken over. The local aS hides the field of the
                        // same name.
                        GameObject audio = new GameObject("Flip");
                        audio.AddComponent<AudioSource>();
                        AudioSource aS = audio.GetComponent<AudioSource>();
                        aS.clip = flipSound;
                        aS.Play();
                        Destroy(aS.gameObject, flipSound.length);
                    }
                }
            }
        }
    }

    public void HelmetOn()
    {
        // A helmet is spent only when the player isn't wearing one. The count is clamped at 0 and
        // the button disabled at 0, while the tap sound plays either way.
        if (player.helmet == false)
        {
            player.HelmetOn();
            PlayerPrefs.SetInt("Helmet", PlayerPrefs.GetInt("Helmet") - 1);

            if (PlayerPrefs.GetInt("Helmet") <= 0)
            {
                PlayerPrefs.SetInt("Helmet", 0);
                helmetButton.interactable = false;
            }
        }
        bgMusic.ButtonSound();
    }

    public void AddMilk()
    {
        milkCollected += 1;
        // Each count fills its own HUD slot and sets the lower slots again; a fourth milk or more
        // only plays the pickup sound.
        if (milkCollected == 1)
        {
            milksHUD[0].sprite = milkEnabled;
            milksHUD[0].GetComponent<Animator>().Play("MilkCollection");
            Instantiate(milkCollectParticles, milksHUD[0].transform.position, Quaternion.identity);
        }
        else if(milkCollected == 2)
        {
            milksHUD[0].sprite = milkEnabled;
            milksHUD[1].sprite = milkEnabled;
            milksHUD[1].GetComponent<Animator>().Play("MilkCollection");
            Instantiate(milkCollectParticles, milksHUD[1].transform.position, Quaternion.identity);
        }
        else if(milkCollected == 3)
        {
            milksHUD[0].sprite = milkEnabled;
            milksHUD[1].sprite = milkEnabled;
            milksHUD[2].sprite = milkEnabled;
            milksHUD[2].GetComponent<Animator>().Play("MilkCollection");
            Instantiate(milkCollectParticles, milksHUD[2].transform.position, Quaternion.identity);
        }
        aS.clip = milkCollectSound;
        aS.volume = 0.6f;
        aS.Play();
    }

    public void Restart()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        bgMusic.ButtonSound();

        // Restart shows an ad every time a UnityAds object is found, with no counter.
        if (FindObjectOfType<UnityAds>())
        {
            FindObjectOfType<UnityAds>().ShowAd(string.Empty);
        }
    }

    public void LevelSelection()
    {
        Time.timeScale = 1;
        PageNumber();
        SceneManager.LoadScene("LevelSelection");
        bgMusic.ButtonSound();
    }

    public void Next()
    {
        Time.timeScale = 1;
        // Scene 100 is treated as the last level and leads back to level selection.
        if (SceneManager.GetActiveScene().name == "100")
        {
            LevelSelection();
        }
        else
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
            bgMusic.ButtonSound();
        }

        // This counter is raised before the check, so the second Next sees 2, shows an ad and
        // resets to 0. An ad therefore follows every second Next while a UnityAds object exists.
        PlayerPrefs.SetInt("AdOnNext", PlayerPrefs.GetInt("AdOnNext") + 1);
        if (PlayerPrefs.GetInt("AdOnNext") == 2)
        {
            if (FindObjectOfType<UnityAds>())
            {
                FindObjectOfType<UnityAds>().ShowAd(string.Empty);
                PlayerPrefs.SetInt("AdOnNext", 0);
            }
        }

    }

    public void Home()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("MainMenu");
        bgMusic.ButtonSound();
    }

    public void Pause()
    {
        // Pause is refused once the level is won or the player is in the house or dead. A
        // timeScale of 0 halts scaled time and deltaTime-driven motion until Resume or a scene
        // load sets it back to 1.
        if (!player.inHouse && !player.dead && win == false)
        {
            pauseText.text = pauseLines[Random.Range(0, pauseLines.Length)];
            Time.timeScale = 0;
            pausePanel.SetActive(true);
            bgMusic.ButtonSound();
        }
    }

    public void Resume()
    {
        Time.timeScale = 1;
        pausePanel.SetActive(false);
        bgMusic.ButtonSound();
    }

    public void PreviousScene()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
        bgMusic.ButtonSound();
    }

    void PageNumber()
    {
        // Build indices 2 to 11 map to page 1, and each further block of ten maps to the next
        // page, up to 92 to 101 on page 10; for example, index 35 gives page 4. Indices outside 2
        // to 101 leave the saved page unchanged.
        if (SceneManager.GetActiveScene().buildIndex > 1 && SceneManager.GetActiveScene().buildIndex < 12)
        {
            PlayerPrefs.SetInt("LevelPage", 1);
        }
        else if (SceneManager.GetActiveScene().buildIndex >= 12 && SceneManager.GetActiveScene().buildIndex < 22)
        {
            PlayerPrefs.SetInt("LevelPage", 2);
        }
        else if (SceneManager.GetActiveScene().buildIndex >= 22 && SceneManager.GetActiveScene().buildIndex < 32)
        {
            PlayerPrefs.SetInt("LevelPage", 3);
        }
        else if (SceneManager.GetActiveScene().buildIndex >= 32 && SceneManager.GetActiveScene().buildIndex < 42)
        {
            PlayerPrefs.SetInt("LevelPage", 4);
        }
        else if (SceneManager.GetActiveScene().buildIndex >= 42 && SceneManager.GetActiveScene().buildIndex < 52)
        {
            PlayerPrefs.SetInt("LevelPage", 5);
        }
        else if (SceneManager.GetActiveScene().buildIndex >= 52 && SceneManager.GetActiveScene().buildIndex < 62)
        {
            PlayerPrefs.SetInt("LevelPage", 6);
        }
        else if (SceneManager.GetActiveScene().buildIndex >= 62 && SceneManager.GetActiveScene().buildIndex < 72)
        {
            PlayerPrefs.SetInt("LevelPage", 7);
        }
        else if (SceneManager.GetActiveScene().buildIndex >= 72 && SceneManager.GetActiveScene().buildIndex < 82)
        {
            PlayerPrefs.SetInt("LevelPage", 8);
        }
        else if (SceneManager.GetActiveScene().buildIndex >= 82 && SceneManager.GetActiveScene().buildIndex < 92)
        {
            PlayerPrefs.SetInt("LevelPage", 9);
        }
        else if (SceneManager.GetActiveScene().buildIndex >= 92 && SceneManager.GetActiveScene().buildIndex < 102)
        {
            PlayerPrefs.SetInt("LevelPage", 10);
        }
    }
}
