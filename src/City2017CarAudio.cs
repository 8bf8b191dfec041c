/*
 * Plays each door sound only when its source is not already playing, and forwards horn presses to
 * the sound manager after logging a stats event.
 */
using UnityEngine;

public class City2017CarAudio : MonoBehaviour {

	[SerializeField]
	private AudioSource openDoorAudioClip;

	[SerializeField]
	private AudioSource closeDoorAudioClip;

	// Use this for initialization
	void Start () {
	
	}

	public void PlayOpenDoor() {
		if(!openDoorAudioClip.isPlaying) {
			openDoorAudioClip.Play();
		}
	}

	public void PlayCloseDoor() {
		if(!closeDoorAudioClip.isPlaying) {
			closeDoorAudioClip.Play();
		}
	}

	public void PlayHorn() {
		City2017Stats.SendNewEvent("HUD - Horn - Press");
		City2017SoundManager.PlayCarHorn();
	}


}
