/*
 * Plays a vocal cue whenever the body's tilt moves between zones. On each physics step,
 * CalculateNewZone smooths the rotation's z component into currentValue and classifies it against
 * the two thresholds. TransitionToZone then compares that zone with the stored currentZone and
 * picks a sound through PlayerCustomisationBehaviour. Start must run first so that the cached
 * components exist.
 */
using UnityEngine;

public class AngleSoundController : MonoBehaviour
{
    public float extremeLeftBegin = 0.23f;
    public float extremeRightBegin = -0.23f;
    public float fallBeginAbsolute = 0.45f;
    
    private enum Zone
    {
        EXTREMELEFT, EXTREMERIGHT, STABLE, SEMISTABLE, FALLEN
    }
    private float timeStable = 0;
    private float currentValue;

    private Zone currentZone = Zone.STABLE;

    private Transform transform;
    private PrototypeMesh meshScript;
    private PlayerCustomisationBehaviour playerCustomisationBehaviour;

    // Start is called before the first frame update
    void Start()
    {
        transform = GetComponent<Transform>();
        meshScript = GetComponent<PrototypeMesh>();
        playerCustomisationBehaviour = GetComponent<PlayerCustomisationBehaviour>();
    }

    void FixedUpdate()
    {
        TransitionToZone(currentZone, CalculateNewZone());
    }

    Zone CalculateNewZone()
    {

        if (!meshScript.standing)
            return Zone.FALLEN;

        // This is exponential smoothing: each step closes deltaTime/0.5 of the gap to rotation.z,
        // which is a quaternion component rather than an angle. With a 0.02 step it closes 4% of
        // the gap, so moving from 0 toward 0.3 makes currentValue 0.012.
        currentValue -= ((currentValue - transform.rotation.z) * (Time.deltaTime / 0.5f));

        if (currentValue >= extremeLeftBegin)
            return Zone.EXTREMELEFT;
        if (currentValue <= extremeRightBegin)
            return Zone.EXTREMERIGHT;

        return Zone.STABLE;
    }


    private void TransitionToZone(Zone from, Zone to)
    {
        // While the body is fallen, currentZone keeps the zone it held before the fall, so the
        // first transition after standing again is judged from that zone.
        if (from == to || to == Zone.FALLEN)
            return;
        currentZone = to;

        switch (to)
        {
            case Zone.EXTREMELEFT:
                // Any origin other than STABLE, such as the opposite extreme, plays the
                // extreme-to-extreme cue instead.
                if (from == Zone.STABLE)
                {
                    playerCustomisationBehaviour.PlaySoundStableToExtreme();                
                }
                else
                {
                    playerCustomisationBehaviour.PlaySoundExtremeToExtreme();
                }
                break;
            case Zone.EXTREMERIGHT:
                if (from == Zone.STABLE)
                {            
                    playerCustomisationBehaviour.PlaySoundStableToExtreme();
                }
                else
                {
                    playerCustomisationBehaviour.PlaySoundExtremeToExtreme();
                }
                break;
            case Zone.STABLE:
                if (from == Zone.EXTREMELEFT || from == Zone.EXTREMERIGHT || from == Zone.SEMISTABLE)
                {
                    playerCustomisationBehaviour.PlaySoundExtremeToStable();
                }
                break;
        }
    }
}
