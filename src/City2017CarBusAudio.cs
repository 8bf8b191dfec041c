/*
 * Plays the bus door sounds from AudioSources assigned in the Inspector, and ignores a request
 * while that same source is still playing, so repeated calls never restart a sound that is already
 * playing.
 */
using UnityEngine;

public class City2017CarBusAudio : MonoBehaviour
{
    [SerializeField]
    private AudioSource openCloseDoorAudioClip;
    [SerializeField]
    private AudioSource doorBeepAudioClip;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void PlayOpenCloseDoor()
    {
        if (!openCloseDoorAudioClip.isPlaying)
        {
            openCloseDoorAudioClip.Play();
        }
    }

    public void PlayDoorBeep()
    {
        if (!doorBeepAudioClip.isPlaying)
        {
            doorBeepAudioClip.Play();
        }
    }
}
