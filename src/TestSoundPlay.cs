/*
 * Plays whatever clip is already assigned to this GameObject's AudioSource.
 */
using UnityEngine;

public class TestSoundPlay : MonoBehaviour {

    public void SoundPlay()
    {
        GetComponent<AudioSource>().Play();
    }
    
}
