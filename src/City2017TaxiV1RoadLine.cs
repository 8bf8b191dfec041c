/*
 * Draws a navigation route from the car to a target as a line flattened onto the road, and keeps a
 * direction arrow pointed along it. While active, FixedUpdate recomputes a NavMesh path every
 * physics step into one shared NavMeshPath, which GetDistance, CheckDistance and GetRoute also
 * reuse, so each call replaces the corners the others see. Start must run first, since it sets the
 * static instance, creates the path and finds the child LineRenderer.
 */
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;

public class City2017TaxiV1RoadLine : MonoBehaviour {
	public Transform car;
	public Transform target;
	public Vector3 lastPoint;
	private NavMeshPath path;
	private float elapsed = 0.0f;

	[SerializeField] private bool isActive;
	[SerializeField] City2017Taxi1TrafficClientManager trafficClientManager;

	[SerializeField] City2017TaxiV1Arrow arrow;
	private static City2017TaxiV1RoadLine INSTANCE;

	void Start () {
		INSTANCE = this;
		path = new NavMeshPath ();
		elapsed = 0.0f;
		lineRenderer = GetComponentInChildren<LineRenderer> ();
	}

	private LineRenderer lineRenderer;

	void FixedUpdate () {
		if (!isActive) {
			return;
		}
		elapsed += Time.deltaTime;
		if (elapsed > 0.25f) {
			elapsed = 0.0f;
		}
		DrawLine ();
	}

	private void DrawLine() {
		// Builds the line from the path corners flattened to height 0.1, skipping any corner equal
		// to the one before it. Example: corners (0,0,0), (0,0.5,0), (5,0,0) flatten to (0,0.1,0),
		// (0,0.1,0), (5,0.1,0), which gives two points.
		NavMesh.CalculatePath (car.position, target.position, NavMesh.AllAreas, path);

		lineRenderer.positionCount = path.corners.Length;
		int j = 0;
		Vector3 lastPointRoad = new Vector3 (0.0f, 0.0f, 0.0f);
		for(int i = 0; i < path.corners.Length; i++) {

			Vector3 roadPoint = new Vector3 (path.corners[i].x, 0.1f, path.corners[i].z);
			float dd = Vector3.Distance (roadPoint, car.position);
			if (roadPoint != lastPointRoad) {
				lineRenderer.SetPosition(j, roadPoint);
				j++;
			}
			lastPointRoad = roadPoint;
		}

		// Trims the slots left unused after skipping duplicate corners.
		lineRenderer.positionCount = j;

		// With two or more line points the first becomes the car's own flattened position, and
		// the arrow aims at the next point rather than the final target.
		if (lineRenderer.positionCount > 1) {
			lineRenderer.SetPosition (0, new Vector3 (car.position.x, 0.1f, car.position.z));
			SetArrowTarget (lineRenderer.GetPosition (1));
		} else {
			SetArrowTarget (target.position);
		}

		// The final point becomes lastPoint, set by SetLineTargetPosition, not the flattened last
		// corner.
		if (path.corners.Length > 0) {
			lineRenderer.SetPosition (lineRenderer.positionCount - 1, lastPoint);
		}
	}

	public void SetArrowTarget(Vector3 target) {
		arrow.SetTargetPosition (target);
	}

	/// <summary>
	/// Draws once right away so the line appears before the next physics step.
	/// </summary>
	public void Active() {
		DrawLine ();
		isActive = true;
		arrow.Active ();
	}
	
	public void Deactive() {
		isActive = false;

		GetComponentInChildren<LineRenderer> ().positionCount = 0;

		arrow.Deactive ();
	}

	/// <summary>
	/// Sums the segment lengths between consecutive corners, giving 0 with fewer than two corners.
	/// A zero result is retried from the nearest detector of the traffic client manager, raised or
	/// lowered to the target's height.
	/// </summary>
	public float GetDistance() {
		float lng = 0.0f;

		NavMesh.CalculatePath (car.position, target.position, NavMesh.AllAreas, path);
		if (path.corners.Length > 1) {
			for (int i = 1; i < path.corners.Length; i++) {
				lng += Vector3.Distance (path.corners [i - 1], path.corners [i]);
			}
		}

		Debug.LogWarning ("GetDistance " + target.position + " lng: " + lng);

		if (lng == 0.0f) {
			GameObject nearestDetector = trafficClientManager.FindNearestDetector ().gameObject;
			Vector3 firstMarkPosition = new Vector3 (nearestDetector.transform.position.x, target.position.y, nearestDetector.transform.position.z);

			NavMesh.CalculatePath (firstMarkPosition, target.position, NavMesh.AllAreas, path);
			if (path.corners.Length > 1) {
				for (int i = 1; i < path.corners.Length; i++) {
					lng += Vector3.Distance (path.corners [i - 1], path.corners [i]);
				}
			}
			Debug.LogWarning ("GetDistance Fixed " + target.position + " lng: " + lng + " nearestDetector: " + nearestDetector.name + "");
		}

		return lng;
	}

	/// <summary>
	/// Unlike GetDistance, this returns 0 for an invalid path and has no fallback.
	/// </summary>
	public static float CheckDistance(Vector3 targetPosition) {
		float lng = 0.0f;

		NavMesh.CalculatePath (INSTANCE.car.position, targetPosition, NavMesh.AllAreas, INSTANCE.path);

		if (INSTANCE.path.status != NavMeshPathStatus.PathInvalid) {
			if (INSTANCE.path.corners.Length > 1) {
				for (int i = 1; i < INSTANCE.path.corners.Length; i++) {
					lng += Vector3.Distance (INSTANCE.path.corners [i - 1], INSTANCE.path.corners [i]);
				}
			}
		}

		Debug.Log ("CheckDistance :" + lng + " INSTANCE.target.position: " + INSTANCE.target.position + " targetPosition " + targetPosition + " INSTANCE.car.position: " + INSTANCE.car.position);
		return lng;
	}

	public static Vector3[] GetRoute() {
		return INSTANCE.path.corners;
	}

	private void SetTarget(Vector3 targetPosition) {
		target.transform.position = targetPosition;
		isActive = true;
	}

	public void SetTargetPosition(Vector3 targetPosition) {
		target.transform.position = new Vector3 (targetPosition.x, 0.2f, targetPosition.z);
	}

	/// <summary>
	/// Changes only the drawn end point, not the target the path is calculated to.
	/// </summary>
	public void SetLineTargetPosition(Vector3 targetPosition) {
		lastPoint = targetPosition;
	}
}
