using UnityEngine;

/// <summary>
/// Replaces the renderer's sprite at start with the assigned one.
/// </summary>
public class CheeseSprite : MonoBehaviour
{
    public Sprite sprite;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<SpriteRenderer>().sprite = sprite;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
