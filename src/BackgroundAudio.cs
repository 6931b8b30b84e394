/*
 * Plays the assigned clip on a looping AudioSource at the configured volume as soon as the object
 * wakes; SetVolume later changes that source's volume.
 */
using UnityEngine;
using UnityEngine.Audio;

public class BackgroundAudio : MonoBehaviour
{
    public AudioClip musicTrack;
    public float volume = 0.5f;
    private AudioSource audioSource;
    void Awake()
    {
        audioSource = gameObject.GetComponent<AudioSource>();
        audioSource.clip = musicTrack;
        audioSource.volume = volume;
        audioSource.loop = true;
        audioSource.Play();
    }
    public void SetVolume(float volume)
    {
        audioSource.volume = volume;
    }
}
