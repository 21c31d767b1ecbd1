using UnityEngine;

/// <summary>
/// The sounds LevelManager plays: background and countdown objects, and the result clips.
/// </summary>
[System.Serializable]
public class SFX_Objects
{
    public GameObject Background_SFX;
    public GameObject CoundDownSFX;
    public AudioSource FXAudioSource;
    public AudioClip LevelCompleteSFX;
    public AudioClip LevelFailedSFX;
}
