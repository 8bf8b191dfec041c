using UnityEngine;

public class City2017Settings : MonoBehaviour {

    /// <summary>
    /// Shared static tuning values; any script can change them while the game runs, since they are
    /// not constants.
    /// </summary>
    public static float FUEL_PRICE = 3f;
    public static float NPC_PUNISHMENT = 500f;
    public static float NPC_CLIENT_PUNISHMENT = 500f;
    public static float SPEED_LIMIT = 60f;
    public static float SPEED_MAX = 100f;
    public static float SPEED_MAX_NITRO = 150f;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
