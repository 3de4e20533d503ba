/*
 * Moves an enemy along platform surfaces by casting rays under each side and ahead, tilting it to
 * the averaged surface normal and stepping it along its own right axis each frame. A repeating
 * random cycle switches its animation between walking and smelling, and the audio follows
 * whichever state the animator is in. Arrow triggers reverse it, and OnTreadMill adjusts its speed
 * when a belt is entered or left. Movement and the cycle stop once the player is in the house or
 * dead, and the enemy is left idling.
 */
using UnityEngine;

public class EnemyMovement : MonoBehaviour {

    public float positionOffsetY;
    /// <summary>
    /// Half the distance between the two downward rays, measured along the local right axis.
    /// </summary>
    public float offset = 0.43f;
    /// <summary>
    /// Leans each downward ray toward the body's centre; positive values angle both inward.
    /// </summary>
    public float insideOffset;
    public float originOffset = 1f;
    /// <summary>
    /// Signed: positive moves along transform.right, negative against it.
    /// </summary>
    public float speed = 2.5f;
    public float offsetForAhead = 0.05f;
    public float lengthAhead = 0.7f;
    public bool startLeft;
    string[] animNames = { "Walking", "Smelling" };

    [HideInInspector]
    public bool onTreadmill;
    public LayerMask platformLayer;
    Animator dogAnim;
    public AudioClip walking;
    public AudioClip smelling;
    [HideInInspector]
    public float trackSpeed;
    public float startAfter = 0.1f;
    PlayerMovement player;
    AudioSource aS;
    bool end;
    /// <summary>
    /// Heading kept apart from the sign of speed; OnTreadMill uses it to choose the factor.
    /// </summary>
    bool rightDirection = true;

    // Start is called before the first frame update
    void Start () {
        // Starting left negates speed and flips the heading flag together, so the two stay in
        // agreement.
        if (startLeft) {
            speed = -speed;
            rightDirection = !rightDirection;
        }

        // trackSpeed is taken after the flip, so it carries the starting direction.
        trackSpeed = speed;
        dogAnim = GetComponentInChildren<Animator> ();
        player = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerMovement> (); 
        // AnimationCycle runs at once and then every 3 seconds.
        InvokeRepeating ("AnimationCycle", 0f, 3f);
        aS = GetComponent<AudioSource> ();
    }

    // Update is called once per frame
    void Update () {
        // Nothing moves before startAfter seconds of game time, or once the player is in the house
        // or dead.
        if (Time.time >= startAfter && player.inHouse == false && player.dead == false) {
            //New Raycast Idea.
            Vector3 up = transform.up;
            Vector3 right = transform.right;

            // Each foot ray starts offset to one side, points down, leans inward by insideOffset,
            // reaches 1 unit and only sees platformLayer.
            RaycastHit2D hitLeft = Physics2D.Raycast (transform.position + offset * -right, -transform.up + insideOffset * right, 1, platformLayer);
            Debug.DrawLine (transform.position + offset * -right, hitLeft.point, Color.red);

            RaycastHit2D hitRight = Physics2D.Raycast (transform.position + offset * right, -transform.up + -insideOffset * right, 1, platformLayer);
            Debug.DrawLine (transform.position + offset * right, hitRight.point, Color.yellow);

            // The front ray follows child 0's forward axis, which the arrow turn rotates 180
            // degrees, so it looks in the travel direction; it is not limited to platformLayer.
            RaycastHit2D hitFront = Physics2D.Raycast (transform.GetChild (0).position + offsetForAhead * up, transform.GetChild (0).forward, lengthAhead);
            Debug.DrawRay (transform.GetChild (0).position + offsetForAhead * up, transform.GetChild (0).forward * lengthAhead, Color.blue);

            // The parent changes only when both feet hit: standing fully on PlatformParent
            // colliders makes the enemy a child of the left one so it rides along; otherwise the
            // parent stays as it was.
            if (hitLeft.collider != null && hitRight.collider != null) {
                Transform currentParent = transform.parent;
                if (hitLeft.collider.CompareTag ("PlatformParent") && hitRight.collider.CompareTag ("PlatformParent")) {
                    transform.parent = hitLeft.collider.transform;
                    Debug.Log ("PlatformParent");
                } else if (currentParent != null) {
                    transform.parent = currentParent;
                } else {
                    transform.parent = null;
                }
            }

            // A Platform-tagged collider ahead replaces both foot hits, so the next lines align
            // the enemy to that surface and it climbs onto it rather than walking into it.
            if (hitFront.collider != null) {
                if (hitFront.collider.CompareTag ("Platform")) {
                    hitLeft = hitFront;
                    hitRight = hitFront;
                }
            }

            // Averaging the two normals seats the body between two slopes; e.g. normals (0,1) and
            // (1,0) average to (0.5,0.5), a 45 degree tilt.
            Vector3 hitNormal = (hitLeft.normal + hitRight.normal) / 2;

            Vector3 hitPoint = (hitLeft.point + hitRight.point) / 2f;
            Quaternion fromTo = Quaternion.FromToRotation (Vector3.up, hitNormal);
            // Only the z angle is kept, so the body turns within the 2D plane.
            transform.rotation = Quaternion.Euler (0, 0, fromTo.eulerAngles.z);

            // The position snaps to the midpoint of the hits, lifted by positionOffsetY along the
            // new up and advanced by speed times frame time along the new right.
            transform.position = hitPoint + transform.up * positionOffsetY + transform.right * speed * Time.deltaTime;
        }

        if (player.inHouse == true || player.dead == true) {
            // end makes the Idle crossfade fire once rather than on every frame after the game
            // ends.
            if (end == false) {
                dogAnim.CrossFade ("Idle", 0.2f);
                end = true;
                Debug.Log ("Idling");
            }
        }

        //Audio control.
        if (dogAnim.GetCurrentAnimatorStateInfo (0).IsName ("Smelling")) {
            aS.clip = smelling;

            // Starting only when nothing is playing lets each clip finish; every replay gets a
            // fresh pitch between 0.8 and 1.2.
            if (aS.isPlaying == false) {
                aS.pitch = Random.Range (0.8f, 1.2f);
                aS.Play ();
            }
        } else if (dogAnim.GetCurrentAnimatorStateInfo (0).IsName ("Walking")) {
            aS.clip = walking;

            if (aS.isPlaying == false) {
                aS.pitch = Random.Range (0.8f, 1.2f);
                aS.Play ();
            }

        } else if (dogAnim.GetCurrentAnimatorStateInfo (0).IsName ("Idle")) {
            aS.Stop ();
        }

    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so indices 0 and 1 are both possible.
    /// </summary>
    void AnimationCycle () {
        if (player.inHouse == false && player.dead == false) {
            dogAnim.CrossFade (animNames[Random.Range (0, animNames.Length)], 0.5f);
        }
    }

    private void OnTriggerEnter2D (Collider2D other) {
        if (other.gameObject.CompareTag ("Arrow")) {
            Arrow arrow = other.gameObject.GetComponent<Arrow> ();
            // A right arrow turns only an enemy now moving left (negative speed); one already
            // heading right passes unchanged. The left arrow below mirrors this.
            if (arrow.right == true && Mathf.Sign(speed) == -1) {
                speed = -speed;
                trackSpeed = -trackSpeed;
                Vector3 vectorToRotate180 = new Vector3 (0, 180, 0);
                // Rotating child 0 about Y mirrors the visuals and also reverses the forward axis
                // used by the front ray.
                transform.GetChild (0).rotation *= Quaternion.Euler (vectorToRotate180);
                rightDirection = !rightDirection;
                // On a belt the turn goes back to the base speed and clears the flag, so the
                // belt's stay applies the factor for the new direction and leaving undoes that one.
                if (onTreadmill) {
                    speed = trackSpeed;
                    onTreadmill = false;
                }

            }

            if (arrow.left == true && Mathf.Sign(speed) == 1) {
                speed = -speed;
                trackSpeed = -trackSpeed;
                Vector3 vectorToRotate180 = new Vector3 (0, 180, 0);
                transform.GetChild (0).rotation *= Quaternion.Euler (vectorToRotate180);
                rightDirection = !rightDirection;
                if (onTreadmill) {
                    speed = trackSpeed;
                    onTreadmill = false;
                }

            }

        }
    }

    /// <summary>
    /// Expects onTreadmill set beforehand: true means entering, false means leaving. Entering
    /// against the flow halves speed, with the flow multiplies it by 1.5; leaving applies the
    /// inverse. E.g. moving right at 2.5 onto a left-flowing belt gives 1.25, and leaving gives 2.5
    /// again. The factors scale the signed value, so direction is kept.
    /// </summary>
    public void OnTreadMill (Treadmill other) {

        if (onTreadmill) {
            if (rightDirection) {
                Debug.Log ("RightSideIncoming");
                if (other.leftflow) {
                    speed /= 2;
                } else {
                    speed *= 1.5f;
                }
            } else {
                Debug.Log ("LeftSideIncoming");
                if (other.leftflow) {
                    speed *= 1.5f;
                } else {
                    speed /= 2;
                }
            }

        } else {
            if (rightDirection) {
                Debug.Log ("RightSideLeaving");
                if (other.leftflow) {
                    speed *= 2;
                } else {
                    speed /= 1.5f;
                }
            } else {
                Debug.Log ("LeftSideLeaving");
                if (other.leftflow) {
                    speed /= 1.5f;
                } else {
                    speed *= 2;
                }
            }
        }
    }
}
