/*
 * Acts as a hidden trigger volume on the road grid that reports which side a collider entered from
 * to the client manager. Four flags mark which exits are open, and four neighbour objects give the
 * next detector through each exit. GetNextDetector and CheckAllDetectors expose these to the
 * manager. SetClient places a client at one of four fixed slots around the detector and tests
 * whether it faces carBody.
 */
using UnityEngine;
using DG.Tweening;

public class City2017Taxi1TrafficDetector : MonoBehaviour {
	[SerializeField]
	private City2017Taxi1TrafficClientManager clientManager;
	[SerializeField]
	private GameObject carBody;
	[SerializeField]
	private bool left;
	[SerializeField]
	private bool right;
	[SerializeField]
	private bool up;
	/// <summary>
	/// Only the down exit starts open by default. The other three must be enabled in the inspector.
	/// </summary>
	[SerializeField]
	private bool down = true;
	[SerializeField]
	public GameObject leftTarget;
	[SerializeField]
	public GameObject rightTarget;
	[SerializeField]
	public GameObject upTarget;
	[SerializeField]
	public GameObject downTarget;
	[SerializeField]
	private bool onGameArea = true;
	public GameObject leftDetector;
	public GameObject rightDetector;
	public GameObject upDetector;
	public GameObject downDetector;

	/// <summary>
	/// This latch ensures only the first enter is reported until an OnTriggerExit clears it.
	/// </summary>
	private bool carIn;

	private void Start()
	{
		// Hides the detector's meshes and turns its collider into a trigger. The collider step
		// expects a BoxCollider on the same object.
		HideAll();
		SetColliderSettings();
	}

	private void HideAll()
	{
		MeshRenderer[] meshes = GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer mesh in meshes)
		{
			mesh.enabled = false;
		}
	}

	private void SetColliderSettings()
	{
		BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();
		boxCollider.isTrigger = true;
	}

	private void OnTriggerEnter(Collider other)
	{
		Debug.Log("OnTriggerEnter " + (other.transform.position - gameObject.transform.position));
		if (carIn)
		{
			return;
		}
		carIn = true;
		// GetSide takes the other collider's position first, so the angle is measured from the
		// detector toward the entering object.
		clientManager.SetDetectorEnter(gameObject, GetSide(other.transform.position, gameObject.transform.position));
	}

	private void OnTriggerExit(Collider other)
	{
		carIn = false;
	}

	/// <summary>
	/// Buckets the world-space XZ angle from the detector to the other object; the detector's own
	/// rotation is ignored. 315 to 45 degrees gives Left, up to 135 gives Back, up to 225 gives
	/// Right, and up to 315 gives Forward. For example, an object 10 units along +Z is at 90
	/// degrees and maps to Back.
	/// </summary>
	private City2017Taxi1TrafficClientManager.Direction GetSide(Vector3 otherPosition, Vector3 detectorPosition)
	{
		City2017Taxi1TrafficClientManager.Direction side = City2017Taxi1TrafficClientManager.Direction.None;
		float angle = GetAngleTo(new Vector2(detectorPosition.x, detectorPosition.z), new Vector2(otherPosition.x, otherPosition.z));
		if ((angle > 315 && angle <= 360) || (angle >= 0 && angle <= 45))
		{
			side = City2017Taxi1TrafficClientManager.Direction.Left;
		}
		else if (angle > 45 && angle <= 135)
		{
			side = City2017Taxi1TrafficClientManager.Direction.Back;
		}
		else if (angle > 135 && angle <= 225)
		{
			side = City2017Taxi1TrafficClientManager.Direction.Right;
		}
		else if (angle > 225 && angle <= 315)
		{
			side = City2017Taxi1TrafficClientManager.Direction.Forward;
		}
		return side;
	}

	/// <summary>
	/// x is used as Atan2's x and the vector's y as its y. Negative results are shifted into [0,
	/// 360), so a direction of (-1, -1) gives -135 and then 225.
	/// </summary>
	public float GetAngleTo(Vector2 this_, Vector2 to)
	{
		Vector2 direction = (to - this_);
		float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
		if (angle < 0)
		{
			angle += 360;
		}
		return angle;
	}

	/// <summary>
	/// Only a Right placement is retried as Left when the client does not face the car. Other
	/// directions stay where they were placed.
	/// </summary>
	public void SetClient(GameObject client, City2017Taxi1TrafficClientManager.Direction direction)
	{
		SetClientOnPosition(client, direction);

		Debug.Log("Client Angle " + GetAngleTo(new Vector2(client.transform.position.x, client.transform.position.z), new Vector2(carBody.transform.position.x, carBody.transform.position.z)));
		if (!ClientLookAtCar(client))
		{
			if (direction == City2017Taxi1TrafficClientManager.Direction.Right)
			{
				SetClientOnPosition(client, City2017Taxi1TrafficClientManager.Direction.Left);
			}
		}
	}

	/// <summary>
	/// Saves the world rotation, turns the client toward the car at its own height, reads the yaw
	/// relative to the detector parent, and restores the rotation. A yaw of 180 to 360 inclusive
	/// counts as facing, for example 270.
	/// </summary>
	private bool ClientLookAtCar(GameObject client)
	{
		var savedAngles = client.transform.eulerAngles;
		client.transform.LookAt(new Vector3(carBody.transform.position.x, client.transform.position.y, carBody.transform.position.z), Vector3.up);
		float angle = client.transform.localEulerAngles.y;
		Debug.Log("ClientLookAtCar :" + angle);
		client.transform.eulerAngles = savedAngles;
		if (angle >= 180f && angle <= 360f)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Position is set in the detector's local space, but rotation is set in world space. Left and
	/// Right mirror each other, and Forward and Back swap the axes. None reparents the client
	/// without moving it.
	/// </summary>
	private void SetClientOnPosition(GameObject client, City2017Taxi1TrafficClientManager.Direction direction)
	{
		Debug.Log("SetClientOnPosition " + direction);
		client.transform.parent = gameObject.transform;
		if (direction == City2017Taxi1TrafficClientManager.Direction.Left)
		{
			client.transform.localPosition = new Vector3(-1.6107f, -0.512f, 0.5133f);
			client.transform.eulerAngles = new Vector3(0f, 270f, 0f);
		}
		else if (direction == City2017Taxi1TrafficClientManager.Direction.Right)
		{
			client.transform.localPosition = new Vector3(1.6107f, -0.512f, -0.5133f);
			client.transform.eulerAngles = new Vector3(0f, 90f, 0f);
		}
		else if (direction == City2017Taxi1TrafficClientManager.Direction.Forward)
		{
			client.transform.localPosition = new Vector3(0.5133f, -0.512f, 1.6107f);
			client.transform.eulerAngles = new Vector3(0f, 0f, 0f);
		}
		else if (direction == City2017Taxi1TrafficClientManager.Direction.Back)
		{
			client.transform.localPosition = new Vector3(-0.5133f, -0.512f, -1.6107f);
			client.transform.eulerAngles = new Vector3(0f, 180f, 0f);
		}
	}

	/// <summary>
	/// Returns null when the requested exit's flag is off, and also for None. Otherwise it returns
	/// the neighbour field, which may itself be unset.
	/// </summary>
	public GameObject GetNextDetector(City2017Taxi1TrafficClientManager.Direction direction)
	{
		if ((direction == City2017Taxi1TrafficClientManager.Direction.Left) && (!left))
		{
			return null;
		}
		if ((direction == City2017Taxi1TrafficClientManager.Direction.Right) && (!right))
		{
			return null;
		}
		if ((direction == City2017Taxi1TrafficClientManager.Direction.Forward) && (!up))
		{
			return null;
		}
		if ((direction == City2017Taxi1TrafficClientManager.Direction.Back) && (!down))
		{
			return null;
		}
		GameObject result = null;
		switch (direction)
		{
			case City2017Taxi1TrafficClientManager.Direction.Left:
				result = leftDetector;
				break;
			case City2017Taxi1TrafficClientManager.Direction.Right:
				result = rightDetector;
				break;
			case City2017Taxi1TrafficClientManager.Direction.Forward:
				result = upDetector;
				break;
			case City2017Taxi1TrafficClientManager.Direction.Back:
				result = downDetector;
				break;
		}
		return result;
	}

	/// <summary>
	/// True only when all four exits are open. FindBestDetector uses this as a spawn filter.
	/// </summary>
	public bool CheckAllDetectors()
	{
		if ((left == true) && (right == true) && (up == true) && (down == true))
		{
			return true;
		}
		return false;
	}

	public bool IsOnGameArea()
	{
		return onGameArea;
	}
}
