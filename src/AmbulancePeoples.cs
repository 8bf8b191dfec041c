/*
 * Stages an ambulance scene. SetAnimationStartPosition sets the pedestrian to idle, parents the
 * patient to the ambulance in a fixed pose and places the stretcher. It then starts a two-second
 * linear iTween value running from 1 to 0, and each update of that value lowers the patient and
 * the stretcher together.
 */
using UnityEngine;
using System.Collections;

public class AmbulancePeoples : MonoBehaviour {
	public GameObject patient;
	public GameObject pedestrian;
	public GameObject ambulance;
	public GameObject stretcher;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}


	public void SetAnimationStartPosition(){
		pedestrian.GetComponent<StartAnimation> ().PlayAnimation ("idle",0);

		patient.transform.parent = ambulance.transform;
		patient.transform.localPosition = new Vector3 (0.3F, 4.0f, 0.15f);
		patient.transform.localRotation = new Quaternion (0.0f, -0.7f, -0.7f, -0.0f);

		stretcher.transform.localPosition = new Vector3 (0.0f, 4.5f, 0.852f);

		Hashtable ht = iTween.Hash ("from",1.0f,
									"to", 0.00f,
									"time",2f,
									"delay",0.3f,
									"easeType",iTween.EaseType.linear,
									"onupdate","updateNewValue",
									"oncomplete","TweenMoveFinished");
		iTween.ValueTo (gameObject, ht);
	}

	/// <summary>
	/// Scales only the Y offsets, so at newValue 0.5 the patient sits at height 2.0 and the
	/// stretcher at 2.25, with x and z unchanged.
	/// </summary>
	public void updateNewValue(float newValue){
		patient.transform.localPosition = new Vector3(0.3F, 4.0f*newValue, 0.15f);

		stretcher.transform.localPosition = new Vector3 (0.0f, 4.5f * newValue, 0.852f);
	}

}
