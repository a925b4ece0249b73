using UnityEngine;

public class FireballBehaviour : MonoBehaviour
{
    
    float fireballXValue;
    public float  fireballSpeed;

    // Start is called before the first frame update
    void Start()
    {
        // The fireball starts two units to the right of where it was placed, so it does not begin
        // inside its spawner.
        fireballXValue = gameObject.transform.position.x + 2;
    }

    // Update is called once per frame
    void Update()
    {
        // Speed is added once per frame, not scaled by frame time, so the real speed depends on
        // frame rate.
        fireballXValue = fireballXValue + fireballSpeed;
        
        

        gameObject.transform.position = new Vector2(fireballXValue, gameObject.transform.position.y);
    }

  
}
