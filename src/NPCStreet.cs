/*
 * Lays out evenly spaced spawn points along a Bezier path and caps how many NPC cars the street
 * holds at once. Start derives spawnCount from the path's point count and pathDetail.
 * CreateSpawnPoints then creates one spawn object per step and links each back to this street.
 * Spawns call AddNPC and DestroyNPC to keep count, and CheckEmptyNPC allows a new car while count
 * is below maxCars.
 */
using SWS;
using UnityEngine;

public class NPCStreet : MonoBehaviour {

    public PathManager pathContainer;
    public GameObject spawnPrefab;

    public int maxCars = 1;

    public bool reverse;
    private int spawnCount;
    private float pathDetail;

    public int count;

    // Use this for initialization
    void Start ()
    {
        // For any other PathManager, spawnCount stays 0 and no spawn points are made.
        if (pathContainer is BezierPathManager) {

            BezierPathManager pathManager = pathContainer as BezierPathManager;
            pathDetail = pathManager.pathDetail;
            spawnCount = (int)(pathContainer.GetPathPoints(false).Length / (pathDetail * 10));
        }


        CreateSpawnPoints();

    }

	void Update () {
		
	}

    private void CreateSpawnPoints() {

        Vector3[] pathPoints = pathContainer.GetPathPoints(false);
        int pathIndex;
        for (int i = 0; i < spawnCount; i++) {
            // Spawns use the same spacing that spawnCount divided by: with 200 points and
            // pathDetail 1 there are 20 spawns, one at every 10th point.
            pathIndex = (int)(i * (10 * pathDetail));
            var spawnPoint = Instantiate (spawnPrefab);
            spawnPoint.name = "Spawn point " + (i + 1);
            spawnPoint.GetComponent<NPCStreetSpawn> ().street = this;
            spawnPoint.GetComponent<NPCStreetSpawn> ().pathContainer = pathContainer;
            spawnPoint.GetComponent<NPCStreetSpawn> ().spawnPointId = i;
            spawnPoint.GetComponent<NPCStreetSpawn> ().reverse = reverse;
            spawnPoint.transform.position = pathPoints [pathIndex];
            spawnPoint.transform.parent = transform;
            spawnPoint.SetActive (true);
        }  
    }

    public void AddNPC() {
        count++;
    }

    public void DestroyNPC() {
        count--;
    }

    public bool CheckEmptyNPC() {
        if (count >= maxCars)
            return false;
        
        return true;
    }
}
