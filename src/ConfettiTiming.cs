using UnityEngine;

/// <summary>
/// Turns on one confetti object every timeDiff seconds, in array order.
/// </summary>
public class ConfettiTiming : MonoBehaviour
{
    public GameObject[] confetties;
    int i;
    public float timeDiff = 0.5f;

    // Start is called before the first frame update
    void Start()
    {
        InvokeRepeating("ConfettiBlast", 0.5f, timeDiff);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void ConfettiBlast()
    {
        // Stops at the array end, though the repeating call keeps running.
        if(i < confetties.Length)
        {
            confetties[i].SetActive(true);
            i++;
        }
    }
}
