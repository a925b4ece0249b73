/*
 * Decides whether two halves line up and then animates the winning half. Matches tests position
 * and rotation. ExecuteWinSequence strips the body's physics, movement and parts, then sets the
 * flag that makes Update call StepWinSequence each frame, which eases the object to the world
 * origin while spinning it.
 */
using UnityEngine;

public class MatchBehaviour : MonoBehaviour
{
    private bool executingWinSequence = false;
    private Vector3 goalLocation = Vector3.zero; 
    private float startDistance = 0;



    public bool Matches(MatchBehaviour match)
    {
        Vector3 ourLocation = transform.position;
        Vector3 theirLocation = match.gameObject.transform.position;

        bool closeEnough = Vector3.Distance(ourLocation, theirLocation) < 0.5f;

        Quaternion ourRotation = transform.rotation;
        Quaternion theirRotation = match.gameObject.transform.rotation;

        // Quaternion.Angle gives degrees, so the halves must be less than 0.5 units apart and
        // within 7.5 degrees of each other.
        bool rotationsMatch = Mathf.Abs(Quaternion.Angle(ourRotation, theirRotation)) < 7.5f;

        return closeEnough && rotationsMatch;
    }

    public void ExecuteWinSequence()
    {
        gameObject.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;
        gameObject.GetComponent<PrototypeMesh>().disabled = true;
        gameObject.GetComponent<Rigidbody2D>().simulated = false;
        Destroy(gameObject.GetComponent<PrototypeMesh>().leftFoot);
        Destroy(gameObject.GetComponent<PrototypeMesh>().rightFoot);
        Destroy(gameObject.GetComponent<PrototypeMesh>().eye);
        Destroy(gameObject.GetComponent<AngleSoundController>());

        startDistance = Vector3.Distance(transform.position, goalLocation);
        executingWinSequence = true;

        GetComponentInChildren<HypeBehaviour>().DoHypeShit();

    }

    public void StepWinSequence()
    {
        float distance = Vector3.Distance(transform.position, goalLocation);
        
        if(distance < 0.05f)
        {
            transform.position = goalLocation;
        }
        else
        {
            // t grows as the object nears the goal: starting 4 away and now 3 away gives t = 0.25.
            // The 0.01 floor keeps the first frame moving. Within 0.05 the object snaps to the
            // goal instead, and the spin continues indefinitely.
            float t = Mathf.Clamp(1.0f - (distance / startDistance), 0.01f, 1.0f);
            transform.position = Vector3.Lerp(transform.position, goalLocation, t);
            
        }
        transform.Rotate(new Vector3(0, 0, -40 * Time.deltaTime));
    }

    // Update is called once per frame
    void Update()
    {
        if (executingWinSequence)
        {
            StepWinSequence();
        }

    }

    public void HideAndGoAway()
    {
        Destroy(gameObject);
    }
}
