using UnityEngine;

public class BGMusic : MonoBehaviour
{
    public AudioClip buttonTap;
    public AudioClip winSound;
    public AudioClip loseSound;
    public AudioSource aS;
    // Start is called before the first frame update
    void Start()
    {
        // Keeps the music object across scene loads; a second copy arriving from a reloaded scene
        // is then removed.
        DontDestroyOnLoad(gameObject);

        GameObject[] bgMusic = GameObject.FindGameObjectsWithTag("BGMusic");

        if(bgMusic.Length > 1)
        {
            // Removes only the second found object, so the survivor depends on search order and
            // more than two copies are never cleaned up.
            Destroy(bgMusic[1]);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ButtonSound()
    {
        aS.clip = buttonTap;
        aS.Play();
    }

    public void WinSound()
    {
        aS.clip = winSound;
        aS.Play();
    }

    public void LoseSound()
    {
        aS.clip = loseSound;
        aS.Play();
    }
}
