/*
 * An empty component whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class City2017TaxiCar : MonoBehaviour {


	private void Start () 
	{
	}
	
	private void Update () 
	{
	}
}
