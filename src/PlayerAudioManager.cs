/*
 * Adds its own AudioSource at Start and plays the jump, permeate start, permeate release and
 * damage clips on it as one-shots scaled by volume. Start resets volume to 1, overriding the
 * inspector, while SetVolume sets the source's volume, which scales every one-shot further.
 */
using UnityEngine;

public class PlayerAudioManager : MonoBehaviour
{
    public float volume;
    public AudioClip jumpAudio;
    public AudioClip startPermeateAudio;
    public AudioClip releasePermeateAudio;
    public AudioClip takeDamageAudio;

    private AudioSource audioSource;

    void Start() {
        volume = 1.0f;
        this.audioSource = gameObject.AddComponent<AudioSource>();
    }

    public void PlayJumpAudio() {
        audioSource.PlayOneShot(jumpAudio, volume);
    }

    public void PlayStartPermeateAudio() {
        audioSource.PlayOneShot(startPermeateAudio, volume);
    }
    
    public void PlayReleasePermeateAudio() {
        audioSource.PlayOneShot(releasePermeateAudio, volume);
    }

    public void PlayTakeDamageAudio() {
        audioSource.PlayOneShot(takeDamageAudio, volume);
    }

    public void SetVolume(float volume)
    {
        audioSource.volume = volume;
    }
}
