/*
 * Chooses the cockpit layout from the current game name when the scene starts. For the taxi or bus
 * game, it moves the camera and this object to the positions set for that game and turns on that
 * cockpit. Any other game name leaves both cockpits and all positions as they were saved in the
 * scene.
 */
using UnityEngine;

public class City2017CarCockpit : MonoBehaviour
{
    [SerializeField]
    private GameObject camera;
    [SerializeField]
    private Vector3 cameraPositionTaxi;
    [SerializeField]
    private Vector3 cameraPositionBus;

    [SerializeField]
    private GameObject taxiCockpit;
    [SerializeField]
    private GameObject busCockpit;
    [SerializeField]
    private Vector3 cockpitPositionTaxi;
    [SerializeField]
    private Vector3 cockpitPositionBus;

    // Start is called before the first frame update
    void Start()
    {
        if (City2017EngineSettings.GetGameName() == GameName.Taxi_1)
        {
            camera.transform.localPosition = cameraPositionTaxi;
            taxiCockpit.SetActive(true);
            transform.localPosition = cockpitPositionTaxi;
        }
        if (City2017EngineSettings.GetGameName() == GameName.Bus_1)
        {
            camera.transform.localPosition = cameraPositionBus;
            busCockpit.SetActive(true);
            transform.localPosition = cockpitPositionBus;
        }
    }
}
