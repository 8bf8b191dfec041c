/*
 * Holds the pedestrian supply for all shoulder segments below it. It tracks which shoulder is
 * active and instantiates NPC prefabs in round-robin order, giving each a different texture
 * offset. It also finds the shoulder after a given one. Shoulder managers call SetActiveShoulder
 * and then GetNPC twice when a car enters them.
 */
using UnityEngine;

public class City2017ShoulderNPCManager : MonoBehaviour
{

    [SerializeField] City2017ShoulderManager[] streetObjects;
    [SerializeField] GameObject[] npcObjects;
    int idp = 0;
    [SerializeField] GameObject activeShoulder;
    [SerializeField] GameObject car;

    int manIdp = 0;
    int womanIdp = 0;
    [SerializeField] Vector2[] manTextureOffset;
    [SerializeField] Vector2[] womanTextureOffset;
    City2017ClientMenager clientMenager;

    [SerializeField] City2017GPS gps;

    // Use this for initialization
    void Start () {
        streetObjects = GetComponentsInChildren<City2017ShoulderManager>();
        clientMenager = GetComponent<City2017ClientMenager>();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SetActiveShoulder(GameObject shoulder)
    {
        // Disabling the previous shoulder destroys its two pedestrians, so through this path only
        // one shoulder has live NPCs at a time.
        if(activeShoulder)
        {
            activeShoulder.GetComponent<City2017ShoulderManager>().Disable();
            activeShoulder = null;
        }
        activeShoulder = shoulder;

        GameObject metaPoint = GetMetaPoint(activeShoulder);
    }

    public GameObject GetActiveShoulder()
    {
        return activeShoulder;
    }

    public GameObject GetNPC()
    {
        GameObject go = Instantiate(npcObjects[idp]);

        SkinnedMeshRenderer r = go.GetComponentInChildren<SkinnedMeshRenderer>();
        // Instantiate names the copy after its prefab plus "(Clone)", so only a prefab named Man
        // takes this branch; every other prefab uses the woman offsets.
        if(go.name.Equals("Man(Clone)"))
        {
            r.materials[0].SetTextureOffset("_MainTex", manTextureOffset[manIdp]);
            manIdp++;
            // Both counters wrap after 8, so each offset array needs at least eight entries.
            if(manIdp == 8)
            {
                manIdp = 0;
            }
        } else
        {
            r.materials[0].SetTextureOffset("_MainTex", womanTextureOffset[womanIdp]);
            womanIdp++;
            if (womanIdp == 8)
            {
                womanIdp = 0;
            }
        }
        
        idp++;
        if (idp == npcObjects.Length)
        {
            idp = 0;
        }

        return go;
    }

    public GameObject GetMetaPoint(GameObject startShoulder)
    {

        // A shoulder missing from the list leaves idM at 0. The last index wraps to -1 so the
        // first element follows it. With three shoulders, index 2 returns element 0 and index 0
        // returns element 1.
        int idM = 0;
        for (int i = 0, length = streetObjects.Length; i < length; i++)
        {
            if(startShoulder == streetObjects[i].gameObject)
            {
                idM = i;
                break;
            }
        }

        if(idM >= streetObjects.Length - 1)
        {
            idM = -1;
        }
        

        return streetObjects[idM +1].gameObject;
    }
}
