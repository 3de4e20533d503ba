/*
 * Makes a plate drop once the ground under it is gone: two downward rays watch for support, and
 * when both miss, a one-time sequence shakes it and lets it fall under heavy gravity. Landing hard
 * on a platform shatters it, freeing its first child and enabling the hidden collider and
 * particles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlateCheese : MonoBehaviour {
    bool nothingBelow;
    public float offset = 0.5f;
    public float rayLength = 0.5f; 
    public GameObject particles;
    public GameObject shatterParticles;

    // Start is called before the first frame update
    void Start () {
        GetComponentInChildren<CircleCollider2D> ().enabled = false;
        particles.SetActive (false);
    }

    // Update is called once per frame
    void Update () {
        Vector3 right = transform.right;

        RaycastHit2D hitRight = Physics2D.Raycast (transform.position + offset * right, -transform.up, rayLength);
        Debug.DrawRay (transform.position + offset * right, -transform.up * rayLength, Color.yellow);

        RaycastHit2D hitLeft = Physics2D.Raycast (transform.position + offset * -right, -transform.up, rayLength);
        Debug.DrawRay (transform.position + offset * -right, -transform.up * rayLength, Color.red);

        // nothingBelow latches, so DragChange starts only once even if support returns.
        if (hitLeft.collider == null && hitRight.collider == null && nothingBelow == false) {
            nothingBelow = true;
            StartCoroutine (DragChange ());
        }
    }

    private void OnCollisionEnter2D (Collision2D other) {
        if (other.collider.CompareTag ("Platform")) { 
            // A squared relative speed above 3 means an impact faster than about 1.73 units per
            // second.
            if (other.relativeVelocity.sqrMagnitude > 3f) {
                GetComponentInChildren<CircleCollider2D> ().enabled = true;
                particles.SetActive (true);
                // Unparenting child 0 keeps it in the scene when the plate is destroyed.
                transform.GetChild (0).SetParent (null);
                Instantiate (shatterParticles, transform.position, Quaternion.identity);
                Destroy (this.gameObject);
            }
        }
    }

    IEnumerator DragChange () {
        yield return new WaitForSeconds(0.02f);
        // The box collider stays a trigger for 0.9 seconds in all, through the shake, then turns
        // solid with X frozen so the plate falls straight down.
        GetComponent<BoxCollider2D> ().isTrigger = true;
        yield return new WaitForSeconds (0.3f);
        GetComponent<Animator> ().Play ("PlateCheeseShake");
        yield return new WaitForSeconds (0.6f);
        GetComponent<BoxCollider2D> ().isTrigger = false;
        GetComponent<Rigidbody2D> ().constraints = RigidbodyConstraints2D.FreezePositionX;
        GetComponent<Rigidbody2D> ().drag = 0.1f;
        GetComponent<Rigidbody2D> ().gravityScale = 5f;
        GetComponent<AudioSource> ().Play ();

    }
}
