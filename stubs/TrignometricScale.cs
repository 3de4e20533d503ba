// Replaces the free outside script TrignometricScale (not in this repository): while enabled, the
// object's scale swings about the scale it had when it started, by a sine of time.
using UnityEngine;

public class TrignometricScale : MonoBehaviour
{
    public float amplitude = 0.2f;
    public float frequency = 10f;
    Vector3 baseScale;
    float timer;

    void Start()
    {
        baseScale = transform.localScale;
    }

    void Update()
    {
        timer += Time.deltaTime;
        transform.localScale = baseScale * (1 + amplitude * Mathf.Sin(timer * frequency));
    }
}
