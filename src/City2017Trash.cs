/*
 * Destroys this trash once it is over 160 units from the player, decrementing the manager's count.
 */
using UnityEngine;

public class City2017Trash : MonoBehaviour {
	void Start () {
		
	}

	void FixedUpdate () {
		float playerDistance = Vector3.Distance (transform.position, City2017TrafficManager.player.transform.position);

		if (playerDistance > 160.0f) {
			City2017TrashMenager.DestroyTrash ();
			Destroy (gameObject);
		}
	}
}
