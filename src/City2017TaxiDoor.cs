/*
 * Swings a door about its local Y axis with DOTween, keeping the X and Z angles. The door is
 * hidden entirely in the Bus_1 game.
 */
using UnityEngine;
using DG.Tweening;

public class City2017TaxiDoor : MonoBehaviour {
	[SerializeField]
	private GameObject door;

	private void Start ()
	{
		if (City2017EngineSettings.GetGameName() == GameName.Bus_1)
		{
			door.SetActive(false);
		}
	}

	public void Open(float delay)
	{
		// Turns the door to local yaw 300 over 0.5 seconds after the given delay.
		door.transform.DOLocalRotate(new Vector3(door.transform.localEulerAngles.x,300f, door.transform.localEulerAngles.z),0.5f).SetDelay(delay);
	}

	public void Close(float delay)
	{
		door.transform.DOLocalRotate(new Vector3(door.transform.localEulerAngles.x, 0f, door.transform.localEulerAngles.z), 0.7f).SetDelay(delay);
	}

	/// <summary>
	/// Allows the door to be swapped at runtime and applies the same Bus_1 hiding as Start.
	/// </summary>
	public void SetDoor(GameObject doorObject)
	{
		door = doorObject;
		if (City2017EngineSettings.GetGameName() == GameName.Bus_1)
		{
			door.SetActive(false);
		}
	}

}
