using UnityEngine;

public class Rotator : MonoBehaviour
{
    public float speed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Uses unscaled time, so it keeps spinning while timeScale is 0. speed is in degrees per
        // second.
        transform.Rotate(new Vector3 (0,0,Time.unscaledDeltaTime * speed));
    }
}
