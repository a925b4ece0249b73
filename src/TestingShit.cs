using UnityEngine;

public class TestingShit : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Logs the sprite's half-size every frame.
        Vector3 test = GetComponent<SpriteRenderer>().bounds.extents;
        Debug.Log("G'day champ: " + test);
    }
}
