/*
 * Holds a player's controls and voice clips. SetControls writes the keys into the PrototypeMesh
 * cached in Awake, and SetVocals stores the clip arrays. Each PlaySound method picks a random clip
 * from its matching array, so SetVocals must run before any PlaySound call.
 */
using UnityEngine;

public class PlayerCustomisationBehaviour : MonoBehaviour
{
    private PrototypeMesh movementBehaviour;
    private AudioSource audioSource;

    private AudioClip[] jumpSounds;
    private AudioClip[] fallSounds;
    private AudioClip[] stableToExtremeSounds;
    private AudioClip[] extremeToStableSounds;
    private AudioClip[] extremeToExtremeSounds;

    void Awake()
    {
        movementBehaviour = GetComponent<PrototypeMesh>();
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetControls(KeyCode leftKey, KeyCode rightKey, KeyCode jumpKey)
    {
        movementBehaviour.leftKey = leftKey;
        movementBehaviour.rightKey = rightKey;
        movementBehaviour.jumpKey = jumpKey;
    }

    public void SetVocals(PlayerVocals playerVocals)
    {
        jumpSounds = playerVocals.jump;
        fallSounds = playerVocals.fall;

        stableToExtremeSounds = playerVocals.stableToExtreme;
        extremeToStableSounds = playerVocals.extremeToStable;
        extremeToExtremeSounds = playerVocals.extremeToExtreme;
    }

    public void PlaySoundJump() {
        // Random.Range with ints excludes the upper bound, so any index in the array can be
        // picked; an empty array gives index 0, and the access throws. PlayOneShot lets clips
        // overlap instead of cutting off a sound that is still playing.
        audioSource.PlayOneShot(jumpSounds[Random.Range(0, jumpSounds.Length)]);
    }
    public void PlaySoundFall()
    {
        audioSource.PlayOneShot(fallSounds[Random.Range(0, fallSounds.Length)]);
    }

    public void PlaySoundStableToExtreme()
    {
        audioSource.PlayOneShot(stableToExtremeSounds[Random.Range(0, stableToExtremeSounds.Length)]);
    }

    public void PlaySoundExtremeToStable()
    {
        audioSource.PlayOneShot(extremeToStableSounds[Random.Range(0, extremeToStableSounds.Length)]);
    }

    public void PlaySoundExtremeToExtreme()
    {
        audioSource.PlayOneShot(extremeToExtremeSounds[Random.Range(0, extremeToExtremeSounds.Length)]);
    }
}
