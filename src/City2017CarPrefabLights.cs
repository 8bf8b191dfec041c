/*
 * Holds inspector-assigned references to the car prefab's light objects, grouped into three
 * serializable nested containers. Nothing here switches any of them, since Start and Update are
 * empty; the fields are public so that other components can reach the objects and toggle them.
 */
using UnityEngine;

public class City2017CarPrefabLights : MonoBehaviour
{
    /// <summary>
    /// Inside this class the name Light means the nested container below, not UnityEngine.Light, so
    /// code here that wants the engine's light component must qualify it.
    /// </summary>
    public Light lights;
    public TailLight tailLights;
    public TrunkLight trunkLights;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Six brake-light objects, three per side (L and R), one each for the CRASH, OFF and ON
    /// variants.
    /// </summary>
    [System.Serializable]
    public class TailLight
    {
        [SerializeField]
        public GameObject tailLightBrakeL_CRASH;
        [SerializeField]
        public GameObject tailLightBrakeL_OFF;
        [SerializeField]
        public GameObject tailLightBrakeL_ON;
        [SerializeField]
        public GameObject tailLightBrakeR_CRASH;
        [SerializeField]
        public GameObject tailLightBrakeR_OFF;
        [SerializeField]
        public GameObject tailLightBrakeR_ON;
    }
    /// <summary>
    /// Twelve trunk-light objects: a brake and a reverse (Rev) light for each side, each with
    /// CRASH, OFF and ON variants.
    /// </summary>
    [System.Serializable]
    public class TrunkLight
    {
        [SerializeField]
        public GameObject trunkLightBrakeL_CRASH;
        [SerializeField]
        public GameObject trunkLightBrakeL_OFF;
        [SerializeField]
        public GameObject trunkLightBrakeL_ON;
        [SerializeField]
        public GameObject trunkLightBrakeR_CRASH;
        [SerializeField]
        public GameObject trunkLightBrakeR_OFF;
        [SerializeField]
        public GameObject trunkLightBrakeR_ON;
        [SerializeField]
        public GameObject trunkLightRevL_CRASH;
        [SerializeField]
        public GameObject trunkLightRevL_OFF;
        [SerializeField]
        public GameObject trunkLightRevL_ON;
        [SerializeField]
        public GameObject trunkLightRevR_CRASH;
        [SerializeField]
        public GameObject trunkLightRevR_OFF;
        [SerializeField]
        public GameObject trunkLightRevR_ON;
    }

    /// <summary>
    /// Top and third light objects, each with an ON and an OFF variant.
    /// </summary>
    [System.Serializable]
    public class Light{
        [SerializeField]
        public GameObject topLightON;
        [SerializeField]
        public GameObject topLightOFF;
        [SerializeField]
        public GameObject thirdLightON;
        [SerializeField]
        public GameObject thirdLightOFF;
    }
}
