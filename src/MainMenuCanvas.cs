using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuCanvas : MonoBehaviour {

    private BGMusic bgMusic;

    // Start is called before the first frame update
    void Start () {

        bgMusic = GameObject.FindGameObjectWithTag ("BGMusic").GetComponent<BGMusic> ();

    }

    // Update is called once per frame
    void Update () {
        // The sound starts just before quitting, so it may be cut off.
        if (Input.GetKeyDown (KeyCode.Escape)) {
            bgMusic.ButtonSound ();
            Application.Quit ();
            Debug.Log ("Quit");
        }
    }

    public void LevelSelection () {
        SceneManager.LoadScene ("LevelSelection");
        bgMusic.ButtonSound ();
    }

    public void PrivacyPolicy () {
        Application.OpenURL ("https://privacy-policy.example");
    }
}
