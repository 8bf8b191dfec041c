/*
 * Invisible trigger for one car light. Start removes its Renderer. The first trigger entry marks
 * it broken and reports its type to City2017CarLights, and later entries are ignored.
 */
using System;
using UnityEngine;

public class City2017CarLight : MonoBehaviour
{
	[SerializeField]
	private City2017CarLights carLights;

	[SerializeField]
	private CarLightType type;

	private bool isBroken;

	private void Start()
	{
		UnityEngine.Object.Destroy(base.GetComponent<Renderer>());
	}

	private void Update()
	{
	}

	private void OnTriggerEnter(Collider other)
	{
		if (this.isBroken)
		{
			return;
		}
		this.isBroken = true;
		this.carLights.BrokeLight(this.type);
	}
}
