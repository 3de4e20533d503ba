using UnityEngine;

public class MovingSpikes : MonoBehaviour {

    Vector3 pointA;
    public Transform pointB;
    public float speed = 2.5f;
    public bool startDelay;
    public float delayAmount;
    float timer;

    // Start is called before the first frame update
    void Start () {
        pointA = transform.position;
    }

    // Update is called once per frame
    void Update () {
        if (startDelay) {
            // With startDelay the same motion is shifted back by delayAmount * speed.
            transform.position = Vector3.Lerp (pointA, pointB.position, Mathf.PingPong (Time.time * speed - delayAmount * speed, 1));
        } else {
            // PingPong over 1 moves between pointA and pointB and back; a full cycle takes 2 /
            // speed seconds.
            transform.position = Vector3.Lerp (pointA, pointB.position, Mathf.PingPong (Time.time * speed, 1));
        }
    }
}
