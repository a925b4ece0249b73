using UnityEngine;

public class Sounds : MonoBehaviour
{
    AudioSource source;
    // Start is called before the first frame update
    void Start()
    {
        // Looks up the AudioSource on this same object.
        source = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
    }
}
