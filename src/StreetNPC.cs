using SWS;
using UnityEngine;

/// <summary>
/// An NPC car on a street: drives along the street's path from its spawn point, forward or in
/// reverse, and gives its slot back to the spawn point at the path's end or when left far behind.
/// </summary>
public class StreetNPC : MonoBehaviour
{
    public int spawnPointId;
    public NPCStreetSpawn spawn;
    public PathManager pathContainer;
    public GameObject playerCar;
    public bool reverse;

    [SerializeField]
    private float speed = 8f;

    private Vector3[] points;
    private int next;
    private bool killed;

    void Start()
    {
        points = pathContainer.GetPathPoints(false);
        // The spawn point sits on the path sample NPCStreet placed it at.
        float pathDetail = 1f;
        if (pathContainer is BezierPathManager)
        {
            pathDetail = (pathContainer as BezierPathManager).pathDetail;
        }
        next = (int)(spawnPointId * (10 * pathDetail)) + (reverse ? -1 : 1);
    }

    void FixedUpdate()
    {
        if (killed)
        {
            return;
        }
        // Like bonuses and trash, a car 160 units from the player is removed. NPCStreet does not
        // set playerCar, so it is whatever the spawn prefab holds.
        if (playerCar && Vector3.Distance(transform.position, playerCar.transform.position) > 160f)
        {
            Kill();
            return;
        }
        float step = speed * Time.deltaTime;
        while (step > 0f && next >= 0 && next < points.Length)
        {
            Vector3 to = points[next] - transform.position;
            if (to.magnitude > step)
            {
                transform.position = transform.position + to.normalized * step;
                step = 0f;
            }
            else
            {
                transform.position = points[next];
                step -= to.magnitude;
                next += reverse ? -1 : 1;
            }
        }
        if (next < 0 || next >= points.Length)
        {
            Kill();
            return;
        }
        transform.LookAt(points[next]);
    }

    /// <summary>
    /// Once only: the spawn point destroys this car and lowers the street counts.
    /// </summary>
    public void Kill()
    {
        if (killed)
        {
            return;
        }
        killed = true;
        Debug.Log("StreetNPC end: " + gameObject.name);
        spawn.DestroyNPCar();
    }
}
