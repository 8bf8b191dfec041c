/*
 * Drives one taxi job from the call to the end by coordinating the client manager, road line,
 * clock, HUD and call-center UI. CreateWaitingClient spawns a client, stops the generator timer,
 * aims the road line at the client and sets the clock. It then shows the line, clock and GO image
 * either at once or after 5 seconds. MoveClientToMeta repeats this for the destination picked by
 * SetSpotOnMeta. ClientComplete, ClientFail, TimeOut and ClientIsDead each end the job and restart
 * the generator timer.
 */
using UnityEngine;

public class City2017TaxiV1Gameplay : MonoBehaviour {
	[SerializeField]
	private City2017GUIHUD guiHUD;
	[SerializeField]
	private City2017Taxi1TrafficClientManager clientManager;
	[SerializeField]
	private City2017GUICallCenter callCenter;
	[SerializeField]
	private City2017TaxiV1RoadLine roadLine;
	[SerializeField]
	private City2017Taxi1ClientGenerator clientGenerator;
	[SerializeField]
	private City2017Taxi1ClientGeneratorTimer clientGeneratorTimer;
	[SerializeField]
	private City2017GUIKey keyGui;
	[SerializeField]
	public GameObject clientSpot;
	[SerializeField]
	private City2017Taxi1Clock clock;
	[SerializeField]
	private TaxiV1GameplayAction action;
	[SerializeField]
	private City2017GUIGo goImage;
	[SerializeField]
	private City2017GUIFailTicket failTicket;

	private void Start()
	{
		action = TaxiV1GameplayAction.CarIsEmpty;
		if(callCenter == null)
		{
			Debug.Log("CallCenter object missing" + gameObject.name);
		}
	}

	public void StartGame()
	{
		clientGeneratorTimer.TurnOn();
	}

	public void CreateWaitingClient(bool fast = false)
	{
		Debug.Log("CreateWaitingClient");
		clientSpot = clientManager.CreateClient();
		PlayerPickUpThePhone();
		// The road line target must be set before SetClockTime, because the clock time comes from
		// roadLine.GetDistance.
		SetRoadLineSettings();
		SetClockTime();
		if (fast)
		{
			ShowRoadLine();
			ShowClock();
			ShowGO();
		}
		else
		{
			// Invoke looks up methods by name string, so renaming these methods stops the delayed
			// calls without any compile error.
			Invoke("ShowRoadLine", 5f);
			Invoke("ShowClock", 5f);
			Invoke("ShowGO", 5f);
		}
	}

	public void ClientGoToCar()
	{
		guiHUD.HideButtons();
		HideClock();
		HideRoadLine();
	}

	public void MoveClientToMeta()
	{
		clientManager.SetSpotOnMeta();
		SetRoadLineSettings();
		ShowRoadLine();
		SetClockTime();
		ShowClock();
		guiHUD.ShowButtons();
		ShowGO();
	}

	private void SetRoadLineSettings()
	{
		// The spot's parent is the client object, and the client component is searched including
		// inactive children. This needs clientSpot from CreateWaitingClient.
		Vector3 target = clientSpot.transform.parent.GetComponentInChildren<City2017Taxi1TrafficClient>(true).GetGPSTargetPosition();
		Vector3 lineTarget = clientSpot.transform.parent.GetComponentInChildren<City2017Taxi1TrafficClient>(true).GetLineTargetPosition();
		roadLine.SetTargetPosition(target);
		roadLine.SetLineTargetPosition(lineTarget);
		Debug.Log("SetRoadLineSettings " + target);
	}

	private void ShowRoadLine()
	{
		roadLine.Active();
	}

	private void HideRoadLine()
	{
		roadLine.Deactive();
	}

	private void SetClockTime()
	{
		// The time is distance multiplied by TIME_DISTANCE, with a 30-second floor, so a product
		// of 12 gives 30. In Bus_1 the time also adds to the route total.
		float time = roadLine.GetDistance() * City2017TaxiV1GameplaySettings.TIME_DISTANCE;
		if(time < 30f)
		{
			time = 30f;
		}
		clock.SetTime(time);
		if(City2017EngineSettings.GetGameName() == GameName.Bus_1)
		{
			City2017BusRouteManager.AddTotalTime(time);
		}
		Debug.Log("GetDistance() " + roadLine.GetDistance()+ "  time: "+time);
	}

	private void ShowClock()
	{
		clock.Active();
		clock.Show();
	}

	private void HideClock()
	{
		clock.Deactive();
		clock.Hide();
	}

	private void ShowGO()
	{
		goImage.Show();

	}

	public void ClientOnMeta()
	{
		HideClock();
		HideRoadLine();
	}

	public void GiveKey()
	{
		HideClock();
		HideRoadLine();
		keyGui.Show();
	}

	public void ClientComplete()
	{
		clientManager.KillEmptySpot();
		guiHUD.ShowButtons();
		callCenter.ShowGreatJob();
		callCenter.SetAction(CallCenterAction.Idle, 0f, 0f);
		clientGeneratorTimer.Reset();
		clientGeneratorTimer.TurnOn();

		
	}

	public void ClientFail()
	{
		callCenter.ShowFail();
		failTicket.ShowTicket(City2017FailType.Time);
		HideClock();
		callCenter.SetAction(CallCenterAction.Idle, 0f, 0f);
		clientGeneratorTimer.Reset();
		clientGeneratorTimer.TurnOn();
		// The full-screen ad is shown one second after the fail UI.
		Invoke("ShowFailAd", 1f);

	}

	private void ShowFailAd()
	{
		City2017ADS.ShowFullScreenAd("Client - Fail");
	}

	public void TimeOut()
	{
		clock.Deactive();
		HideRoadLine();
		// A waiting client is turned into a lingering NPC. The fail UI and timer reset follow one
		// second later in TimeOutStep2.
		clientManager.KillClientSpot();
		Invoke("TimeOutStep2", 1f);
	}

	private void TimeOutStep2()
	{
		callCenter.ShowFail();
		failTicket.ShowTicket(City2017FailType.Time);
		HideClock();
		callCenter.SetAction(CallCenterAction.Idle, 0f, 0f);
		clientGeneratorTimer.Reset();
		clientGeneratorTimer.TurnOn();
		CallTimeOutAd();
	}

	private void CallTimeOutAd()
	{
		City2017ADS.ShowFullScreenAd("Client - Time out");
	}

	public void ClientIsDead()
	{
		// The fail UI, ad and timer restart run only when the status is not already
		// ClientWaitingToKill.
		if (clientManager.GetStatus() != Taxi1TrafficClientManagerAction.ClientWaitingToKill)
		{
			ClientFail();
		}
		clientManager.KillClientSpot();
		HideClock();
		HideRoadLine();
	}

	public void CallToPlayer()
	{
		clientGenerator.ShowCall();
	}

	public void PlayerPickUpThePhone()
	{
		// Stops the generator timer so no new call arrives while this job runs. The completion and
		// fail paths restart it.
		clientGeneratorTimer.TurnOff();
	}

	public void PlayerDontPickUpThePhone()
	{
		callCenter.SetAction(CallCenterAction.Idle, 0f, 0f);
	}

	public TaxiV1GameplayAction GetAction()
	{
		return action;
	}

	public void DestroyClient()
	{
		clientManager.DestroyClient();
	}
}
