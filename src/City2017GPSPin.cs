/*
 * Places a map pin at a height chosen by its type and keeps it turned like the map camera. Start
 * takes the camera from City2017GPSCamera when none is assigned. It then sets y from 1 for def up
 * to 6 for client, keeping x and z. FixedUpdate copies the camera's rotation every physics step.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class City2017GPSPin : MonoBehaviour {
    public enum PinType { def, gasStation, mechanicStation, shop, home, client }

    [SerializeField]
    private GameObject cameraObject;

    [SerializeField]
    private GameObject gpsCube;

    [SerializeField]
    private GameObject prew;

    [SerializeField]
    private GameObject arrow;

    [SerializeField]
    private PinType type;

    // Use this for initialization
    void Start() {
        // This fallback needs City2017GPSCamera's Start to have run first, or GetCamera has no
        // instance to read.
        if (cameraObject == null) {
            cameraObject = City2017GPSCamera.GetCamera();
        }

        // The default branch, with y 0, runs only for a value outside the six named members.
        switch (type) {
            case PinType.def:
                transform.position = new Vector3(transform.position.x, 1, transform.position.z);
                break;
            case PinType.gasStation:
                transform.position = new Vector3(transform.position.x, 2, transform.position.z);
                break;
            case PinType.mechanicStation:
                transform.position = new Vector3(transform.position.x, 3, transform.position.z);
                break;
            case PinType.shop:
                transform.position = new Vector3(transform.position.x, 4, transform.position.z);
                break;
            case PinType.home:
                transform.position = new Vector3(transform.position.x, 5, transform.position.z);
                break;
            case PinType.client:
                transform.position = new Vector3(transform.position.x, 6, transform.position.z);
                break;
            default:
                transform.position = new Vector3(transform.position.x, 0, transform.position.z);
                break;
        }
    }

    void FixedUpdate() {
        transform.eulerAngles = cameraObject.transform.eulerAngles;
    }
}
