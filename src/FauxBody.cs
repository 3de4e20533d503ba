/*
 * Each physics step hands this body to its attractor; rotation is frozen and gravity scale zeroed
 * so only the attractor's force and turning act on it.
 */
using UnityEngine;

public class FauxBody : MonoBehaviour {

    public FauxAttractor attractor;

    Transform myTransform;

    // Start is called before the first frame update
    void Start () {

        GetComponent<Rigidbody2D> ().constraints = RigidbodyConstraints2D.FreezeRotation;
        GetComponent<Rigidbody2D> ().gravityScale = 0;
        myTransform = transform;

    }

    void FixedUpdate () {

        attractor.Attract (myTransform);

    }
}
