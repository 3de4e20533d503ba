/*
 * Moves a player along platform surfaces at any angle. Each frame it snaps the player's position
 * and rotation to the ground found by two downward raycasts. Movement begins on the first mouse
 * click. A flip request from ButtonCanvas turns the player 180° onto an overhead surface that
 * CheckJump found. Trigger callbacks handle arrows that reverse travel, pickups, houses that end
 * the run, and hazards that kill unless a helmet absorbs the hit. Treadmill and Teleportal call
 * OnTreadMill and Teleport to scale speed or to flip and rotate the player.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    private Rigidbody2D rb;
    /// <summary>
    /// Sideways distance from the centre, along transform.right, to the start of each of the two
    /// ground rays.
    /// </summary>
    public float offset = 0.43f;
    /// <summary>
    /// Shifts the start of the forward ray along transform.up from the child's position.
    /// </summary>
    public float offsetForAhead = 0.1f;
    /// <summary>
    /// Signed travel speed along transform.right. A negative value moves along -transform.right.
    /// Flips, arrows and portals negate it, and Fast and OnTreadMill scale it.
    /// </summary>
    public float speed = 2.5f;
    public float speedMultiplier = 1.5f;
    public float positionOffsetY;
    /// <summary>
    /// Range of the forward ray that looks for a house or a platform wall ahead.
    /// </summary>
    public float lengthAhead = 1f;
    /// <summary>
    /// Range of CheckJump's upward ray. A platform within this distance above the player makes a
    /// flip possible.
    /// </summary>
    public float flipCheckDistance = 1.15f;
    /// <summary>
    /// Tilts each ground ray toward the centre line. With 0, both rays point straight along
    /// -transform.up.
    /// </summary>
    public float insideOffset;
    /// <summary>
    /// Rewritten by CheckJump every moving frame and cleared after a flip is performed.
    /// </summary>
    public bool canJump;
    /// <summary>
    /// True while a "BlockColls" trigger overlaps the player. It vetoes flips in both Update and
    /// CheckJump.
    /// </summary>
    public bool blockColls;
    public bool startLeft;
    [HideInInspector]
    public bool houseLeft;
    [HideInInspector]
    public bool houseRight;
    [HideInInspector]
    public bool inHouse;
    [HideInInspector]
    public bool dead;
    [HideInInspector]
    public bool dieLeft;
    [HideInInspector]
    public bool dieRight;

    private ButtonCanvas buttonCanvas;
    private Vector3 rotation = new Vector3(0, 0, 180);
    /// <summary>
    /// Facing relative to the body. Every negation of speed toggles it, and Fast's scaling leaves
    /// it alone. OnTreadMill compares it with its value on entry.
    /// </summary>
    private bool rightDirection = true;
    [HideInInspector]
    public float trackSpeed;
    [HideInInspector]
    public bool onTreadmill;
    [HideInInspector]
    public bool helmet;
    /// <summary>
    /// True from the first click until a house or a death. Update only moves the player while it is
    /// set.
    /// </summary>
    private bool start;
    private Animator playerAnim;
    /// <summary>
    /// Set on leaving a treadmill when the facing differs from treadmillEntryRight. This selects
    /// the inverse-factor branch in OnTreadMill.
    /// </summary>
    private bool treadmillFlip;
    private bool treadmillEntryRight;
    public GameObject runParticles;
    public Transform particleSpawn;
    public float timeForParticles = 0.5f;
    /// <summary>
    /// Counts up to timeForParticles between run-dust spawns while fast.
    /// </summary>
    private float runTimer;
    public GameObject[] helmets;
    public GameObject[] helmetDebris;
    public GameObject flipParticles;
    public GameObject deadParticle;
    public GameObject milkParticles;
    public GameObject fightParticles;
    /// <summary>
    /// Hit point of the last successful CheckJump ray. The flip particles spawn there.
    /// </summary>
    private Vector3 futureFlipPos, futureFlipNormal;

    //Sounds
    public AudioClip enemyFightSound;
    public AudioClip deathSound;
    public AudioClip walkSound, runSound;
    public AudioClip arrowSound;
    private AudioSource aS;
    public AudioSource gaitSource;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        // Requires an object tagged "ButtonCanvas". Its fast and flip flags drive Update, and its
        // counter takes milk pickups.
        buttonCanvas = GameObject.FindGameObjectWithTag("ButtonCanvas").GetComponent<ButtonCanvas>();
        playerAnim = GetComponentInChildren<Animator>();
        playerAnim.Play("Idle");

        // Negating before trackSpeed copies the value gives both the same sign. For example, 2.5
        // becomes -2.5 for a left start.
        if (startLeft)
        {
            speed = -speed;
            rightDirection = !rightDirection;
        }

        trackSpeed = speed;
        // Starting full makes the first fast frame spawn run particles at once.
        runTimer = timeForParticles;

        // The player always starts bare-headed. The helmets array must hold at least two entries.
        HelmetOff();
        aS = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // Only the first click counts: start is set once. After a house or a death, inHouse or
        // dead keeps a later click from restarting movement.
        if (Input.GetMouseButtonDown(0) && start == false && inHouse == false && dead == false)
        {
            start = true;
            // The gait animation and looped clip are chosen from the fast state at the moment of
            // starting.
            if(buttonCanvas.fast == false)
            {
                playerAnim.CrossFade("Walk", 0.05f);
                gaitSource.clip = walkSound;
                gaitSource.Play();
            }
            else
            {
                playerAnim.CrossFade("Run", 0.05f);
                gaitSource.clip = runSound;
                gaitSource.Play();            }
        }

        if (start == true && dead == false)
        {
            // A flip request is consumed on this frame whether or not it succeeds. The ground snap
            // is skipped for this frame.
            if (buttonCanvas.flip)
            {
                // canJump reflects the CheckJump ray from the previous moving frame.
                if (canJump && !blockColls)
                {
                    rightDirection = !rightDirection;
                    Debug.Log("Right is " + rightDirection);
                    canJump = false;
                    speed = -speed;
                    Instantiate(flipParticles, new Vector3(futureFlipPos.x, futureFlipPos.y, -1), particleSpawn.rotation);
                    Vector3 playerRotation = new Vector3(0, 0, 180);
                    Vector3 childRotation = new Vector3(0, 180, 0);
                    // Turning the body 180° about z reverses transform.right, and the negated
                    // speed cancels that, so on screen the player keeps moving the same way. The
                    // child's 180° turn about y keeps the model facing that way once upside down.
                    transform.rotation = transform.rotation * Quaternion.Euler(playerRotation);
                    transform.GetChild(0).rotation = transform.GetChild(0).rotation * Quaternion.Euler(childRotation);
                }
                buttonCanvas.flip = false;
            }

            else
            {
                Vector3 dir = transform.up;
                Vector3 dirRight = transform.right;

                // Each ray starts offset units to one side of the centre and points down along
                // -transform.up, tilted inward by insideOffset. The rays have no length limit.
                RaycastHit2D hitL = Physics2D.Raycast(transform.position + (offset * -dirRight), (-transform.up + insideOffset * dirRight));
                Debug.DrawLine(transform.position + (offset * -dirRight), hitL.point, Color.red);
                RaycastHit2D hitR = Physics2D.Raycast(transform.position + (offset * dirRight), (-transform.up + -insideOffset * dirRight));
                Debug.DrawLine(transform.position + (offset * dirRight), hitR.point, Color.yellow);

                // Casts along the child's forward axis, so the ray turns with every 180° y turn of
                // the child.
                RaycastHit2D hitAhead = Physics2D.Raycast(transform.GetChild(0).position + (offsetForAhead * dir), transform.GetChild(0).forward, lengthAhead);
                Debug.DrawRay(transform.GetChild(0).position + (offsetForAhead * dir), transform.GetChild(0).forward * lengthAhead, Color.blue);

                // The parent changes only when both ground rays hit. Parenting to a PlatformParent
                // collider makes the player ride along with it, and any other pair of hits
                // detaches it.
                if (hitL.collider != null && hitR.collider != null)
                {
                    if (hitL.collider.CompareTag("PlatformParent") && hitR.collider.CompareTag("PlatformParent"))
                    {
                        transform.parent = hitL.collider.transform;
                        Debug.Log("PlatformParent");
                    }
                    else
                    {
                        transform.parent = null;
                    }
                }

                if (hitAhead.collider != null)
                {
                    if (hitAhead.collider.CompareTag("House"))
                    {
                        // The house side is the ground hit nearer to the ahead hit. On a tie dL is
                        // checked first, so the left side wins.
                        float dL = Vector3.Distance(hitL.point, hitAhead.point);
                        float dR = Vector3.Distance(hitR.point, hitAhead.point);
                        float minDistance = Mathf.Min(dL, dR);

                        if (minDistance == dL)
                        {
                            houseLeft = true;
                            houseRight = false;
                            Debug.Log("LeftTurn");
                        }

                        else if (minDistance == dR)
                        {
                            houseRight = true;
                            houseLeft = false;
                            Debug.Log("RightTurn");
                        }
                    }
                    
                    // A Platform straight ahead replaces both ground hits. The averaging below
                    // then takes the wall's normal and point, and the player turns onto the wall.
                    if(hitAhead.collider.CompareTag("Platform"))
                    {
                        hitL = hitAhead;
                        hitR = hitAhead;
                    }
                }
                
                // Averages the two hits into one surface. For example, normals (0,1) and (1,0)
                // give (0.5,0.5), which is a 45° slope.
                Vector3 normal = (hitL.normal + hitR.normal) / 2;
                Vector3 point = (hitL.point + hitR.point) / 2;


                Quaternion rot = Quaternion.FromToRotation(Vector3.up, normal);

                // Only the z angle of the rotation from up to the normal is kept, so the player
                // stays in the 2D plane.
                transform.rotation = Quaternion.Euler(0, 0, rot.eulerAngles.z);
                // Sits the player positionOffsetY above the averaged ground point along the new
                // up, then advances speed·deltaTime along right. For example, 2.5 at 60 fps moves
                // about 0.042 units per frame.
                transform.position = point + (transform.up * positionOffsetY) + (transform.right * speed) * Time.deltaTime;
                // Runs after the pose is set, so the upward ray uses this frame's up vector.
                CheckJump();
            }
        }
        
        if(buttonCanvas.fast && dead == false && inHouse == false)
        {
            runTimer += Time.deltaTime;
            if (runTimer >= timeForParticles)
            {
                Instantiate(runParticles, particleSpawn.position, particleSpawn.rotation);
                // After a spawn the timer restarts at a random value, so with timeForParticles 0.5
                // the next spawn comes 0.1 to 0.5 seconds later.
                runTimer = Random.Range(0, timeForParticles - 0.1f);
            }
        }
        else
        {
            // Keeping the timer full while walking, dead or in a house makes dust appear on the
            // first fast frame.
            runTimer = timeForParticles;
        }
    }

    /// <summary>
    /// "Run" or "Walk" swaps and restarts the gait loop, and any other string changes nothing. Once
    /// dead or in a house, any call stops the gait sound.
    /// </summary>
    public void GaitSoundFunction(string mode)
    {
        if(dead == false && inHouse == false)
        {
            if(mode == "Run")
        {
            gaitSource.clip = runSound;
            gaitSource.Play();
        }
        else if(mode == "Walk")
        {
            gaitSource.clip = walkSound;
            gaitSource.Play();
        }
        }
        else
        {
            gaitSource.Stop();
        }
        
    }

    public void HelmetOn()
    {
        helmet = true;
        // Random.Range with ints excludes the upper bound, so any helmet index can be chosen.
        helmets[Random.Range(0, helmets.Length)].SetActive(true);
    }

    public void HelmetOff()
    {
        // Hides only the first two helmets.
        helmets[0].SetActive(false);
        helmets[1].SetActive(false);
        helmet = false;
    }

    /// <summary>
    /// Picks debris 0 if helmet 0 is showing, otherwise debris 1. It reads activeSelf, so it must
    /// run before HelmetOff. The debris is parented to the player and moves with it.
    /// </summary>
    void HelmetParticles()
    {
        if (helmets[0].activeSelf)
        {
            Instantiate(helmetDebris[0], helmets[0].transform.position, Quaternion.identity, transform);
        }
        else
        {
            Instantiate(helmetDebris[1], helmets[1].transform.position, Quaternion.identity, transform);
        }
    }

    void CheckJump()
    {
        // Casts straight up from the centre. canJump becomes true only when a Platform or
        // PlatformParent lies within flipCheckDistance and blockColls is false.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, transform.up, flipCheckDistance);
        Debug.DrawRay(transform.position, transform.up * flipCheckDistance, Color.blue);

        if (hit.collider != null && blockColls == false)
        {
            if (hit.collider.CompareTag("Platform") || (hit.collider.CompareTag("PlatformParent") && blockColls == false))
            {
                canJump = true;

                // Saved for the flip in Update, which happens on a later frame.
                futureFlipPos = hit.point;

                futureFlipNormal = hit.normal;

            }
            else
            {
                canJump = false;
            }
        }
        else
        {
            canJump = false;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Arrow"))
        {
            Arrow script = other.gameObject.GetComponent<Arrow>();

            // A right arrow acts only while speed is negative, and a left arrow only while speed
            // is positive. An arrow that agrees with the current direction is passed through. Only
            // the child turns, because the body stays on the same surface.
            if(script.right == true && Mathf.Sign(speed) == -1)
            {
                speed = -speed;
                trackSpeed = -trackSpeed;
                Vector3 childRotation = new Vector3(0, 180, 0);
                transform.GetChild(0).rotation = transform.GetChild(0).rotation * Quaternion.Euler(childRotation);
                rightDirection = !rightDirection;
                // Non-floating arrows start their TrignometricScale animation and play the arrow
                // sound. Floating arrows reverse the player silently.
                if(script.floatingArrow == false)
                {
                    other.GetComponent<TrignometricScale>().enabled = true;
                    aS.clip = arrowSound;
                    aS.Play();
                }
            }

            if (script.left == true && Mathf.Sign(speed) == 1)
            {
                speed = -speed;
                trackSpeed = -trackSpeed;
                Vector3 childRotation = new Vector3(0, 180, 0);
                transform.GetChild(0).rotation = transform.GetChild(0).rotation * Quaternion.Euler(childRotation);
                rightDirection = !rightDirection;
                if (script.floatingArrow == false)
                {
                    other.GetComponent<TrignometricScale>().enabled = true;
                    aS.clip = arrowSound;
                    aS.Play();
                }
            }
        }

        if(other.gameObject.CompareTag("Eatable"))
        {
            // The pickup adds to the ButtonCanvas counter, leaves particles at z = -1 and is
            // destroyed.
            buttonCanvas.AddMilk();
            Instantiate(milkParticles, new Vector3(other.transform.position.x, other.transform.position.y, -1), Quaternion.identity);
            Destroy(other.gameObject);
            
        }

        if(other.gameObject.CompareTag("Hinge"))
        {
            other.gameObject.GetComponent<Animator>().SetTrigger("Hinged");
            other.gameObject.GetComponent<AudioSource>().Play();
        }

        if (other.gameObject.CompareTag("House"))
        {
            // Clearing start stops Update's movement, and inHouse blocks a restart click and later
            // deaths. If neither house flag was set by the forward ray, no exit animation is
            // played.
            inHouse = true;
            start = false;
            
            if(houseLeft == true)
            {
                playerAnim.CrossFade("ExitLeft", 0.3f);
            }
            else if(houseRight == true)
            {
                playerAnim.CrossFade("ExitRight", 0.3f);
            }
            gaitSource.Stop();
        }

        // Each hazard tag follows the same rule. Without a helmet the player dies unless already
        // in a house. With a helmet, the helmet breaks and the hazard is destroyed instead.
        if(other.gameObject.CompareTag("BadCheese") && helmet == false)
        {
            if(inHouse == false)
            {
                Death();
                aS.clip = deathSound;
                aS.Play();
            }
        }
        else if (other.gameObject.CompareTag("BadCheese") && helmet == true)
        {
            HelmetParticles();
            HelmetOff();
            Destroy(other.gameObject);
        }

        if (other.gameObject.CompareTag("Enemy") && helmet == false)
        {
            if (inHouse == false)
            {
                // The enemy is moved onto the player before dying, so the fight particles and the
                // camera shake centre on the encounter.
                other.transform.position = transform.position;
                Death();
                Instantiate(fightParticles, new Vector3(transform.position.x, transform.position.y, -0.85f),Quaternion.identity);
                EZCameraShake.CameraShaker.Instance.StartShake(2f, 5f, 0);
                aS.clip = enemyFightSound;
                aS.Play();
            }
        }
        else if (other.gameObject.CompareTag("Enemy") && helmet == true)
        {
            HelmetParticles();
            HelmetOff();
            Destroy(other.gameObject);
        }

        if (other.gameObject.CompareTag("Electric") && helmet == false)
        {
            if (inHouse == false)
            {
                Death();
                EZCameraShake.CameraShaker.Instance.ShakeOnce(3.0f, 7.0f, 0, 0.8f);
                aS.clip = deathSound;
                aS.Play();
            }
        }
        else if (other.gameObject.CompareTag("Electric") && helmet == true)
        {
            HelmetParticles();
            HelmetOff();
            // For Electric hazards the collider's parent object is destroyed.
            Destroy(other.transform.parent.gameObject);
        }

        if (other.gameObject.CompareTag("Spikes") && helmet == false)
        {
            if (inHouse == false)
            {
                Death();
                aS.clip = deathSound;
                aS.Play();
            }
        }
        else if (other.gameObject.CompareTag("Spikes") && helmet == true)
        {
            HelmetParticles();
            HelmetOff();
            Destroy(other.gameObject);
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        // Re-set on every stay step, so the flag returns while any BlockColls trigger still
        // overlaps the player after another one exits.
        if(other.gameObject.tag == "BlockColls")
        {
            blockColls = true;
        }
        
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Hinge"))
        {
            other.gameObject.GetComponent<Animator>().SetTrigger("Unhinged");
        }

        if(other.gameObject.tag == "BlockColls")
        {
            blockColls = false;
        }
        
    }

    /// <summary>
    /// Call after toggling buttonCanvas.fast. Multiplying and then dividing by the same factor
    /// restores the speed, for example 2.5 → 3.75 → 2.5 with 1.5. The sign is kept.
    /// </summary>
    public void Fast()
    {
        if (buttonCanvas.fast == true)
        {
            speed *= speedMultiplier;
        }
        else
        {
            speed /= speedMultiplier;
        }
    }

    void Death()
    {
        Instantiate(deadParticle, new Vector3(transform.position.x, transform.position.y, -1), transform.rotation);
        // Disabling the collider ends further trigger events. Setting dead stops the movement and
        // particles in Update.
        GetComponent<CircleCollider2D>().enabled = false;
        dead = true;
        inHouse = false;
        start = false;

        // A child y angle above 91 degrees selects the right-hand fall animation, and anything
        // else selects the left-hand one.
        if(transform.GetChild(0).transform.eulerAngles.y > 91)
        {
            Debug.Log("RightDeathAnim");
            playerAnim.CrossFade("FallDownRight", 0.1f);
        }
        else
        {
            Debug.Log("LeftDeathAnim");
            playerAnim.CrossFade("FallDownLeft", 0.1f);
        }
        gaitSource.Stop();
    }
    

    /// <summary>
    /// On entry, moving with the flow gives ×1.5 and against it gives ÷2. Leaving applies the
    /// inverse, so speed returns: 2.5 → 1.25 → 2.5. When flips, arrows or portals have left
    /// rightDirection opposite to its entry value, the flip branch uses the opposite factors to
    /// undo the entry factor.
    /// </summary>
    public void OnTreadMill(Treadmill other)
    {
        // Treadmill clears onTreadmill before calling on exit, so this comparison runs only on
        // leaving.
        if (onTreadmill == false)
        {
            treadmillFlip = rightDirection != treadmillEntryRight;
        }

        if(onTreadmill == true)
        {
            // Recorded so the exit call can tell whether the facing changed while on the belt.
            treadmillEntryRight = rightDirection;
            if(rightDirection == true)
            {
                Debug.Log("RightSideIncoming");
                if(other.leftflow == true)
                {
                    speed = speed / 2;
                }
                else
                {
                    speed = speed * 1.5f;
                }
            }
            else if(rightDirection == false)
            {
                Debug.Log("LeftSideIncoming");
                if(other.leftflow == true)
                {
                    speed = speed * 1.5f;
                }
                else
                {
                    speed = speed / 2;
                }
            }
        }
        else if(onTreadmill == false && treadmillFlip == false)
        {
            if (rightDirection == true)
            {
                Debug.Log("RightSideLeaving");
                if (other.leftflow == true)
                {
                    speed = speed * 2;
                }
                else
                {
                    speed = speed / 1.5f;
                }
            }
            else if (rightDirection == false)
            {
                Debug.Log("LeftSideLeaving");
                if (other.leftflow == true)
                {
                    speed = speed / 1.5f;
                }
                else
                {
                    speed = speed * 2;
                }
            }
        }
        else if(onTreadmill == false && treadmillFlip == true)
        {
            // Example: entering rightward on a leftflow belt halves 2.5 to 1.25. A flip makes it
            // -1.25, and this branch then doubles it to -2.5.
            treadmillFlip = false;
           
            if (rightDirection == true)
            {
                if (other.leftflow == true)
                {
                    speed = speed / 1.5f;
                } 
                else
                {
                    speed = speed * 2;
                }
            }
            else if(rightDirection == false)
            {
                if (other.leftflow == true)
                {
                    speed = speed * 2;
                } 
                else
                {
                    speed = speed / 1.5f;
                }
            }
        }
    }

    /// <summary>
    /// Called right after the portal moves the player. horFlip reverses travel and turns only the
    /// model, like an arrow. verFlip flips the body 180° like the flip button. plus90 and minus90
    /// turn the body a quarter turn about z. Any combination of flags applies in this order.
    /// </summary>
    public void Teleport(Teleportal other)
    {
        if(other.horFlip == true)
        {
            rightDirection = !rightDirection;
            speed = -speed;
            trackSpeed = -trackSpeed;
            Vector3 childRotation = new Vector3(0, 180, 0);
            transform.GetChild(0).rotation = transform.GetChild(0).rotation * Quaternion.Euler(childRotation);
        }

        if(other.verFlip == true)
        {
            rightDirection = !rightDirection;
            speed = -speed;

            Vector3 playerRotation = new Vector3(0, 0, 180);
            Vector3 childRotation = new Vector3(0, 180, 0);
            transform.rotation = transform.rotation * Quaternion.Euler(playerRotation);
            transform.GetChild(0).rotation = transform.GetChild(0).rotation * Quaternion.Euler(childRotation);
        }

        if(other.plus90 == true)
        {
            Vector3 playerRotation = new Vector3(0, 0, 90);
            transform.rotation = transform.rotation * Quaternion.Euler(playerRotation);
        }

        if (other.minus90 == true)
        {
            Vector3 playerRotation = new Vector3(0, 0, -90);
            transform.rotation = transform.rotation * Quaternion.Euler(playerRotation);
        }


    }
}
