/*
 * Runs the level-selection screen: on start it can unlock every level key, restores the saved page
 * and labels each level button as numbered or locked from PlayerPrefs; each frame it slides the
 * level strip toward the current page and highlights the matching page circle. Pages wrap between
 * 1 and 10, and Escape returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LS_Canvas : MonoBehaviour {

    public float pageSpeed = 2f;
    public Image[] circles;
    public Sprite selectedCircle, unSelectedCircle;
    public RectTransform levels;
    public int page;
    public Button next, previous;
    public Transform[] allLevels;
    public bool unlockAllLevels;

    private BGMusic bgMusic;

    // Start is called before the first frame update
    void Start () {
        bgMusic = GameObject.FindGameObjectWithTag ("BGMusic").GetComponent<BGMusic> ();

        if (unlockAllLevels) {
            UnlockAllLevels ();
        }

        // Key "0" is always set to 1, so the first level is always unlocked.
        PlayerPrefs.SetInt ("0", 1);
        Time.timeScale = 1f;
        // A stored page of 0, which GetInt also returns when the key is absent, means page 1.
        if (PlayerPrefs.GetInt ("LevelPage") == 0) {
            page = 1;
        } else {
            page = PlayerPrefs.GetInt ("LevelPage");
        }

        for (int i = 0; i < allLevels.Length; i++) {
            // Level i counts as unlocked when key i is 1; its label becomes i+1 before
            // SpriteCheck, which reads that label. Otherwise it is shown locked when key i+1 is 0.
            if (PlayerPrefs.GetInt (i.ToString ()) == 1) {
                allLevels[i].GetComponentInChildren<Text> ().text = (i + 1).ToString ();
                allLevels[i].GetComponent<LevelButton> ().SpriteCheck ();
            } else if (PlayerPrefs.GetInt ((i + 1).ToString ()) == 0) {
                allLevels[i].GetComponentInChildren<Text> ().text = "LOCKED";
                allLevels[i].GetComponent<LevelButton> ().Locked ();
            }
        }
    }

    void UnlockAllLevels () {

        for (int i = 0; i < allLevels.Length; i++) {
            PlayerPrefs.SetInt (i.ToString(), 1);
        }

    }

    // Update is called once per frame
    void Update () {
        // Each page is 2000 units wide: page 3 targets x = -4000.
        float newPos = (page - 1) * -2000;

        // Lerp closes a fraction of the remaining gap each frame, so the slide eases out.
        float posX = Mathf.Lerp (levels.localPosition.x, newPos, Time.deltaTime * pageSpeed);
        levels.localPosition = new Vector3 (posX, 0, 0);
        PageCircleCheck ();

        if (Input.GetKeyDown(KeyCode.Escape)) {
            BackButton();
        }

        if (Input.GetKeyDown(KeyCode.D)) {
            PlayerPrefs.DeleteAll();
        }
    }

    public void NextButton () {
        page++;
        if (page > 10) {
            page = 1;
        }
        bgMusic.ButtonSound ();
    }

    public void PreviousButton () {
        page--;
        if (page < 1) {
            page = 10;
        }
        bgMusic.ButtonSound ();
    }

    public void BackButton () {
        SceneManager.LoadScene ("MainMenu");
        bgMusic.ButtonSound ();
    }

    void PageCircleCheck () {
        for (int i = 0; i < circles.Length; i++) {
            if (page - 1 == i) {
                circles[i].sprite = selectedCircle;
            } else {
                circles[i].sprite = unSelectedCircle;
            }
        }
    }
}
