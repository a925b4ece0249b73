using UnityEngine;

public class HypeBehaviour : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
    
    
    // Update is called once per frame
    void Update()
    {
        // Spins at 80 degrees per second at any frame rate.
        transform.Rotate(new Vector3(0, 0, 80 * Time.deltaTime));
    }

    public void DoHypeShit()
    {
        // The sprite stays hidden until the win sequence shows it.
        GetComponent<SpriteRenderer>().enabled = true;
    }
}
