/*
 * Forwards sound requests and animation completion to the referenced call center, where completion
 * sets the Hide action.
 */
using UnityEngine;


public class City2017GUICallCenterDialog : MonoBehaviour {
	[SerializeField] private City2017GUICallCenter callCenter;

	void Start() {
		if (callCenter == null) {
			Debug.Log("CallCenter object missing" + gameObject.name);
		}
	}

	private void PlaySound(CallCenterAction action) {
		callCenter.PlaySound(action);
	}

	private void AnimationComplete() {
		callCenter.SetAction(CallCenterAction.Hide);
	}
}
