/*
 * Blinks between two hand images: each time the object is enabled, both are hidden, and after a
 * delay they swap visibility every half second until disabled or cancelled.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;



public class City2017HUDTutorialHand : MonoBehaviour {


	[SerializeField] private Image image1;
	[SerializeField] private Image image2;
	
	private float delay = 2;
	private float normalTime = 6;
	
	void Start () {

		image1.enabled = false;
		image2.enabled = false;
		
	}
	
	void OnEnable () {
		image1.enabled = false;
		image2.enabled = false;
		Invoke("StartAnimation", delay);
	}
	void OnDisable () {
		Cancel();
	}
	private void StartAnimation () {
		image1.enabled = true;
		InvokeRepeating("Loop", 0.5f, 0.5f);
	}
	private void Loop () {
		image1.enabled = !image1.enabled;
		image2.enabled = !image2.enabled;
	}

	public void Cancel () {

		// After the first cancel, later enables wait normalTime (6 s) rather than the initial 2 s
		// before blinking.
		delay = normalTime;
		CancelInvoke("StartAnimation");
		CancelInvoke("Loop");
		image1.enabled = false;
		image2.enabled = false;
	}
}
