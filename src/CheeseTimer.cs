/*
 * Counts a radial dial down over timeBeforeBad seconds, beginning startAfter seconds after Start.
 * Once the dial is empty, it removes the first child, eases the sprite toward badColor and retags
 * the object with tagChange.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheeseTimer : MonoBehaviour
{
    public Image dial;
    SpriteRenderer sr;
    public float timeBeforeBad = 5f;
    public float startAfter = 1f;
    public Color badColor;
    private bool start;
    public string tagChange;
    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        Invoke("StartsNow", startAfter);
    }

    // Update is called once per frame
    void Update()
    {
        if (start == true)
        {
            // For example, a timeBeforeBad of 5 removes 0.2 of fill per second, so a full dial
            // empties in 5 seconds.
            dial.fillAmount -= 1 / timeBeforeBad * Time.deltaTime;

            if (dial.fillAmount <= 0)
            {
                if (transform.childCount != 0)
                {
                    Destroy(transform.GetChild(0).gameObject);
                }
                var target = Color.Lerp(sr.color, badColor, Time.deltaTime * 2f);
                sr.color = target;
                transform.tag = tagChange;
            }
        }
    }

    void StartsNow()
    {
        start = true;
    }
}
