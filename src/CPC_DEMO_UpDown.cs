using UnityEngine;

/// <summary>
/// Bobs the object by a sine wave around the position saved in Start.
/// </summary>
public class CPC_DEMO_UpDown : MonoBehaviour {

	private Vector3 startPos;

	/// <summary>
	/// Peak offset above and below the start position; speed multiplies Time.time inside the sine.
	/// </summary>
	public float height;
	public float speed;

	void Start () {

		//Save start position
		startPos = transform.position;

		
	}
	
	// Update is called once per frame
	void Update () {

		//Sin movement up and down
		transform.position = startPos + Vector3.up * height * Mathf.Sin(Time.time * speed);
		
	}
}
