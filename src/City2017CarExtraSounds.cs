/*
 * Empty behaviour: Start and Update do nothing.
 */
using UnityEngine;

public class City2017CarExtraSounds : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
