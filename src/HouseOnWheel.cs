/*
 * Drives a wheeled house along platform surfaces once the first mouse click starts it, using two
 * downward rays and one forward ray to find the ground and tilt onto it. Turning is eased during
 * the first second of driving and applied directly after that. A Treadmill trigger slows it while
 * it is inside, and touching the player removes its first child and stops it and its sound for
 * good.
 */
using UnityEngine;

public class HouseOnWheel : MonoBehaviour {

    public float positionOffsetY;
    public float offset = 0.43f;
    public float upOffset;
    public float offsetForAhead = 0.1f;
    public float insideOffset;
    Vector3 rotation = new Vector3 (0, 0, 180);
    public float speed = 2.5f;
    public float speedMultiplier = 1.5f;
    public float lengthAhead = 1f;
    public bool startLeft;
    public bool startRight;
    public LayerMask platformLayer;
    [HideInInspector]
    public float trackSpeed;
    [HideInInspector]
    public bool onTreadmill;

    [HideInInspector]
    bool start;
    [HideInInspector]
    bool stop;
    float timer;

    // Start is called before the first frame update
    void Start () {
        if (startLeft) {
            speed = -speed;
        }
        // trackSpeed keeps the signed base speed that Update restores whenever the house is off a
        // treadmill.
        trackSpeed = speed;

    }

    // Update is called once per frame
    void Update () {

        if (Input.GetMouseButtonDown (0) && start == false && stop == false) {
            start = true;
            GetComponent<AudioSource> ().pitch = Random.Range (2f, 2.2f);
            GetComponent<AudioSource> ().Play ();
        }

        if (start) {

            //New Raycast Idea.
            Vector3 up = transform.up;
            Vector3 right = transform.right;

            RaycastHit2D hitLeft = Physics2D.Raycast (transform.position + offset * -right, -transform.up + insideOffset * right, 1, platformLayer);
            Debug.DrawLine (transform.position + offset * -right, hitLeft.point, Color.red);

            RaycastHit2D hitRight = Physics2D.Raycast (transform.position + offset * right, -transform.up + -insideOffset * right, 1, platformLayer);
            Debug.DrawLine (transform.position + offset * right, hitRight.point, Color.yellow);

            // The front ray points along right times the sign of trackSpeed, so it looks in the
            // starting travel direction.
            RaycastHit2D hitFront = Physics2D.Raycast (transform.position + offsetForAhead * up, right * Mathf.Sign (trackSpeed), lengthAhead);
            Debug.DrawRay (transform.position + offsetForAhead * up, right * Mathf.Sign (trackSpeed) * lengthAhead, Color.blue);

            if (hitFront.collider != null) {
                if (hitFront.collider.CompareTag ("Platform")) {
                    Debug.Log ("PlatformAhead");
                    hitLeft = hitFront;
                    hitRight = hitFront;
                }
            }

            Vector3 hitNormal = (hitLeft.normal + hitRight.normal) / 2;

            Vector3 hitPoint = (hitLeft.point + hitRight.point) / 2f;
            Quaternion fromTo = Quaternion.FromToRotation (Vector3.up, hitNormal);
            // RotateTowards limits the new orientation to 75 degrees from the current one per
            // frame.
            Quaternion limitedTurn = Quaternion.RotateTowards (transform.rotation, fromTo, 75);

            timer += Time.deltaTime;
            // timer only advances while driving; for the first second the turn is smoothed by
            // Slerp at ten times frame time, after that it snaps.
            if (timer > 1) {
                transform.rotation = Quaternion.Euler (0, 0, limitedTurn.eulerAngles.z);
            } else {
                transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.Euler (0, 0, limitedTurn.eulerAngles.z), Time.deltaTime * 10f);
            }
            transform.position = hitPoint + transform.up * positionOffsetY + transform.right * speed * Time.deltaTime;
        }

        if (onTreadmill) {
            // The halving repeats every frame on the treadmill, so speed keeps shrinking: 2.5,
            // 1.25, 0.625 and so on, until leaving resets it to trackSpeed.
            speed /= 2f;
        } else {
            speed = trackSpeed;
        }

    }

    private void OnTriggerEnter2D (Collider2D other) {
        if (other.gameObject.CompareTag ("Treadmill")) {
            onTreadmill = true;
        }

        if (other.gameObject.CompareTag ("Player")) {
            Destroy (transform.GetChild (0).gameObject);
            start = false;
            stop = true;
            GetComponent<AudioSource> ().Stop ();
        }

    }

    private void OnTriggerExit2D (Collider2D other) {
        if (other.gameObject.CompareTag ("Treadmill")) {
            onTreadmill = false;
        }
    }
}
