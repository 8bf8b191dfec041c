/*
 * An empty MonoBehaviour; the DOTween namespace is imported but unused.
 */
using UnityEngine;
using DG.Tweening;

public class City2018TrafficCrossCore : MonoBehaviour {

    void Start () {
    }
	
	void Update () {
		
	}
}
