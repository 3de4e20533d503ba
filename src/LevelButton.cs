/*
 * Sets up one level button from the number in its child text: that text names the scene to load
 * and prefixes the PlayerPrefs milk key that chooses its sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelButton : MonoBehaviour {

    private string childText;

    public bool level1;
    public Sprite locked, unlocked, milk1, milk2, milk3;

    private BGMusic bgMusic;

    void Start () {
        bgMusic = GameObject.FindGameObjectWithTag ("BGMusic").GetComponent<BGMusic> ();
    }

    /// <summary>
    /// Must run after the label is set; e.g. text "3" reads key "3Milk", whose value 0 to 3 selects
    /// the plain sprite or one of three milk sprites. The click listener is added only here, so
    /// buttons marked locked get none.
    /// </summary>
    public void SpriteCheck () {

        childText = GetComponentInChildren<Text> ().text;

        GetComponent<Button> ().onClick.AddListener (LevelSelect);

        if (PlayerPrefs.GetInt (childText + "Milk") == 0) {
            GetComponent<Image> ().sprite = unlocked;
        } else if (PlayerPrefs.GetInt (childText + "Milk") == 1) {
            GetComponent<Image> ().sprite = milk1;
        } else if (PlayerPrefs.GetInt (childText + "Milk") == 2) {
            GetComponent<Image> ().sprite = milk2;
        } else if (PlayerPrefs.GetInt (childText + "Milk") == 3) {
            GetComponent<Image> ().sprite = milk3;
        }

    }

    public void Locked () {
        GetComponent<Image> ().sprite = locked;
    }

    public void LevelSelect () {
        SceneManager.LoadScene (childText);
        bgMusic.ButtonSound ();

    }

}
