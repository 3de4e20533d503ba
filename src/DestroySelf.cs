using UnityEngine;

/// <summary>
/// Destroys the parent after lifeline seconds, or else itself; parent wins when both are set.
/// </summary>
public class DestroySelf : MonoBehaviour
{
    public float lifeline;
    public bool parent;
    public bool self;
    // Start is called before the first frame update
    void Start()
    {
        if(parent == true)
        {
            Destroy(transform.parent.gameObject, lifeline);
        }
        else if(self == true)
        {
            Destroy(gameObject, lifeline);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
