/*
 * Drives an arrow marker in one of two modes. A non-floating arrow switches its TrignometricScale
 * component off at start; whenever that component is enabled, the arrow turns it off again 0.3
 * seconds later, and otherwise it eases its scale back to the starting scale. A floating arrow is
 * removed with a pop sound when the player touches it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Arrow : MonoBehaviour
{
    private AudioSource aS;
    private Vector3 initialScale;
    public bool left, right;

    public bool floatingArrow;
    public AudioClip floatingPop;

    // Start is called before the first frame update
    void Start()
    {
        if (floatingArrow == false)
        {
            GetComponent<TrignometricScale>().enabled = false;
            initialScale = transform.localScale;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (floatingArrow == false)
        {
            if (GetComponent<TrignometricScale>().isActiveAndEnabled == true)
            {
                StartCoroutine(AnimOff());
            }
            else
            {
                var scaleSmooth = Vector3.Lerp(transform.localScale, initialScale, Time.deltaTime * 5);
                transform.localScale = scaleSmooth;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player") && floatingArrow == true)
        {
            // The pop plays from a separate object so it can keep sounding after the arrow is
            // destroyed; that object is destroyed once the clip length has passed.
            GameObject audio = new GameObject("BubblePop");
            audio.AddComponent<AudioSource>();
            AudioSource aS = audio.GetComponent<AudioSource>();
            aS.clip = floatingPop;
            aS.Play();
            Destroy(aS.gameObject, floatingPop.length);

            Destroy(gameObject);
        }
    }

    IEnumerator AnimOff()
    {
        yield return new WaitForSeconds(0.3f);
        GetComponent<TrignometricScale>().enabled = false;
    }
}
