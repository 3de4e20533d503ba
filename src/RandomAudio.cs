using UnityEngine;

/// <summary>
/// Plays one random shatter clip at spawn. shatterSounds must not be empty.
/// </summary>
public class RandomAudio : MonoBehaviour
{
    private AudioSource aS;
    public AudioClip[] shatterSounds;

    // Start is called before the first frame update
    void Start()
    {
        aS = GetComponent<AudioSource>();
        aS.clip = shatterSounds[Random.Range(0, shatterSounds.Length)];
        aS.Play();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
