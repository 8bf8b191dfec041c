/*
 * Spawns one NPC car here when the player collider named CarViewCollider enters this trigger.
 * CreateNPCar refuses while this spawn holds a car, when StreetSettings reports no room or when
 * the street is at its cap. Otherwise it counts the car on both counters, creates it as a child
 * and links its StreetNPC back to this spawn. DestroyNPCar undoes each step.
 */
using SWS;
using UnityEngine;

public class NPCStreetSpawn : MonoBehaviour {

    public NPCStreet street;

    public int spawnPointId;
    public PathManager pathContainer;
    public GameObject playerCar;
    public GameObject npCarPrefab;

    public bool reverse;

    public int childCount;

    private GameObject npCar;

    private string playerColliderName = "CarViewCollider";

    // Use this for initialization
    void Start () {
		
	}

	void Update () {
		
	}

    private void OnTriggerEnter(Collider other) {
        if (other.name == playerColliderName)
            CreateNPCar();
    }

    /// <summary>
    /// Spawns an NPC car on the street
    /// </summary>
    public void CreateNPCar() {

        // childCount is only 0 or 1 here, and DestroyNPCar sets it back to 0.
        if (childCount != 0)
            return;

        if (!StreetSettings.CheckEmptyCar())
            return;

        if (!street.CheckEmptyNPC())
            return;

        street.AddNPC();
        childCount++;

        npCar = Instantiate (npCarPrefab);
        npCar.transform.parent = this.transform;
        npCar.transform.position = this.transform.position;
        npCar.GetComponent<StreetNPC> ().spawnPointId = spawnPointId;
        npCar.GetComponent<StreetNPC> ().spawn = this;
        npCar.GetComponent<StreetNPC> ().pathContainer = pathContainer;
        npCar.GetComponent<StreetNPC> ().playerCar = playerCar;
        npCar.GetComponent<StreetNPC> ().reverse = reverse;
        npCar.SetActive (true);

        StreetSettings.AddCar ();
    }

    public void DestroyNPCar() {

        // Both counters drop on every call whether or not a car exists, so each call must pair
        // with one successful CreateNPCar.
        Destroy(npCar);

        npCar = null;
        childCount = 0;
        
        StreetSettings.DestroyCar ();

        street.DestroyNPC ();
    }
}
