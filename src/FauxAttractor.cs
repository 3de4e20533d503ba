/*
 * Applies planet-style gravity: the negative gravity value pushes a body toward this object, and
 * the body's up axis is turned to point away from it.
 */
using UnityEngine;

public class FauxAttractor : MonoBehaviour {

    public float gravity = -100.0f;

    public void Attract (Transform body) {

        Vector3 gravityUp = (body.position - transform.position).normalized;
        Vector3 localUp = body.up;

        body.GetComponent<Rigidbody2D> ().AddForce (gravityUp * gravity);

        Quaternion targetRotation = Quaternion.FromToRotation (localUp, gravityUp) * body.rotation;
        body.rotation = Quaternion.Slerp (body.rotation, targetRotation, 50 * Time.deltaTime);

    }

}
