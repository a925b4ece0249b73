/*
 * Plays one of five audio sources when its key is pressed: Space, or the Left, Right, Up or Down
 * arrow.
 */
using UnityEngine;

public class MusicBehaviour : MonoBehaviour
{

    public AudioSource pingas;
    public AudioSource pewpew;
    public AudioSource airhorn;
    public AudioSource quack;
    public AudioSource dead;



    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Space))
        {
            // AudioSource.Play restarts a clip that is already playing on that source, so repeated
            // presses do not layer it.
            pingas.Play();
        }

        if(Input.GetKeyDown(KeyCode.LeftArrow))
        {
            pewpew.Play();
        }

        if(Input.GetKeyDown(KeyCode.RightArrow))
        {
            airhorn.Play();
        }

        if(Input.GetKeyDown(KeyCode.UpArrow))
        {
            quack.Play();
        }
        if(Input.GetKeyDown(KeyCode.DownArrow))
        {
            dead.Play();
        }
    }
}
