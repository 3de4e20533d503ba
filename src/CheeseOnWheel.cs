/*
 * Rolls an object along platform surfaces after the first tap. Two downward rays from either side
 * find the ground, and their hit normals and points are averaged to tilt and place the object,
 * which then steps sideways by speed. A forward ray along the direction of travel can stand in for
 * both ground hits.
 */
using UnityEngine;

public class CheeseOnWheel : MonoBehaviour
{
    public float offset = 0.43f;
    public float offsetForAhead = 0.1f;
    public float speed = 2.5f;
    public float speedMultiplier = 1.5f;

    public float lengthAhead = 1f;

    Vector3 rotation = new Vector3(0, 0, 180);

    public LayerMask platformLayer;

    public float upOffset;
    public float positionOffsetY;
    public float insideOffset;
    public bool startLeft, startRight;
    [HideInInspector]
    public float trackSpeed;
    [HideInInspector]
    public bool onTreadmill;
    public bool start;

    // Start is called before the first frame update
    void Start()
    {
        if (startLeft == true)
        {
            speed = -speed;
        }

        // trackSpeed keeps the signed speed, and its sign sets which way the forward ray points.
        trackSpeed = speed;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && start == false)
        {
            start = true;
            GetComponent<AudioSource>().pitch = Random.Range(2f, 2.2f);
            GetComponent<AudioSource>().Play();
        }

        if (start == true)
        {
            Vector3 up = transform.up;
            Vector3 right = transform.right;

            // Each ground ray starts offset to one side, angles slightly inward by insideOffset,
            // reaches at most 1 unit and hits only platformLayer.
            RaycastHit2D hitLeft = Physics2D.Raycast(transform.position + offset * -right, -transform.up + insideOffset * right, 1f, platformLayer);
            Debug.DrawLine(transform.position + offset * -right, hitLeft.point, Color.red);

            RaycastHit2D hitRight = Physics2D.Raycast(transform.position + offset * right, -transform.up + -insideOffset * right, 1f, platformLayer);
            Debug.DrawLine(transform.position + offset * right, hitRight.point, Color.yellow);

            // The ray looks the way the wheel rolls. Only a hit tagged Platform replaces the ground
            // rays; the ray has no layer mask.
            RaycastHit2D hitAhead = Physics2D.Raycast(transform.position + offsetForAhead * up, right * Mathf.Sign(trackSpeed), lengthAhead);
            Debug.DrawRay(transform.position + offsetForAhead * up, right * Mathf.Sign(trackSpeed) * lengthAhead, Color.blue);

            if (hitAhead.collider != null && hitAhead.collider.CompareTag("Platform"))
            {
                Debug.Log("PlatformAhead");
                hitLeft = hitAhead;
                hitRight = hitAhead;
            }

            Vector3 averageNormal = (hitLeft.normal + hitRight.normal) / 2;
            Vector3 averagePoint = (hitLeft.point + hitRight.point) / 2;

            var targetRotation = Quaternion.FromToRotation(Vector3.up, averageNormal);
            // RotateTowards caps the turn at 75 degrees per frame, not per second, and only the Z
            // angle is kept so the object stays in the 2D plane.
            var target = Quaternion.RotateTowards(transform.rotation, targetRotation, 75f);
            transform.rotation = Quaternion.Euler(0, 0, target.eulerAngles.z);
            // The object sits positionOffsetY above the averaged surface point and moves speed
            // units per second along its own right. With speed 2.5 and startLeft set, it moves 2.5
            // units per second the other way.
            transform.position = averagePoint + transform.up * positionOffsetY + transform.right * speed * Time.deltaTime;
        }
    }
}
