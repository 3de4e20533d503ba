/*
 * A portal pair whose trigger stays off until a short ray from its facing side sees a Player or
 * Enemy. The ray then arms it by enabling the collider and setting teleported. While armed, Update
 * counts toward delayAfter and disarms afterwards; while unarmed, it recasts the ray every frame.
 * An armed portal moves the entering player to otherPort and passes itself to
 * PlayerMovement.Teleport, whose flags set the new orientation.
 */
using UnityEngine;

public class Teleportal : MonoBehaviour
{
    public Transform otherPort;
    private float timer;
    public float delayAfter = 5f;
    public float distanceFromPlayer = 1f;
    public float rayOffset = 0.5f;

    public bool teleported;

    
    public bool facingLeft;
    public bool facingRight;
    public bool horFlip;
    public bool verFlip;
    public bool plus90;
    public bool minus90;

    public bool yellow;
    public bool green;
    public bool red;
    public bool purple;

    public Sprite[] sprite;

    // Start is called before the first frame update
    void Start()
    {
        // Puts the portal's parent at z = -1, the same depth the player uses for its particle
        // effects.
        transform.parent.transform.position = new Vector3(transform.parent.transform.position.x, transform.parent.transform.position.y, -1);

        // Only CheckRaycasting ever turns the trigger on.
        GetComponent<BoxCollider2D>().enabled = false;

        // The first true colour flag wins, in the order yellow, green, red, purple. With no flag
        // set, the existing sprite stays.
        if(yellow == true)
        {
            GetComponent<SpriteRenderer>().sprite = sprite[0];
        }
        else if (green == true)
        {
            GetComponent<SpriteRenderer>().sprite = sprite[1];
        }
        else if (red == true)
        {
            GetComponent<SpriteRenderer>().sprite = sprite[2];
        }
        else if (purple == true)
        {
            GetComponent<SpriteRenderer>().sprite = sprite[3];
        }
    }

    // Update is called once per frame
    void Update()
    {
        // While armed the ray is not recast. For example, with the default 5, the portal disarms
        // after 5 seconds even if nothing entered.
        if(teleported == true)
        {
            timer += Time.deltaTime;
            if(timer >= delayAfter)
            {
                teleported = false;
                timer = 0;
            }
        }
        else
        {
        CheckRaycasting();
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player") && teleported == true)
        {
            GetComponent<AudioSource>().Play();
            // The destination is disarmed before the player lands inside it, so the arrival does
            // not teleport the player back.
            otherPort.GetComponent<BoxCollider2D>().enabled = false;
            otherPort.GetComponent<Teleportal>().teleported = false;
            other.gameObject.transform.position = otherPort.position;
            other.GetComponent<PlayerMovement>().Teleport(GetComponent<Teleportal>());
            Debug.Log("Teleported");
        }
    }

    void CheckRaycasting()
    {
        if (facingRight == true)
        {
            // A 0.3-unit ray starts rayOffset beyond the centre on the facing side. Any other hit,
            // or no hit, disarms the portal and zeroes its timer. With neither facing flag set,
            // nothing changes.
            RaycastHit2D hit = Physics2D.Raycast(transform.position + (rayOffset * transform.right), transform.right, 0.3f);
            
            if (hit.collider != null)
            {
                if (hit.collider.CompareTag("Player") || hit.collider.CompareTag("Enemy"))
                {
                    GetComponent<BoxCollider2D>().enabled = true;
                    teleported = true;

                }
                else
                {
                    GetComponent<BoxCollider2D>().enabled = false;
                    teleported = false;
                    timer = 0;
                }
            }
            else
            {
                GetComponent<BoxCollider2D>().enabled = false;
                teleported = false;
                timer = 0;
            }
        }

        else if (facingLeft == true)
        {
            RaycastHit2D hit = Physics2D.Raycast(transform.position + (rayOffset * -transform.right), -transform.right, 0.3f);
            
            if (hit.collider != null)
            {
                if (hit.collider.CompareTag("Player") || hit.collider.CompareTag("Enemy"))
                {
                    GetComponent<BoxCollider2D>().enabled = true;
                    teleported = true;

                }
                else
                {
                    GetComponent<BoxCollider2D>().enabled = false;
                    teleported = false;
                    timer = 0;
                }
            }
            else
            {
                GetComponent<BoxCollider2D>().enabled = false;
                teleported = false;
                timer = 0;
            }
        }
    }
}
