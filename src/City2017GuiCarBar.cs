/*
 * A MonoBehaviour whose Start and Update methods both have empty bodies.
 */
using UnityEngine;


public class City2017GuiCarBar : MonoBehaviour {
	void Start() {
	}

	void Update() {
	}
}
