/*
 * Serializable set of audio clip arrays for a player's jump, fall and balance-change sounds.
 */
using UnityEngine;

[System.Serializable]
public class PlayerVocals
{
    public AudioClip[] jump;

    public AudioClip[] fall;

    public AudioClip[] stableToExtreme;

    public AudioClip[] extremeToStable;

    public AudioClip[] extremeToExtreme;
}
