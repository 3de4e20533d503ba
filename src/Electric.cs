/*
 * Pulses an electric hazard. After onTime seconds, and then every offTime seconds, the sprite,
 * collider, sound and first child switch on, and a coroutine switches them off again onTime
 * seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Electric : MonoBehaviour
{
    BoxCollider2D boxColl;
    SpriteRenderer sr;
    AudioSource aS;
    public float offTime = 5f;
    public float onTime = 2f;

    // Start is called before the first frame update
    void Start()
    {
        boxColl = GetComponent<BoxCollider2D>();
        sr = GetComponent<SpriteRenderer>();

        // With the defaults of 2 and 5, the hazard is on from 2 to 4 seconds, then 7 to 9, then 12
        // to 14, and so on.
        InvokeRepeating("Current", onTime, offTime);

        boxColl.enabled = false;
        sr.enabled = false;

        aS = GetComponent<AudioSource>();
        aS.pitch = Random.Range(0.8f, 1.2f);
    }

    void Current()
    {
        sr.enabled = true;
        boxColl.enabled = true;
        aS.Play();
        transform.GetChild(0).gameObject.SetActive(true);
        StartCoroutine(ColliderOff());
    }

    IEnumerator ColliderOff()
    {
        yield return new WaitForSeconds(onTime);
        aS.Pause();
        boxColl.enabled = false;
        sr.enabled = false;
        transform.GetChild(0).gameObject.SetActive(false);
    }
}
