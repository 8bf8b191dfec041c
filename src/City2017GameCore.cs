/*
 * Central static hub for one play session. Start registers the instance, loads saved data and
 * caches the car's VehicleControl. The static methods then switch the HUD, engine, 3D phone,
 * clocks and fare counter together for each event: arrival, refuelling, service, breakdowns,
 * repairs and failures. With engine V2, a fare sets a GPS route and prices it by its length, while
 * V1 runs a timed sequence through the taxi gameplay.
 */
using UnityEngine;

public class City2017GameCore : MonoBehaviour {

    [SerializeField]
    private City2017TaxiV1Gameplay taxiV1Gameplay;

    [SerializeField]
    private City2017BusV1Gameplay busV1Gameplay;

    [SerializeField]
    private City2017GUIController guiController;

    [SerializeField]
    private City2017GUI3D gui3D;

    [SerializeField]
    private GameObject hud;
    private City2017GUIHUD guiHUD;

    [SerializeField]
    private City2017Car car;
    private VehicleControl carVC;

    [SerializeField]
    private City2017FuelPump activeFuelPump;

    [SerializeField]
    private City2017ClientMenager clientMenager;


    private static City2017GameCore INSTANCE;
    private static City2017Service serviceObject;

    private bool carIsStop;
    private int carStopCount;

    // Use this for initialization
    void Start() {
        if (!INSTANCE) {
            INSTANCE = this;
        } else {
            // A second instance logs an error and leaves INSTANCE on the first, but it still runs
            // its own setup below.
            Debug.LogError("City2017GameCore INSTANCE ERROR!");
        }
        guiHUD = hud.GetComponent<City2017GUIHUD>();
        City2017DataStore.LoadData();
        carVC = car.GetComponent<VehicleControl>();
    }

    public static void CarOnTarget() {
        INSTANCE.ClientOnTarget();
    }

    public void StartGame() {
        hud.SetActive(true);
    }

    public static void ClientInCar() {
        INSTANCE.car.GetComponentInChildren<City2017CarLights>(true).TopLightOff();
        INSTANCE.car.GetComponentInChildren<City2017CarLights>(true).BreakOFF();
        INSTANCE.car.GetComponentInChildren<City2017CarLights>(true).BackOFF();
        // Starts the fare clock once the client is seated. ClientOnTarget stops it again.
        City2017Fare.StartCounter();
    }

    void ClientOnTarget() {
        // Driving is blocked and the clock stopped before the summary or the V1 sequence, so no
        // time or price accrues during the arrival animation.
        City2017GameplayMenager.BlockCar();
        City2017CameraMenager.StartClientAnimation();
        car.GetComponentInChildren<City2017CarLights>(true).TopLightOn();
        car.GetComponentInChildren<City2017CarLights>(true).BreakOFF();
        car.GetComponentInChildren<City2017CarLights>(true).BackOFF();
        City2017Fare.StopCounter();

        if (City2017GameSwitch.GameIsEngineV2()) {
            guiController.ShowSummary(true);
            hud.SetActive(false);
        } else {
            // v1
            guiHUD.HideButtons();

            taxiV1Gameplay.ClientOnMeta();
            // In V1 the key is given after 6 seconds, and ClientComplete, which restores the HUD
            // and control, runs after 10.
            taxiV1Gameplay.Invoke("GiveKey", 6f);
            Invoke("ClientComplete", 10f);
        }
    }

    public void ClientComplete() {
        hud.SetActive(true);
        City2017GameplayMenager.UnlockCar();
        City2017GameplayMenager.UnblockCar();
        City2017CameraMenager.EndClientAnimation();
        if (City2017GameSwitch.GameIsEngineV2()) {
            guiController.HideSummary();
        } else {
            // v1
        }
        // Setting Run lets the fare counter advance again and takes the car out of the fault
        // states FixedUpdate watches.
        City2017CarSettings.SetCarStatus(CarStatus.Run);
    }

    public static void StartCarRefueling(City2017FuelPump fuelPump) {
        INSTANCE.activeFuelPump = fuelPump;
        INSTANCE.hud.SetActive(false);
        City2017CarSettings.OffEngine();
        INSTANCE.guiController.ShowFuel(false);
    }

    public static void StartRefuelingPump() {
        // Ends the active pump's session at once through EndRefueling, rather than the timed stop,
        // and brings the phone back.
        INSTANCE.activeFuelPump.EndRefueling();
        INSTANCE.gui3D.ShowPhone(0);
    }

    public static void EndCarRefueling() {
        INSTANCE.hud.SetActive(true);
        City2017CarSettings.OnEngine();
    }



    public static void StartCarService(City2017Service service) {
        serviceObject = service;
        INSTANCE.hud.SetActive(false);
        City2017CarSettings.OffEngine();
        INSTANCE.gui3D.HidePhone(0);
        INSTANCE.gui3D.HideClocks(0);
        INSTANCE.guiController.ShowService(true);
    }

    public static void EndCarService() {
        INSTANCE.hud.SetActive(true);
        City2017CarSettings.OnEngine();
        INSTANCE.gui3D.ShowPhone(0);
        INSTANCE.gui3D.ShowClocks(0);
    }

    public static void StartRepairCar() {
        // Works only after StartCarService has stored a service object.
        serviceObject.StartRepair();
    }

    public static void StartHome() {
        INSTANCE.hud.SetActive(false);
        City2017CarSettings.OffEngine();
        INSTANCE.gui3D.HidePhone(0);
        INSTANCE.gui3D.HideClocks(0);
    }

    public static void StartFare(Vector3 targetPosition) {        
        Debug.Log("StartFare targetPosition: " + targetPosition);
        if (City2017GameSwitch.GameIsEngineV2()) {
            City2017GPS.SetJourney(targetPosition);            
            // Order matters here. SetJourney moves the route target first, so GetDistance measures
            // to the new destination.
            City2017Fare.SetDistance(City2017GPSRoute.GetDistance());

            INSTANCE.guiController.StartFare(City2017Fare.GetMaxTime(), 100f, 10f);
        } else {
            // V1 uses a fixed 1000 m, which gives a limit of about 166.7 seconds and a maximum tip
            // of 50.
            City2017Fare.SetDistance(1000f);
        }
    }

    void FixedUpdate() {
        // Counts physics steps while the car is in a fault state and either nearly stopped (below
        // 0.5) or in water. On the tenth such step it hides the phone and clocks and offers
        // assistance once, until a refuel or repair clears carIsStop. The count is kept if the car
        // speeds up, so the steps need not be consecutive.
        if (City2017CarSettings.GetCarStatus() == CarStatus.NoFuel || City2017CarSettings.GetCarStatus() == CarStatus.Broken || City2017CarSettings.GetCarStatus() == CarStatus.Water) {
            if (!carIsStop) {
                float speed = carVC.GetSpeed();
                if (speed < 0.5f || City2017CarSettings.GetCarStatus() == CarStatus.Water) {
                    carStopCount++;
                    if (carStopCount == 10) {
                        carIsStop = true;
                        carStopCount = 0;
                        gui3D.HideClocks();
                        gui3D.HidePhone();
                        guiController.ShowAssistance();
                    }
                }
            }
        }
    }
    public static void NoFuel() {
        INSTANCE.hud.SetActive(false);
        City2017CarSettings.OffEngine();
    }
    /// <summary>
    /// Restores fuel and the running state, charging 1000 unless free. It then resets the stop
    /// tracking so FixedUpdate can offer help again.
    /// </summary>
    public static void RefuelCar(bool free = false) {
        City2017CarSettings.SetCarStatus(CarStatus.Run);
        City2017CarSettings.SetFuelPercent(1);
        if (!free)
            City2017DataStore.SpendMoney(1000f);
        INSTANCE.hud.SetActive(true);
        City2017CarSettings.OnEngine();
        INSTANCE.carIsStop = false;
        INSTANCE.carStopCount = 0;
        INSTANCE.gui3D.ShowClocks();
        INSTANCE.gui3D.ShowPhone();
    }
    /// <summary>
    /// Works like RefuelCar but restores condition instead of fuel.
    /// </summary>
    public static void RepairCar(bool free = false) {
        City2017CarSettings.SetCarStatus(CarStatus.Run);
        City2017CarSettings.SetConditionPercent(1f);
        if (!free)
            City2017DataStore.SpendMoney(1000f);
        INSTANCE.hud.SetActive(true);
        City2017CarSettings.OnEngine();
        INSTANCE.carIsStop = false;
        INSTANCE.carStopCount = 0;
        INSTANCE.gui3D.ShowClocks();
        INSTANCE.gui3D.ShowPhone();
    }
    public static void CarDestroyed() {
        INSTANCE.hud.SetActive(false);
        City2017CarSettings.OffEngine();
    }
    /// <summary>
    /// Stops the clock, closes the summary and passes the failure to the client manager. It then
    /// frees the car, which in V2 also clears the GPS route, before showing the ticket.
    /// </summary>
    public static void ClientFail(City2017FailType type) {
        Debug.Log("ClientFail");
        City2017Fare.StopCounter();
        INSTANCE.guiController.HideSummary();
        INSTANCE.clientMenager.ClientFail();
        City2017GameplayMenager.UnlockCar();
        INSTANCE.guiController.ShowFailTicket(type);
    }
    public static void Show3dPhone() {
        INSTANCE.gui3D.ShowPhone();
    }
    public static void Hide3dPhone() {
        INSTANCE.gui3D.HidePhone();
    }
}
