using UnityEngine;

/// <summary>
/// Keeps the shoulder set through SetShoulder; this class reads neither stored field.
/// </summary>
public class City2017ClientGenerator : MonoBehaviour
{
    [SerializeField]
    GameObject activeShoulder;
    [SerializeField]
    GameObject antonio;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetShoulder(GameObject shoulder)
    {
        activeShoulder = shoulder;
    }
}
