/*
 * On any trigger contact, swaps the animated character for its ragdoll, disables its capsule
 * collider and applies a penalty. For a client, engine V2 gives the client punishment and destroys
 * the spot, while otherwise the V1 taxi gameplay is notified. Any other NPC gives the NPC
 * punishment.
 */
using UnityEngine;


public class NPC : MonoBehaviour {

	[SerializeField]
	private GameObject ragDoll;
	private Animator animator;
	[SerializeField]
	private bool isClient;
	public GameObject  spot;
	[SerializeField]
	private City2017TaxiV1Gameplay taxiV1Gameplay;

	void Start () {
		animator = GetComponent <Animator> ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter(Collider other) {
		animator.enabled = false;
		ragDoll.SetActive (true);
		// After 0.02 seconds DeactiveRagdoll moves the ragdoll and its children to layer 31.
		Invoke ("DeactiveRagdoll", 0.02f);

		if (GetComponent <City2017NPC> ()) {
			GetComponent <City2017NPC> ().Death ();
		}
		GetComponent <CapsuleCollider> ().enabled = false;

		if (isClient) {
			
			if (City2017GameSwitch.GameIsEngineV2 ()) {
				City2017GameplayMenager.GivePunishment (City2017Settings.NPC_CLIENT_PUNISHMENT, "ACCIDENT");
				Destroy (spot);
			} else {
				taxiV1Gameplay.ClientIsDead();
			}

		} else {

			City2017GameplayMenager.GivePunishment (City2017Settings.NPC_PUNISHMENT, "ACCIDENT");

		}
	}

	void DeactiveRagdoll() {
		ragDoll.layer = 31;
		Transform[] trans = ragDoll.GetComponentsInChildren<Transform> ();
		foreach (Transform tran in trans) {
			tran.gameObject.layer = 31;
		}
	}

}
