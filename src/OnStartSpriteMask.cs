/*
 * Animates a circular mask around the player: after a wait it grows the mask toward desiredScale
 * while following the player, then leaves it in place. When the player reaches the house or dies,
 * it waits timeBeforeLevelOver and shrinks the mask back to zero, centred on the house or on the
 * player.
 */
using System.Collections;
using UnityEngine;

public class OnStartSpriteMask : MonoBehaviour {

    public Transform sprite;
    public Vector3 desiredScale = new Vector3 (35, 35, 0);
    Transform player;
    PlayerMovement playerScript;
    public float waitBeforeStart = 2f;
    public float timeToComplete = 3f;
    public float timeBeforeLevelOver = 1f;
    Vector3 initialScale = new Vector3 (0, 0, 0);
    bool start;
    bool end;
    Transform house;
    float timer;
    bool followPlayer = true;

    // Start is called before the first frame update
    void Start () {

        transform.GetChild (0).gameObject.SetActive (true);
        transform.GetChild (1).gameObject.SetActive (true); //For Level3 Because of flip flop.
        transform.GetChild (1).position = new Vector3 (0, 0, 0); //For Level3 Because of flip flop.

        house = GameObject.FindGameObjectWithTag ("House").GetComponent<Transform> ();
        player = GameObject.FindGameObjectWithTag ("Player").GetComponent<Transform> ();
        playerScript = player.GetComponent<PlayerMovement> ();
        sprite.position = player.position;

        StartCoroutine (Encircle ());
    }

    // Update is called once per frame
    void Update () {

        if (followPlayer) {
            sprite.position = player.position;
        }

        if (start && playerScript.inHouse == false && playerScript.dead == false) {
            // Lerp moves a fixed fraction of the remaining gap each frame, so growth slows as it
            // nears desiredScale.
            Vector3 newWay = Vector3.Lerp (sprite.localScale, desiredScale, timeToComplete * Time.deltaTime);
            sprite.localScale = newWay;
        } else if (playerScript.inHouse == true) {
            start = false;

            // Runs on every frame the player is in the house, starting a new End each time; end
            // turns true when the first one finishes.
            StartCoroutine (End ());

            if (end) {
                // Shrinking uses twice the growth rate here and three times after death.
                Vector3 newWay = Vector3.Lerp (sprite.localScale, initialScale, (timeToComplete * 2) * Time.deltaTime);
                sprite.localScale = newWay;
                sprite.position = house.position;
            }

        } else if (playerScript.dead == true) {
            start = false;
            followPlayer = true;

            StartCoroutine (End ());

            if (end) {
                Vector3 newWay = Vector3.Lerp (sprite.localScale, initialScale, (timeToComplete * 3) * Time.deltaTime);
                sprite.localScale = newWay;
                sprite.position = player.position;
            }

        }
    }

    IEnumerator Encircle () {

        yield return new WaitForSeconds (waitBeforeStart);

        start = true;
        // Following stops waitBeforeStart + timeToComplete seconds after growth begins, e.g. 2 + 3
        // = 5 seconds with the defaults.
        yield return new WaitForSeconds(waitBeforeStart + timeToComplete);
        followPlayer = false;

    }

    IEnumerator End () {

        yield return new WaitForSeconds (timeBeforeLevelOver);

        end = true;

    }
}
