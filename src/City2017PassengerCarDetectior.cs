/*
 * Watches a parking spot for a car that comes to rest in it, then starts the spot's action once. A
 * trigger collider marks the car as in the spot and hides the pin. FixedUpdate then counts fixed
 * steps in which the car is slow and lined up with the spot. On the tenth step it fires: at a
 * target spot the passenger gets out, otherwise the parent passenger, fuel pump or service
 * component is started according to the detector type. After firing nothing more happens until the
 * car leaves the trigger, which resets the count and shows the pin again.
 */
using DG.Tweening;
using UnityEngine;

public class City2017PassengerCarDetectior : MonoBehaviour
{
    [SerializeField]
    CarDetectorType type;
    /// <summary>
    /// Set from the entering collider's parents on trigger enter and cleared on exit; read only
    /// while carInSpot is true.
    /// </summary>
    VehicleControl car;
    public bool carInSpot;
    [SerializeField]
    bool carIsStop;
    [SerializeField]
    int carStopCount;
    bool isTargetSpot;
    [SerializeField]
    public GameObject pin;
    [SerializeField]
    public GameObject gpsPin;
    [SerializeField]
    float carAngle;

    void Start ()
    {
        pin.transform.localScale = Vector3.zero;
        // The pin grows from zero to twice its size over 0.75 s when the spot starts.
        pin.transform.DOScale(new Vector3(2,2,2), 0.75f).SetEase(Ease.Linear);
	}

    void Update ()
    {

    }

    void FixedUpdate()
    {
        // While the car status is NoFuel, the step returns before touching the count or the flags.
        if (City2017CarSettings.GetCarStatus() == CarStatus.NoFuel ||
            (City2017CarSettings.GetCarStatus() == CarStatus.Broken &&
            City2017CarSettings.GetCarStatus() != CarStatus.Broken))
        {
            return;
        }
        // Once the action has fired, further steps do nothing until the car leaves and the else
        // branch clears carIsStop.
        if (carInSpot && carIsStop)
        {
            return;
        }
        if (carInSpot)
        {
            float speed = car.GetSpeed();
            // A step at speed 0.5 or more leaves the count unchanged rather than resetting it;
            // only a slow step with a bad angle resets it.
            if(speed < 0.5f)
            {
                // Angle in degrees between the spot's rotation and the car's; under 20 counts as
                // parked straight.
                float _angle = Quaternion.Angle(transform.rotation, car.transform.rotation);
                if(_angle < 20)
                {
                    carStopCount += 1;
                }
                else
                {
                    carStopCount = 0;
                }
                carAngle = _angle;
                // The count must equal exactly 10, so the action fires on the tenth slow, aligned
                // step; carIsStop then blocks any further counting.
                if (carStopCount == 10 && _angle < 20)
                {
                    carIsStop = true;
                    carInSpot = true;
                    // A target spot takes priority over the detector type: the passenger gets out
                    // whatever type is set.
                    if (isTargetSpot)
                    {
                        City2017CarSettings.SetCarSpotStatus(CarStatus.Pause);
                        GetOutOfTheCar();                            
                    }
                    else
                    {
                        if (type == CarDetectorType.Passenger)
                        {
                            City2017CarSettings.SetCarSpotStatus(CarStatus.Pause);
                            GoToCar();
                        }
                        if (type == CarDetectorType.Fuel)
                        {
                            StartPomp();
                        }
                        if (type == CarDetectorType.Service)
                        {
                            StartService();
                        }
                    }
                }
            }
        }
        else
        {
            carIsStop = false;
            carStopCount = 0;
        }

    }

    void GoToCar()
    {
        Debug.Log("GoToCar");
        // Each helper looks up its component on a parent object at call time, so the detector must
        // sit under that object.
        GetComponentInParent<City2017Passenger>().GoToCar();
    }
    void StartPomp()
    {
        Debug.Log("StartPomp");
        GetComponentInParent<City2017FuelPump>().CarOnSpot();
    }
    void StartService()
    {
        Debug.Log("StartService");
        GetComponentInParent<City2017Service>().CarOnSpot();
    }
    void GetOutOfTheCar()
    {
        Debug.Log("GetOutOfTheCar");
        GetComponentInParent<City2017Passenger>().GetOutOfTheCar();
    }

    void OnTriggerEnter(Collider other)
    {
        // Only the first entry counts while the spot is empty; colliders entering meanwhile are
        // ignored.
        if (!carInSpot)
        {
            car = other.gameObject.GetComponentInParent<VehicleControl>();
            carInSpot = true;
            pin.transform.DOScale(new Vector3(0, 0, 0), 0.15f).SetEase(Ease.Linear);
        }
    }

    void OnTriggerExit(Collider other)
    {
        // Any collider leaving while the spot is occupied clears the car and shows the pin again.
        if (carInSpot)
        {
            car = null;
            carInSpot = false;
            pin.transform.DOScale(new Vector3(2, 2, 2), 0.25f).SetEase(Ease.Linear);
        }

    }

    public void SetTargetSpot(bool isTarget)
    {
        isTargetSpot = isTarget;
        // Passing false stores the flag but leaves gpsPin as it is; the pin is only ever switched
        // on here.
        if (isTargetSpot)
        {
            if (gpsPin)
            {
                gpsPin.SetActive(true);
            }
        }
    }   

}
