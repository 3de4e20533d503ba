/*
 * Scrolls its sprite's texture to show the belt moving. It tells PlayerMovement and EnemyMovement
 * when they step on or off by setting their onTreadmill flag before calling OnTreadMill, so the
 * callee can tell entry from exit. Enemies are also checked on Stay, so one that is not yet
 * flagged while overlapping still gets its entry call. Exit always clears the flag and calls
 * again.
 */
using UnityEngine;

public class Treadmill : MonoBehaviour
{
    private float initialSpeed;
    private ButtonCanvas buttonCanvas;
    private float t;
    public bool leftflow = true;
    private float slowSpeed = 2f;
    
    // Start is called before the first frame update
    void Start()
    {
        buttonCanvas = GameObject.FindGameObjectWithTag("ButtonCanvas").GetComponent<ButtonCanvas>();
    }

    // Update is called once per frame
    void Update()
    {
        // t grows by a quarter per second, so the offset advances one texture width every 4
        // seconds.
        t += Time.deltaTime / 4;
        GetComponent<SpriteRenderer>().material.SetTextureOffset("_MainTex", new Vector2(t, 0));
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // The flag check keeps a second enter event from applying the entry speed factor twice.
        if (other.gameObject.CompareTag("Player") && other.gameObject.GetComponent<PlayerMovement>().onTreadmill == false)
        {
            other.gameObject.GetComponent<PlayerMovement>().onTreadmill = true;
            other.gameObject.GetComponent<PlayerMovement>().OnTreadMill(GetComponent<Treadmill>());
        }
        if (other.gameObject.CompareTag("Enemy") && other.gameObject.GetComponent<EnemyMovement>().onTreadmill == false)
        {
            other.gameObject.GetComponent<EnemyMovement>().onTreadmill = true;
            other.gameObject.GetComponent<EnemyMovement>().OnTreadMill(GetComponent<Treadmill>());
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Enemy") && other.gameObject.GetComponent<EnemyMovement>().onTreadmill == false)
        {
            other.gameObject.GetComponent<EnemyMovement>().onTreadmill = true;
            other.gameObject.GetComponent<EnemyMovement>().OnTreadMill(GetComponent<Treadmill>());
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            other.gameObject.GetComponent<PlayerMovement>().onTreadmill = false;
            other.gameObject.GetComponent<PlayerMovement>().OnTreadMill(GetComponent<Treadmill>());
        }
        if (other.gameObject.CompareTag("Enemy"))
        {
            other.gameObject.GetComponent<EnemyMovement>().onTreadmill = false;
            other.gameObject.GetComponent<EnemyMovement>().OnTreadMill(GetComponent<Treadmill>());
            Debug.Log("NormalSpeedEnemy");
        }
    }
}
