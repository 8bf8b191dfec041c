/*
 * Reacts to the car's physics collisions. The first contact and any contact while the car status
 * is Water are ignored. Every other hit resets engine RPM, shakes the camera by the impact speed
 * and starts the crash sound if it is idle. It also sends the speed to City2017CarDestroyDetector,
 * except for walls named "Block Wall" or "Invisible Wall", and may count a bus route collision
 * stat. In engine V2, when the gameplay car status is false, it shows an angry face: a blinking 2D
 * emoticon with the camera inside, or else a spawned emoticon prefab.
 */
using System;
using UnityEngine;

public class City2017CarCollider : MonoBehaviour
{
	public AudioSource audioSource;

	public ObjectShake cameraOut;

	public VehicleControl vc;

	private GameObject emoticon;

	[SerializeField]
	private GameObject emoticonPrefab;

	[SerializeField]
	private Transform emoticonPosition;

	public GameObject emoticon2d;

	private bool emoticonVisible;

	private bool isFirst = true;

	private int emoticonVisibleCounter;

	public ParticleSystem wallGrind;

	private void Start()
	{
		this.emoticon2d.SetActive(false);
	}

	private void FixedUpdate()
	{
		if (this.emoticonVisible)
		{
			// Toggling at counter values 1, 21, 41, 61 and 81 blinks the icon on, off, on, off,
			// on, and at 100 it is forced off and the blink ends.
			if (this.emoticonVisibleCounter % 20 == 1)
			{
				this.emoticon2d.SetActive(!this.emoticon2d.activeSelf);
			}
			this.emoticonVisibleCounter++;
			if (this.emoticonVisibleCounter == 100)
			{
				this.emoticonVisible = false;
				this.emoticonVisibleCounter = 0;
				this.emoticon2d.SetActive(false);
			}
		}
	}

	private void OnCollisionEnter(Collision collision)
	{
		Debug.Log("collision.relativeVelocity.magnitude " + collision.relativeVelocity.magnitude);
		// The very first collision this component gets is dropped, with no damage, shake or sound.
		if (this.isFirst)
		{
			this.isFirst = false;
			return;
		}
		if (City2017CarSettings.GetCarStatus() == CarStatus.Water)
		{
			return;
		}
		Debug.Log("collision.gameObject.name " + collision.gameObject.name);
		if (collision.gameObject.name == "Block Wall" || collision.gameObject.name == "Invisible Wall")
		{
		}
		else
		{
			City2017CarDestroyDetector.Collision(collision.relativeVelocity.magnitude);
		}
		this.vc.ResetRPM();
		float magnitude = collision.relativeVelocity.magnitude;
		this.cameraOut.Shake(magnitude);
		// Scales impact speed so that 20 maps to 0.3, then clamps it to 0.05–0.3; for example,
		// magnitude 10 gives 0.15, which passes 0.075 and counts a collision stat, so any hit
		// faster than 5 is counted.
		float impact = 0.3f * magnitude / 20f;
		if (impact > 0.3f)
		{
			impact = 0.3f;
		}
		if (impact < 0.05f)
		{
			impact = 0.05f;
		}
		if (impact > 0.075f)
		{
			City2017BusRouteManager.AddCollisionStat();
		}
		if (!City2017GameplayMenager.GetCarStatus() && City2017GameSwitch.GameIsEngineV2())
		{
			if (City2017CameraMenager.CameraInside())
			{
				this.ShowAngryFace();
			}
			else if (!this.emoticon)
			{
				this.emoticon = UnityEngine.Object.Instantiate<GameObject>(this.emoticonPrefab);
				this.emoticon.transform.parent = this.emoticonPosition.parent;
				this.emoticon.transform.localPosition = this.emoticonPosition.localPosition;
				this.emoticon.transform.localEulerAngles = this.emoticonPosition.localEulerAngles;
			}
		}
		if (!this.audioSource.isPlaying)
		{
			this.audioSource.Play();
		}
	}

	private void OnCollisionStay(Collision collision)
	{
		if (City2017CarSettings.GetCarStatus() == CarStatus.Water)
		{
			return;
		}
	}

	private void OnCollisionExit(Collision collision)
	{
	}

	private void ShowAngryFace()
	{
		// A hit during a running blink does not restart it.
		if (this.emoticonVisible)
		{
			return;
		}
		this.emoticonVisibleCounter = 0;
		this.emoticonVisible = true;
	}
}
