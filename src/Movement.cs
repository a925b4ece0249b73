using UnityEngine;

public class Movement : MonoBehaviour
{
    public Rigidbody2D Zuko;
    public float speed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Velocity is replaced every frame from the raw axes, so the body stops at once when no
        // key is held.
        Zuko.velocity = new Vector2
            (
            Input.GetAxisRaw("Horizontal") * speed,
            Input.GetAxisRaw("Vertical") * speed
                );
        // Logs the horizontal axis on every frame.
        Debug.Log(Input.GetAxisRaw("Horizontal"));
        
              
    }
}
