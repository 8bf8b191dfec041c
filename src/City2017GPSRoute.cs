/*
 * Computes navigation mesh paths from the car and shows them as a line on the map. While active,
 * Update recomputes the path to the target each frame and lifts every corner to height 60. It also
 * swaps the first corner for the car's own position. The static distance helpers reuse the same
 * path object, so calling them overwrites the route that GetRoute returns.
 */
using UnityEngine;
using UnityEngine.AI;

public class City2017GPSRoute : MonoBehaviour {

    public Transform car;
    public Transform target;

    private NavMeshPath path;
    private float elapsed = 0.0f;
    [SerializeField]
    private bool isActive;

    [SerializeField]
    private GameObject noSignal;

    private static City2017GPSRoute INSTANCE;

    // Use this for initialization
    void Start() {
        INSTANCE = this;
        path = new NavMeshPath();
        elapsed = 0.0f;
    }

    // Update is called once per frame
    void Update() {
        if (!isActive) {
            return;
        }
        elapsed += Time.deltaTime;
        NavMesh.CalculatePath(car.position, target.position, NavMesh.AllAreas, path);
        LineRenderer lineRenderer = GetComponentInChildren<LineRenderer>();
        lineRenderer.positionCount = path.corners.Length;
        for (int i = 0; i < path.corners.Length; i++) {
            lineRenderer.SetPosition(i, new Vector3(path.corners[i].x, 60, path.corners[i].z));
        }
        // With one corner or none there is no route to draw, so the no-signal marker is shown
        // instead.
        if (path.corners.Length > 1) {
            noSignal.SetActive(false);
            lineRenderer.SetPosition(0, new Vector3(car.position.x, 60, car.position.z));
        } else {
            noSignal.SetActive(true);
        }
    }

    public void SetTarget(Vector3 targetPosition) {
        target.transform.position = targetPosition;
        isActive = true;
    }

    public void Deactive() {
        isActive = false;
        noSignal.SetActive(false);
        LineRenderer lineRenderer = GetComponentInChildren<LineRenderer>();
        lineRenderer.positionCount = 0;
    }

    public static float GetDistance() {
        float distance = 0f;
        NavMesh.CalculatePath(INSTANCE.car.position, INSTANCE.target.position, NavMesh.AllAreas, INSTANCE.path);
        // Length is the sum of the straight segments between successive corners. An invalid path,
        // or one with fewer than two corners, yields 0. Example: corners (0,0,0), (30,0,0) and
        // (30,0,40) give 30 + 40 = 70.
        if (INSTANCE.path.status != NavMeshPathStatus.PathInvalid && INSTANCE.path.corners.Length > 1) {
            for (int i = 1; i < INSTANCE.path.corners.Length; i++) {
                distance += Vector3.Distance(INSTANCE.path.corners[i - 1], INSTANCE.path.corners[i]);
            }
        }
        Debug.Log("GetDistance :" + distance + " INSTANCE.target.position: " + INSTANCE.target.position + " INSTANCE.car.position: " + INSTANCE.car.position);
        return distance;
    }


    public static float CheckDistance(Vector3 targetPosition) {
        float distance = 0f;
        // Unlike GetDistance, this measures to any position without moving the target, though it
        // still replaces the shared path.
        NavMesh.CalculatePath(INSTANCE.car.position, targetPosition, NavMesh.AllAreas, INSTANCE.path);
        if (INSTANCE.path.status != NavMeshPathStatus.PathInvalid && INSTANCE.path.corners.Length > 1) {
            for (int i = 1; i < INSTANCE.path.corners.Length; i++) {
                distance += Vector3.Distance(INSTANCE.path.corners[i - 1], INSTANCE.path.corners[i]);
            }
        }
        Debug.Log("CheckDistance :" + distance + " INSTANCE.target.position: " + INSTANCE.target.position + " targetPosition " + targetPosition + " INSTANCE.car.position: " + INSTANCE.car.position);
        return distance;
    }

    public static Vector3[] GetRoute() {
        return INSTANCE.path.corners;
    }
}
