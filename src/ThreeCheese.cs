using UnityEngine;

public class ThreeCheese : MonoBehaviour
{
    public GameObject[] cheese;

    private bool once;
    private bool twice;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The flags make each stage crossfade run once when the first and second cheese are
        // destroyed, not every frame.
        if(cheese[0] == null && once == false)
        {
            GetComponent<Animator>().CrossFade("3Cheese-1", 0.1f);
            once = true;
        }

        if(cheese[1] == null && twice == false)
        {
            GetComponent<Animator>().CrossFade("3Cheese-2", 0.1f);
            twice = true;
        }
    }
}
