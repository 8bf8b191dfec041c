/*
 * Spawns trash on road detectors and caps live trash at three through a static counter, which
 * City2017Trash decrements when it despawns. Each spawn clones the next prefab in trashObjects,
 * parents it to the detector and places it two units to one side.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class City2017TrashMenager : MonoBehaviour {
	private static int trashCount = 0;
	[SerializeField] private Transform[] trashObjects;
	[SerializeField] private GameObject car;

	private static City2017TrashMenager INSTANCE;
	private int trashTypeCount;
	private int trashId = -1;

	void Start () {
		INSTANCE = this;
		trashTypeCount = trashObjects.Length;
	}

	public static void CreateTrash(GameObject detector) {
		if (City2017TrashMenager.trashCount == 3) {
			return;
		}

		City2017TrashMenager.trashCount++;
		INSTANCE.CreateTrashObject (detector);
	}

	public static void DestroyTrash() {
		// Clamps at zero so extra despawns cannot make the count negative.
		City2017TrashMenager.trashCount--;
		if (City2017TrashMenager.trashCount < 0) {
			City2017TrashMenager.trashCount = 0;
		}
	}

	private void CreateTrashObject(GameObject detector) {
		Boolean isFourLine = detector.GetComponentInParent<City2017TrafficLineGenerator>().isFourLine;
		GameObject trash = Instantiate(GetNextTrash());
		trash.transform.parent = detector.transform;

		trash.AddComponent<City2017Trash>();

		// A positive value picks the +2 side and anything else the -2 side, so each is about
		// equally likely.
		float randLine = Random.Range (-100f, 100f);

		if (randLine > 0) {
			if (isFourLine) {
				trash.transform.localPosition = new Vector3 (2f, 0.015f, 0f);
			}
			else {
				trash.transform.localPosition = new Vector3 (2f, 0.015f, 0f);
			}
		} else {
			if (isFourLine) {
				trash.transform.localPosition = new Vector3 (-2f, 0.015f, 0f);
			} else {
				trash.transform.localPosition = new Vector3 (-2f, 0.015f, 0f);
			}
		}

		trash.SetActive (true);
	}

	private GameObject GetNextTrash() {
		// Starting from -1, with three prefabs the index runs 0, 1, 2, 0.
		trashId++;

		if (trashId == trashTypeCount) {
			trashId = 0;
		}
		return trashObjects [trashId].gameObject;
	}

	public static int GetCount() {
		return City2017TrashMenager.trashCount;
	}
}
