/*
 * Relays animation completion to the referenced call center as a Hide action; the start and stop
 * hooks do nothing.
 */
using UnityEngine;


public class City2017GUICallCenterIcon : MonoBehaviour {
	[SerializeField] private City2017GUICallCenter callCenter;

	void Start() {
		if (callCenter == null) {
			Debug.Log("CallCenter object missing" + gameObject.name);
		}
	}
	
	private void AnimationStart() {
	}
	
	private void AnimationStop() {
	}
	
	private void AnimationComplete() {
		callCenter.SetAction(CallCenterAction.Hide);
	}
}
