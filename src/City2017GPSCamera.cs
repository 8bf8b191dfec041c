/*
 * Keeps a map camera above the car. Start records the camera's height and its x and z tilt. Each
 * frame the camera then takes the car's x and z position and its heading, while the recorded
 * values stay fixed. GetCamera hands the camera to other scripts through the last started
 * instance.
 */
using UnityEngine;

public class City2017GPSCamera : MonoBehaviour {

    [SerializeField]
    private GameObject car;

    [SerializeField]
    private GameObject camera;
    private Vector3 cameraPosition = new Vector3();
    private Vector3 cameraEulerAngle = new Vector3();

    private static City2017GPSCamera INSTANCE;

    // Use this for initialization
    void Start() {
        INSTANCE = this;
        cameraPosition.y = camera.transform.position.y;
        cameraEulerAngle.x = camera.transform.eulerAngles.x;
        cameraEulerAngle.z = camera.transform.eulerAngles.z;
    }

    // Update is called once per frame
    void Update() {
        cameraPosition.x = car.transform.position.x;
        cameraPosition.z = car.transform.position.z;
        cameraEulerAngle.y = car.transform.eulerAngles.y;
        camera.transform.position = cameraPosition;
        camera.transform.eulerAngles = cameraEulerAngle;
    }

    public static GameObject GetCamera() {
        return INSTANCE.camera;
    }
}
