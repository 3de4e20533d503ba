using UnityEngine;

/// <summary>
/// Picks one random smoke sprite at spawn. smokes must not be empty.
/// </summary>
public class RandomSprite : MonoBehaviour
{
    public Sprite[] smokes;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<SpriteRenderer>().sprite = smokes[Random.Range(0, smokes.Length)];
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
