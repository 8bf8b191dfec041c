/*
 * Drives the call center widget. SetAction clears every icon, message and sound at once, then
 * after a delay turns on the ones matching the new action and plays its sound, and it can schedule
 * a later HideAll. PickUpThePhone, ShowGreatJob and ShowFail are the entry points. GetAction
 * reports the current state, which HideAll resets to Idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public enum CallCenterAction {
	Idle, Call, NewClient, Greate, Fail, Hide
}


public class City2017GUICallCenter : MonoBehaviour {
	[SerializeField] private GameObject phoneButton;
	[SerializeField] private GameObject phoneOffButton;

	[SerializeField] private GameObject normalFace;
	[SerializeField] private GameObject angryFace;

	[SerializeField] private GameObject waitingMessage;
	[SerializeField] private GameObject greateJobMessage;
	[SerializeField] private GameObject failMessage;

	[SerializeField] private AudioSource callRinging;
	[SerializeField] private AudioSource callClientWaiting;
	[SerializeField] private AudioSource callGreatJob;
	[SerializeField] private AudioSource callYouFailed;

	[SerializeField] private City2017TaxiV1Gameplay taxiV1Gameplay;
	[SerializeField] private City2017BusV1Gameplay busV1Gameplay;

	[SerializeField] private CallCenterAction action;

	private Coroutine hideCoroutine;

	void Start() {
		action = CallCenterAction.Idle;
	}

	/// <summary>
	/// The hide timer counts from this call, not from when the action appears. PickUpThePhone
	/// passes 1 and 4, so the new-client view shows at 1 s and is cleared at 5 s.
	/// </summary>
	public void SetAction(CallCenterAction _action, float delayTime = 0.0f, float hideDelayTime = 0.0f) {
		HideAll();
		StartCoroutine(SetActionDelay(_action, delayTime));

		// A new timed action replaces the pending hide of an earlier one, so that hide can't
		// clear this action early.
		if (hideDelayTime > 0.0f) {
			if (hideCoroutine != null) {
				StopCoroutine(hideCoroutine);
			}
			hideCoroutine = StartCoroutine(HideAllDelay(_action, delayTime + hideDelayTime));
		}
	}

	IEnumerator SetActionDelay(CallCenterAction _action, float delayTime = 0.0f, float hideDelayTime = 0.0f) {
		yield return new WaitForSeconds(delayTime);

		action = _action;

		SetIcon(action);
		SetMessage(action);
		PlaySound(action);
	}

	IEnumerator HideAllDelay(CallCenterAction action, float delayTime = 0.0f) {
		yield return new WaitForSeconds(delayTime);

		HideAll();
	}

	/// <summary>
	/// Idle matches no case and Hide turns nothing on, so either one leaves the widget empty after
	/// HideAll.
	/// </summary>
	void SetIcon(CallCenterAction _action) {
		switch (_action) {
		case CallCenterAction.Call: 
			phoneButton.SetActive(true);
			phoneOffButton.SetActive(true);
			break;
		case CallCenterAction.NewClient: 
			normalFace.SetActive(true);
			break;
		case CallCenterAction.Greate: 
			normalFace.SetActive(true);
			break;
		case CallCenterAction.Fail: 
			angryFace.SetActive(true);
			break;
		case CallCenterAction.Hide: 
			break;
		}
	}

	void SetMessage(CallCenterAction _action) {
		switch (_action) {
		case CallCenterAction.Call:
			break;
		case CallCenterAction.NewClient: 
			waitingMessage.SetActive(true);
			break;
		case CallCenterAction.Greate: 
			greateJobMessage.SetActive(true);
			break;
		case CallCenterAction.Fail: 
			failMessage.SetActive(true);
			break;
		case CallCenterAction.Hide: 
			break;
		}
	}

	/// <summary>
	/// Also reached from City2017GUICallCenterDialog, which plays a sound this way without changing
	/// the shown action.
	/// </summary>
	public void PlaySound(CallCenterAction _action) {
		switch (_action) {
		case CallCenterAction.Call:
			callRinging.Play();
			break;
		case CallCenterAction.NewClient: 
			callClientWaiting.Play();
			break;
		case CallCenterAction.Greate: 
			callGreatJob.Play();
			break;
		case CallCenterAction.Fail: 
			callYouFailed.Play();
			break;
		case CallCenterAction.Hide: 
			break;
		}
	}

	/// <summary>
	/// Setting action to Idle here means GetAction reads Idle between a delayed SetAction call and
	/// the moment its action is applied.
	/// </summary>
	void HideAll() {
		phoneButton.SetActive(false);
		phoneOffButton.SetActive(false);

		normalFace.SetActive(false);
		angryFace.SetActive(false);

		waitingMessage.SetActive(false);
		greateJobMessage.SetActive(false);
		failMessage.SetActive(false);

		callRinging.Stop();
		callClientWaiting.Stop();
		callGreatJob.Stop();
		callYouFailed.Stop();

		action = CallCenterAction.Idle;
	}

	/// <summary>
	/// Starts a bus route and creates a waiting taxi client in the same call, along with the
	/// new-client view.
	/// </summary>
	public void PickUpThePhone() {
		busV1Gameplay.StartNewRoute();

		SetAction(CallCenterAction.NewClient, 1.0f, 4.0f);

		taxiV1Gameplay.CreateWaitingClient(false);
	}

	public void ShowGreatJob() {
		SetAction(CallCenterAction.Greate, 0.0f, 3.0f);
	}

	public void ShowFail() {
		SetAction(CallCenterAction.Fail, 0.0f, 3.0f);

		// The fail view is cleared at 3 s and the ad check runs at 8 s; ShowAd plays a full-screen
		// ad only when the V2 engine is active.
		Invoke("ShowAd", 8.0f);
	}

	void ShowAd() {
		if (City2017GameSwitch.GameIsEngineV2() == false) { return; }

		City2017ADS.ShowFullScreenAd("Client - Fail");
	}

	public CallCenterAction GetAction() {
		return action;
	}
}
