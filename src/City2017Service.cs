/*
 * Runs one garage service spot that a car parks on and is later released from. Start puts the door
 * in its open pose and sets status to CarOut. CarOnSpot locks the car into the service, hides the
 * spot and glides the outside camera to this garage's anchors. It then closes the door after a
 * delay. StartRepair reverses this: it opens the door, shows the spot again, moves the car to the
 * exit transform, snaps the camera back to its start values and sets status to CarOut. Show and
 * Hide toggle the spot's car detector and GPS pin.
 */
using UnityEngine;
using DG.Tweening;

public class City2017Service : MonoBehaviour {
    [SerializeField] GameObject car;
    [SerializeField] GameObject spot;
    [SerializeField] GameObject sound;
    [SerializeField] GameObject door;
    [SerializeField] Transform cameraOutTarget;
    [SerializeField] Transform cameraOutPosition;
    [SerializeField] Transform cameraOutTargetObject;
    [SerializeField] Transform cameraOutPositionObject;
    [SerializeField] Transform carExitTarget;
    City2017ServiceStatus status;
    bool cameraInside;
        
    // Use this for initialization
    void Start () {
        status = City2017ServiceStatus.CarOut;
        // Starts in the same pose OpenDoor tweens to (85° about x, local z -1), so the first
        // arriving car finds the door open.
        door.transform.localEulerAngles = new Vector3(85, 0, 0);
        door.transform.localPosition = new Vector3(0.16f, 6.54f, -1f);
    }
	
	// Update is called once per frame
	void Update () {
	}

    public void CarOnSpot()
    {
        Debug.Log("CarOnSpot");
        // The answer is kept in cameraInside, and when it is true the camera manager switches to
        // its next camera before the service sequence begins.
        cameraInside = City2017CameraMenager.CameraInside();
        if (cameraInside)
        {
            City2017CameraMenager.SetNextCamera();
        }
        City2017GameCore.StartCarService(this);
        City2017GameplayMenager.BlockCar();
        car.GetComponentInChildren<City2017CarLights>().BreakOFF();
        car.GetComponentInChildren<City2017CarLights>().BackOFF();
        spot.SetActive(false);
        status = City2017ServiceStatus.CarIn;
        // Both helper transforms start at the camera's current outside target and position and
        // tween over 1 s to this garage's anchors. The OnUpdate callback copies them back into the
        // camera manager each tween step, so the view glides instead of jumping.
        cameraOutTargetObject.position = City2017CameraMenager.GetCameraOutTarget(false);
        cameraOutPositionObject.position = City2017CameraMenager.GetCameraOutPosition(false);
        cameraOutTargetObject.DOMove(cameraOutTarget.position, 1f, false);
        cameraOutPositionObject.DOMove(cameraOutPosition.position, 1f, false).OnUpdate(UpdateCameraPosition);
        // Fires at 1.3 s, after the 1 s camera move has finished. Invoke finds the method by its
        // name string, so renaming CloseDoor silently stops the door from closing.
        Invoke("CloseDoor", 1.3f);
    }

    public void UpdateCameraPosition()
    {
        City2017CameraMenager.SetCameraOutTarget(cameraOutTargetObject.position, false);
        City2017CameraMenager.SetCameraOutPosition(cameraOutPositionObject.position, false);
    }

    public void OpenDoor()
    {
        door.transform.DOLocalRotate(new Vector3(85, 0, 0), 2f);
        door.transform.DOLocalMoveZ(-1f, 2f);
    }

    public void CloseDoor()
    {
        door.transform.DOLocalRotate(new Vector3(0, 0, 0), 2f);
        door.transform.DOLocalMoveZ(-5.5f, 2f);
        City2017SoundManager.PlayGarageDoor();
    }

    public void StartRepair()
    {
        OpenDoor();
        spot.SetActive(true);
        // The car is placed at the exit transform's position and rotation directly, not driven
        // out.
        car.transform.position = carExitTarget.position;
        car.transform.eulerAngles = carExitTarget.eulerAngles;
        // Restores the camera manager's stored start values for the outside view, then
        // FastOutCameraUpdate is called.
        City2017CameraMenager.SetCameraOutTarget(City2017CameraMenager.GetCameraOutTargetStart(false), false);
        City2017CameraMenager.SetCameraOutPosition(City2017CameraMenager.GetCameraOutPositionStart(false), false);
        City2017CameraMenager.FastOutCameraUpdate();
        status = City2017ServiceStatus.CarOut;
    }

    public void Show()
    {
        
        // The true argument lets GetComponentInChildren find the detector and pin while their
        // objects are inactive; without it Show could never find them once hidden.
        GetComponentInChildren<City2017PassengerCarDetectior>(true).gameObject.SetActive(true);
        GetComponentInChildren<City2017GPSPin>(true).gameObject.SetActive(true);
    }

    public void Hide()
    {
        GetComponentInChildren<City2017PassengerCarDetectior>(true).gameObject.SetActive(false);
        GetComponentInChildren<City2017GPSPin>(true).gameObject.SetActive(false);
    }
}
