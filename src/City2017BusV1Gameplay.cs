/*
 * Runs one bus route. At each stop the bus halts and the open-door button appears. Passengers
 * animate, and after two have finished the close-door button appears. Closing the doors moves on
 * to the next stop or ends the route. The route manager holds the stops, and this class sequences
 * the HUD, camera, animator and client calls around them. At the end it resets straight away when
 * every car is unlocked; otherwise it shows the summary screen, whose hide events return through
 * the handlers subscribed in Awake.
 */
using UnityEngine;

public class City2017BusV1Gameplay : MonoBehaviour {
	public static City2017BusV1Gameplay INSTANCE;

	[SerializeField]
	private bool busOnRoute;

	[SerializeField]
	private City2017GUIHUD guiHUD;

	[SerializeField]
	private City2017GUIHUDBus busHud;

	[SerializeField]
	private City2017GUI3D gui3d;

	[SerializeField]
	private City2017CarBusAnimator busAnimator;

	[SerializeField]
	private City2017TaxiV1Gameplay taxiV1Gameplay;

	[SerializeField]
	private City2017BusRouteManager routeManager;

	[SerializeField]
	private City2017Taxi1ClientGeneratorTimer clientGeneratorTimer;

	[SerializeField]
	private City2017GUICallCenter callCenter;

	[SerializeField]
	private City2017GUIProgress guiProgress;

	[SerializeField]
	private City2017GUIStartCarSelect carSelect;

	[SerializeField]
	private City2017GUISummaryV2 summaryScreen;

	[SerializeField]
	private City2017Key key;

	[SerializeField]
	private City2017Taxi1Clock clock;

	[SerializeField]
	private GameObject car;

	private int passangerOnTarget = 0;

	/// <summary>
	/// Number of finished passenger animations needed at a stop before the close button is shown.
	/// </summary>
	private int passangerOnTargetCount = 2;

	void Awake() {
		INSTANCE = this;

		summaryScreen.ScreenHideComplete += OnHideSummaryComplete;

		summaryScreen.ScreenHideCompleteAndShowNewCar += OnHideSummaryCompleteAndShowNewCar;
	}

	public void SetAnimator(City2017CarBusAnimator animator) {
		busAnimator = animator;
	}

	public void BusOnSpot() {
		City2017BusRouteManager.AddRealTime(clock.GetTime());
		ResetClientCountOnTarget();
		busAnimator.SetCameraStopPosition();
		gui3d.HideClocks();
		// Invoke calls methods by name, so renaming ShowOpenDoorButton or CreateNextRouteStop
		// silently breaks these delayed calls.
		Invoke("ShowOpenDoorButton", 1f);
		routeManager.AddStopStat();
	}

	public void OpenDoorPress() {
		busHud.DeactiveOpenButton();
		busHud.Invoke("HideOpenButton", 1.5f);
		busAnimator.StartOpenDoorAnimation();
	}

	public void CloseDoorPress() {
		busHud.DeactiveCloseButton();
		busHud.Invoke("HideCloseButton", 1.5f);
		busAnimator.CloseDoor();
		Invoke("CreateNextRouteStop", 3f);
	}

	public void ShowOpenDoorButton() {
		busHud.ShowOpenButton();
	}

	public void StartNewRoute() {
		Debug.Log("-------------------Start New Route-------------------");
		routeManager.FindNewRoute();
		busOnRoute = true;
		busAnimator.Invoke("EnabledNumberDisplay", 5f);
	}

	private void CreateNextRouteStop() {
		if(IsLastStop()) {
			EndOfTheRoute();
		} else {
			City2017CameraMenager.EndClientAnimation();
			routeManager.SetNextActiveStopPoint();
			City2017GameplayMenager.UnblockCar();
			City2017CarSettings.SetCarSpotStatus(CarStatus.Run);
			guiHUD.ShowButtons();
			gui3d.ShowClocks();
			taxiV1Gameplay.DestroyClient();
			taxiV1Gameplay.CreateWaitingClient(true);
		}
	}

	/// <summary>
	/// busOnRoute is cleared before the branch, so IsBusOnRoute is false while the summary screen
	/// is showing.
	/// </summary>
	private void EndOfTheRoute() {
		busOnRoute = false;
		if(key.IsAllCarUnlocked()) {
			callCenter.ShowGreatJob();
			EndOfTheRouteReset();
			City2017CameraMenager.EndClientAnimation();
		} else {
			summaryScreen.Show();
		}
	}

	/// <summary>
	/// Runs when the summary screen reports it has finished hiding. It requests a full-screen ad,
	/// then does the same reset used when all cars are unlocked.
	/// </summary>
	private void OnHideSummaryComplete() {
		City2017ADS.ShowFullScreenAd("Summary Screen - Complete");
		callCenter.ShowGreatJob();
		EndOfTheRouteReset();
		City2017CameraMenager.EndClientAnimation();
	}

	private void OnHideSummaryCompleteAndShowNewCar() {
		carSelect.gameObject.SetActive(true);
		carSelect.ShowNewCar();
	}


	public void EndOfTheRouteReset() {
		Debug.Log("EndOfTheRouteReset");
		City2017GameplayMenager.UnblockCar();
		City2017CarSettings.SetCarSpotStatus(CarStatus.Run);
		guiHUD.ShowButtons();
		gui3d.ShowClocks();
		taxiV1Gameplay.DestroyClient();
		busAnimator.DisableNumberDisplay();
		taxiV1Gameplay.DestroyClient();
		callCenter.SetAction(CallCenterAction.Idle, 0f, 0f);
		clientGeneratorTimer.Reset();
		clientGeneratorTimer.TurnOn();
		ResetRoute();
	}


	/// <summary>
	/// Called directly and through TimeOut. Unlike EndOfTheRouteReset, it does not restore the HUD,
	/// the car state or the client timer.
	/// </summary>
	public void RouteFail() {
		busOnRoute = false;
		busAnimator.DisableNumberDisplay();
		ResetRoute();
	}


	private void ResetRoute() {
		routeManager.ResetRoute();
	}

	public void TimeOut() {
		RouteFail();
	}

	private void ResetClientCountOnTarget() {
		passangerOnTarget = 0;
	}

	public void PassangerAnimationComplete() {
		passangerOnTarget++;
		// Because this tests equality, the close button is shown once, on the second completion.
		// BusOnSpot sets the counter back to zero at each stop.
		if(passangerOnTarget == passangerOnTargetCount) {
			busHud.ShowCloseButton();
		}
	}

	public bool IsFirstStop() {
		return  routeManager.IsFirstStop();
	}

	public bool IsLastStop() {
		return routeManager.IsLastStop();
	}

	public bool IsBusOnRoute() {
		return busOnRoute;
	}

	public void PassangerKillComplete(GameObject passanger) {
	}

}
