/*
 * Inspector-editable settings for one named clip; AudioManager fills source at runtime from these
 * values.
 */
using UnityEngine;
using UnityEngine.Audio;

[System.Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;

    [Range(0f,1f)]
    public float volume;

    [Range(.1f, 3f)]
    public float pitch;

    public bool loopFlag;

    [HideInInspector]
    public AudioSource source;
}
