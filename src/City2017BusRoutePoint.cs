/*
 * Places a client object at one side of a stop. SetClient parents the client to this stop, then
 * copies the local position of the left or right marker. The client faces 180 degrees for Left and
 * 0 for Right. GetLeftPosition and GetRightPosition return the markers' world positions, for
 * example for route gizmos.
 */
using UnityEngine;

public class City2017BusRoutePoint : MonoBehaviour {

    [SerializeField]
    private Transform leftPosition;
    [SerializeField]
    private Transform rightPosition;

	// Use this for initialization
	void Start () {
		
	}

    public void SetClient(GameObject client, City2017BusRoutePointDirection direction)
    {
        
        SetClientOnPosition(client, direction);
    }

    private void SetClientOnPosition(GameObject client, City2017BusRoutePointDirection direction)
    {
        Debug.Log("SetClientOnPosition " + direction);
        client.transform.parent = this.gameObject.transform;
        UpdateClientRotation(client, direction);
    }

    private void UpdateClientRotation(GameObject client, City2017BusRoutePointDirection direction)
    {
        // For any other direction value, the client keeps the pose it had right after parenting.
        if (direction == City2017BusRoutePointDirection.Left)
        {
            // The client is now a child of this stop, so copying the marker's localPosition puts
            // the two in the same place when the marker is a direct child of the stop.
            client.transform.localPosition = leftPosition.localPosition;
            client.transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        else if (direction == City2017BusRoutePointDirection.Right)
        {
            client.transform.localPosition = rightPosition.localPosition;
            client.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
    }

    public Vector3 GetLeftPosition()
    {
        return leftPosition.position;
    }

    public Vector3 GetRightPosition()
    {
        return rightPosition.position;
    }

}
