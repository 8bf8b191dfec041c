/*
 * Handles one roadside shoulder segment. Configure sizes the trigger box from lengthCount. When a
 * car first enters, the segment registers itself as the active shoulder with the parent NPC
 * manager and places one pedestrian at each side anchor. Disable destroys both pedestrians and
 * lets the next entry spawn new ones.
 */
using UnityEngine;

public class City2017ShoulderManager : MonoBehaviour {

    [SerializeField] private float lengthCount;
    [SerializeField] GameObject detector;
    [SerializeField] GameObject right;
    [SerializeField] GameObject left;

    [SerializeField] GameObject rightNPC;
    [SerializeField] GameObject leftNPC;

    [SerializeField] bool isActive;

    // Use this for initialization
    void Start () {
      
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Configure()
    {
        // Each length unit is 15 world units deep. With lengthCount 2 the box is 30×1×30 at local
        // (-15.5, 0, 14.5), so it spans x from -30.5 to -0.5 and z from -0.5 to 29.5.
        detector.transform.localScale = new Vector3(30f, 1f, 15f * lengthCount);
        detector.transform.localPosition = new Vector3(-0.5f - detector.transform.localScale.x / 2f, 0f, -0.5f + detector.transform.localScale.z / 2f);
    }

    public void CarOnTriggerEnter()
    {
        // isActive blocks repeat entries until Disable clears it. SetActiveShoulder runs first
        // because it disables whichever shoulder was active before.
        if(isActive == true)
        {
            return;
        }
        GetComponentInParent<City2017ShoulderNPCManager>().SetActiveShoulder(gameObject);

        isActive = true;
        leftNPC = GetComponentInParent<City2017ShoulderNPCManager>().GetNPC();
        rightNPC = GetComponentInParent<City2017ShoulderNPCManager>().GetNPC();

        leftNPC.transform.parent = left.transform;
        leftNPC.transform.localPosition = Vector3.zero;
        // Each pedestrian gets the box depth minus 1 and a side sign, -1 on the left and +1 on the
        // right.
        leftNPC.GetComponent<City2017NPC>().SetSettings(detector.transform.localScale.z - 1f, -1f);
        leftNPC.SetActive(true);

        rightNPC.transform.parent = right.transform;
        rightNPC.transform.localPosition = Vector3.zero;
        rightNPC.GetComponent<City2017NPC>().SetSettings(detector.transform.localScale.z - 1f, 1f);
        rightNPC.SetActive(true);
    }

    public void CarOnTriggerExit()
    {

    }

    public void Disable()
    {
        if(isActive == false)
        {
            return;
        }
        isActive = false;

        Destroy(leftNPC);
        Destroy(rightNPC);
    }

    public float GetLength()
    {
        return lengthCount * 15f;
    }
}
