/*
 * Shows a failing engine once car condition is 33 or lower. From the 250th fixed step on, every
 * step rechecks the condition. While it is low, the body shakes for 3 seconds, an engine failure
 * sound plays and smoke starts, at most once every 5 seconds. A recovery above 33 turns the smoke
 * off.
 */
using DG.Tweening;
using UnityEngine;

public class City2017CarDestroyManager : MonoBehaviour
{
	[SerializeField]
	private GameObject carBody;

	[SerializeField]
	private bool isActive;

	[SerializeField]
	private ParticleSystem smokeEmiter;

	private float lastTime;

	private int fixedStepCount;

	private void Start()
	{
		this.lastTime = Time.time;
	}

	private void Update()
	{
	}

	private void FixedUpdate()
	{
		this.fixedStepCount++;
		if (this.fixedStepCount >= 250)
		{
			if (City2017CarSettings.GetCondition() <= 33f)
			{
				this.isActive = true;
			}
			else if (this.isActive)
			{
				this.isActive = false;
				ParticleSystem.EmissionModule emission = this.smokeEmiter.emission;
				emission.enabled = false;
			}
			if (!this.isActive)
			{
				return;
			}
			// lastTime starts at Start, so the first shake comes at least 5 seconds after the
			// object starts.
			if (Time.time - this.lastTime >= 5f)
			{
				this.lastTime = Time.time;
				this.carBody.transform.DOShakePosition(3f, 0.07f, 10, 90f, false, true);
				City2017SoundManager.PlayCarEngineFailure();
				ParticleSystem.EmissionModule emission = this.smokeEmiter.emission;
				emission.enabled = true;
			}
		}
	}
}
