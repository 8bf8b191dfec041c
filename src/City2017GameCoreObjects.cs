/*
 * Holds the active camera in a static field, so any script can set it and read it back without a
 * scene reference.
 */
using UnityEngine;
public class City2017GameCoreObjects : MonoBehaviour {

    private static Camera activeCamera;

    // Use this for initialization
    void Start() {

    }

    public static void SetActiveCamera(Camera cam) {
        activeCamera = cam;
    }

    public static Camera GetActiveCamera() {
        return activeCamera;
    }
}
