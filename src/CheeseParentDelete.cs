/*
 * When the player enters this trigger, one milk is reported to the ButtonCanvas and the pickup is
 * removed in the way its flags choose. A hinge cheese removes its parent's box collider and
 * itself. A spring cheese removes the box collider on its parent's second child. Otherwise the
 * grandparent is destroyed, or the parent if there is no grandparent.
 */
using UnityEngine;

public class CheeseParentDelete : MonoBehaviour
{
    public bool hingeCheese, springCheese;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            GameObject.FindGameObjectWithTag("ButtonCanvas").GetComponent<ButtonCanvas>().AddMilk();
            if (hingeCheese == true)
            {
                Destroy(transform.parent.GetComponent<BoxCollider2D>());
                Destroy(gameObject);
                
            }
            else if (springCheese == true)
            {
                Destroy(transform.parent.GetChild(1).GetComponent<BoxCollider2D>());
            }
            else if (transform.parent.parent != null)
            {
                Destroy(transform.parent.parent.gameObject);
                Debug.Log("DeleteHinge");
            }
            else
            {
                Destroy(transform.parent.gameObject);
                Debug.Log("DeleteSpringCheese");
            }
        }
    }
}
