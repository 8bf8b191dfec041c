/*
 * Inspector data describing one car model: body mesh with offsets, wheels with per-tire vectors,
 * door, lights, collider and anchor transforms for fuel pistol, passenger points and exhausts.
 * City2017CarManager reads these fields when it rebuilds the player car from a loaded prefab.
 */
using System;
using UnityEngine;

public class City2017CarPrefab : MonoBehaviour
{
	public Body body;

	[SerializeField]
	public GameObject bodyCollider;

	public Wheel wheels;

	[SerializeField]
	public Vector3 tireFLV;

	[SerializeField]
	public Vector3 tireFRV;

	[SerializeField]
	public Vector3 tireBLV;

	[SerializeField]
	public Vector3 tireBRV;

	public Door door;

	public City2017CarPrefabLights lights;

	[SerializeField]
	public Transform fuelPistolPosition;

	[SerializeField]
	public Transform clientDoorPosition;

	[SerializeField]
	public Transform clientOutDoorPosition;

	[SerializeField]
	public Transform exhaustPipe1;

	/// <summary>
	/// May be left empty. The manager then hides the second turbo object.
	/// </summary>
	[SerializeField]
	public Transform exhaustPipe2;

	/// <summary>
	/// The manager passes these wheels' local positions and scales to the tire controller, then
	/// destroys the wheel objects on the body copy.
	/// </summary>
	[Serializable]
	public class Wheel
	{
		public GameObject wheelFrontLeft;

		public GameObject wheelFrontRight;

		public GameObject wheelBackLeft;

		public GameObject wheelBackright;
	}

	[Serializable]
	public class Body
	{
		[SerializeField]
		public GameObject body;

		[SerializeField]
		public Vector3 position;

		[SerializeField]
		public Vector3 rotation;

		[SerializeField]
		public Vector3 scale;
	}

	[Serializable]
	public class Door
	{
		[SerializeField]
		public GameObject body;

		[SerializeField]
		public Vector3 position;

		[SerializeField]
		public Vector3 rotation;

		[SerializeField]
		public Vector3 scale;
	}

	[SerializeField]
	public Vector3 position;

	[SerializeField]
	public Vector3 rotation;

	[SerializeField]
	public Vector3 scale;

	private void Start()
	{
	}
}
