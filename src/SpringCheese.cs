/*
 * On contact with the player, switches the parent Animator between "SpringCheese" and
 * "SpringCheeseReverse" by checking which is current on layer 0. It then plays this object's sound
 * 0.35 s later.
 */
using UnityEngine;

public class SpringCheese : MonoBehaviour
{
    private Animator parentAnim;
    private AudioSource aS;
    // Start is called before the first frame update
    void Start()
    {
        parentAnim = GetComponentInParent<Animator>();
        aS = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.CompareTag("Player"))
        {
            if(parentAnim.GetCurrentAnimatorStateInfo(0).IsName("SpringCheese"))
            {
                parentAnim.Play("SpringCheeseReverse");
            }
            else
            {
                parentAnim.Play("SpringCheese");
            }
            aS.PlayDelayed(0.35f);
            
        }
    }
}
