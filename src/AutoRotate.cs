using UnityEngine;

/// <summary>
/// Spins around Z by rotSpeed degrees per second; with delay set it waits for the first tap.
/// </summary>
public class AutoRotate : MonoBehaviour
{
    private bool start;
    public float rotSpeed = 100f;
    public bool delay = true;
    public bool right = true;

    // Start is called before the first frame update
    void Start()
    {
        if (right == false)
        {
            // Negating the speed turns the rotation clockwise instead.
            rotSpeed = -rotSpeed;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (delay == true)
        {
            if (Input.GetMouseButtonDown(0) && start == false)
            {
                start = true;
            }
            if (start == true)
            {
                transform.Rotate(0, 0, rotSpeed * Time.deltaTime);
            }
        }
        else
        {
            transform.Rotate(0, 0, rotSpeed * Time.deltaTime);
        }
    }
}
