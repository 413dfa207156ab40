/*
 * Plays a clip on the attached AudioSource and, if asked, destroys this GameObject after playback
 * stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectAudio : MonoBehaviour {

    public AudioSource audioSource;

    public void Init(AudioClip _clip, bool _destroyAfterAudioEnd) {
        audioSource.clip = _clip;
        audioSource.Play();
        if(_destroyAfterAudioEnd == true) {
            StartCoroutine("DestroyUpdate");
        }
    }

    private IEnumerator DestroyUpdate() {
        // Checked once a second, so destruction can lag the clip's end by up to a second.
        WaitForSeconds waitSec = new WaitForSeconds(1);
        while (true) {
            if(audioSource.isPlaying == false) {
                break;
            }
            yield return waitSec;
        }
        Destroy(gameObject);
    }

}
