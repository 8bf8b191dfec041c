using UnityEngine;

/// <summary>
/// A trigger on a v2 street. When the player's car passes it, it becomes the respawn point and
/// may get a waiting client, a bonus and trash. It also holds the client whose ride ends here.
/// </summary>
public class City2017TrafficDetector : MonoBehaviour
{
    /// <summary>
    /// The client standing at this detector, waiting or at the end of a ride.
    /// </summary>
    public GameObject activeClient;

    private void OnTriggerEnter(Collider other)
    {
        if (!other.GetComponentInParent<VehicleControl>())
        {
            return;
        }
        Debug.Log("City2017TrafficDetector car enter: " + gameObject.name);
        // The new client is stored first, so a detector holding one is never kept as the respawn
        // point.
        if (City2017ClientMenager.CreateWaitingClient(gameObject))
        {
            City2017Passenger client = GetComponentInChildren<City2017Passenger>();
            if (client)
            {
                activeClient = client.gameObject;
            }
        }
        City2017CarRespawn.SetLastStreetDetector(this);
        City2017BonusMenager.CreateBonus(gameObject);
        City2017TrashMenager.CreateTrash(gameObject);
    }

    /// <summary>
    /// Puts the riding client on the near side, as City2017ClientMenager does for a waiting one.
    /// </summary>
    public void SetClientMeta(GameObject client)
    {
        Debug.Log("SetClientMeta: " + gameObject.name);
        // The pickup detector is free again once its client has left.
        City2017TrafficDetector pickup = client.GetComponentInParent<City2017TrafficDetector>();
        if (pickup)
        {
            pickup.activeClient = null;
        }
        activeClient = client;
        client.transform.parent = transform;
        if (GetComponentInParent<City2017TrafficLineGenerator>().isFourLine)
        {
            client.transform.localPosition = new Vector3(5.67f, 0.11f, 0f);
        }
        else
        {
            client.transform.localPosition = new Vector3(0.75f, 0.11f, 0f);
        }
        client.transform.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// The corner before the end of the route is where the car comes from. When it lies within 90
    /// degrees of where the client faces, the client crosses to the far side and turns round, so
    /// the car reaches it on its own side of the road.
    /// </summary>
    public void UpdateMetaPosition(Vector3[] route)
    {
        if (!activeClient || route.Length < 2)
        {
            return;
        }
        Transform client = activeClient.transform;
        Vector3 from = route[route.Length - 2];
        Vector3 angles = client.eulerAngles;
        client.LookAt(new Vector3(from.x, client.position.y, from.z), Vector3.up);
        float angle = client.localEulerAngles.y;
        client.eulerAngles = angles;
        Debug.Log("UpdateMetaPosition angle: " + angle);
        if ((Mathf.Abs(angle) <= 90) || (Mathf.Abs(angle) >= 270))
        {
            if (GetComponentInParent<City2017TrafficLineGenerator>().isFourLine)
            {
                client.localPosition = City2017TrafficSettings.TARGET_LEFT_POSITION_4;
            }
            else
            {
                client.localPosition = City2017TrafficSettings.TARGET_LEFT_POSITION_2;
            }
            client.localEulerAngles = new Vector3(0f, 180f, 0f);
        }
    }
}
