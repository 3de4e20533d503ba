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
        // Keeps the music object across scene loads; a copy arriving from a reloaded scene finds
        // the kept one and removes itself.
        DontDestroyOnLoad(gameObject);

        GameObject[] bgMusic = GameObject.FindGameObjectsWithTag("BGMusic");

        if(bgMusic.Length > 1)
        {
            Destroy(gameObject);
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
