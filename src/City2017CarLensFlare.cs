/*
 * Each frame turns this object to share the camera's forward and up directions, so it stays
 * parallel to the view.
 */
using UnityEngine;

public class City2017CarLensFlare : MonoBehaviour
{
	[SerializeField]
	public Transform cameraTransform;

	private void Start()
	{
	}

	private void Update()
	{
		base.transform.LookAt(base.transform.position + this.cameraTransform.rotation * Vector3.forward, this.cameraTransform.rotation * Vector3.up);
	}
}
