/*
 * Destroys this object on any 2D collision, first logging a message if the other object is tagged
 * fireball.
 */
using UnityEngine;

public class TargetBehaviour : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D col)
    {
        if(col.gameObject.tag == "fireball")
        {
            Debug.Log("Target was Hit!");
        }
        Destroy(this.gameObject);

        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
