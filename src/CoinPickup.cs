/*
 * A trigger coin that adds 10 to the score when the Player touches it, then plays its sound
 * through an AudioSource added at Start before removing itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;  
using UnityEngine.SceneManagement;

public class CoinPickup : MonoBehaviour
{
    public float volume;
    public AudioClip coinAudio;

    private AudioSource audioSource;

    void Start()
    {
        this.audioSource = gameObject.AddComponent<AudioSource>();
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.CompareTag("Player")){
            UIBase.AddScore(10);
            StartCoroutine(DestroyCoin());
        }
    }

    IEnumerator DestroyCoin() {
        PlayCoinAudio();
        // Removing the renderer and circle collider hides the coin and stops it being collected
        // again, while the object lives one more second so the one-shot sound can finish.
        Destroy(gameObject.GetComponent<SpriteRenderer>());
        Destroy(gameObject.GetComponent<CircleCollider2D>());
        yield return new WaitForSeconds(1.0f);
        Destroy(gameObject);
    }

    public void PlayCoinAudio() {
        audioSource.PlayOneShot(coinAudio, volume);
    }
}
