/*
 * A home-screen car picker. Start hides the panel and stat bars, keeps the saved car name (the
 * first prefab name if none is saved), turns the object off, and 0.1 s later builds the list of
 * selectable cars and loads the saved one. ShowHome and ShowNewCar refresh carId, park the car and
 * call Show to animate the panel. The arrows move carId around the list, and LoadCar, LoadNextCar
 * and LoadPrevCar lock any index at or past carUnlockedCount. StartEngine saves the choice and
 * starts driving, and Show3dGui later starts the game and turns the picker off.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class City2017GUIStartCarSelect : MonoBehaviour
{
    [SerializeField]
    private City2017Key key;

    [SerializeField]
    private City2017HomeSpot homeSpot;

    [SerializeField]
    private UnityEngine.UI.Image backImage;

    [SerializeField]
    private Rigidbody carRigidbody;

    [SerializeField]
    private City2017CarManager carManager;

    [SerializeField]
    private string[] carPrefabNames;

    [SerializeField]
    private GameObject startEngineButton;

    [SerializeField]
    private GameObject engineImage;

    [SerializeField]
    private GameObject lockedIcon;

    [SerializeField]
    private GameObject walletLabel;

    [SerializeField]
    private City2017GameCore gameCore;

    [SerializeField]
    private City2017GUI3D gui3D;

    [SerializeField]
    private City2017GUIHUD HUD;

    /// <summary>
    /// Index into carAvaliableNames of the car on show; every load, stat display and the name saved
    /// by StartEngine read it.
    /// </summary>
    [SerializeField]
    private int carId;

    /// <summary>
    /// Number of names added to carAvaliableNames; the wrap in LoadNextCar and LoadPrevCar relies
    /// on it matching the list length.
    /// </summary>
    [SerializeField]
    private int carCount;

    /// <summary>
    /// Indices below this value can be driven. Only values read from key set it, so in the V2 path
    /// it keeps whatever value it already holds.
    /// </summary>
    [SerializeField]
    private int carUnlockedCount;

    [SerializeField]
    private GameObject selectPanel;

    [SerializeField]
    private GameObject selectPanelBack;

    [SerializeField]
    private GameObject selectPanelLeftArrow;

    [SerializeField]
    private GameObject selectPanelRightArrow;

    [SerializeField]
    private GameObject selectPanelCaptionV1;

    [SerializeField]
    private GameObject selectPanelCaption;

    [SerializeField]
    private GameObject prevCarButton;

    [SerializeField]
    private GameObject nextCarButton;

    [SerializeField]
    private GameObject speedBar;

    [SerializeField]
    private GameObject fuelBar;

    [SerializeField]
    private GameObject healtBar;
   
    [SerializeField]
    private City2017TaxiV1Gameplay taxiV1Gameplay;

    [SerializeField]
    private City2017BusV1Gameplay busV1Gameplay;

    [SerializeField]
    private City2017GUIStartNewCar newCarInfo;

    [SerializeField]
    private string activeCarName = string.Empty;

    [SerializeField]
    private List<string> carAvaliableNames = new List<string>();

    /// <summary>
    /// Set by ShowNewCar and cleared in Show3dGui, so it covers only the first start after an
    /// unlock.
    /// </summary>
    private bool isNewCar = false;

    private void Start()
    {
        // From here on every caption fade targets the V1 caption object.
        Destroy(selectPanelCaption);
        selectPanelCaption = selectPanelCaptionV1;

        selectPanel.active = false;

        prevCarButton.active = false;
        nextCarButton.active = false;

        lockedIcon.SetActive(false);

        speedBar.GetComponent<City2017HudCarStatBar>().Hide(0, 0);
        fuelBar.GetComponent<City2017HudCarStatBar>().Hide(0, 0);
        healtBar.GetComponent<City2017HudCarStatBar>().Hide(0, 0);

        speedBar.active = false;
        fuelBar.active = false;
        healtBar.active = false;

        // Writing the name straight back means later reads without a default find a value.
        activeCarName = PlayerPrefs.GetString("Car_player_name", carPrefabNames[0]);
        PlayerPrefs.SetString("Car_player_name", activeCarName);

        // Delayed by 0.1 s, so the list is built after Start and after the object has been turned
        // off.
        Invoke("CheckAvaliableCars", .1f);
        gameObject.SetActive(false);
    }

    private void CheckAvaliableCars()
    {
        int pcnLen;
        pcnLen = carPrefabNames.Length;

        // Non-V2 takes the list from key. V2 lists a prefab when its bought flag is set, and the
        // first prefab is listed anyway.
        if (!City2017GameSwitch.GameIsEngineV2())
        {
            string[] availableCars = key.GetAvailableCars();
            int count;
            int ii;

            count = availableCars.Length;
            carUnlockedCount = key.GetUnlockedCarCount();
            for (ii = 0; ii < count; ii++)
            {
                carAvaliableNames.Add(availableCars[ii]);
                carCount++;
            }
        }
        else
        {
            int i;

            for (i = 0; i < pcnLen; i++)
            {
                if (PlayerPrefsX.GetBool("Car_" + carPrefabNames[i] + "_is_bought", false) || i == 0 || ((!City2017GameSwitch.GameIsEngineV2()) && (i < 2)))
                {
                    carAvaliableNames.Add(carPrefabNames[i]);
                    carCount++;
                }
            }
        }

        pcnLen = carAvaliableNames.Count;

        // If names repeat, the last match wins. If the saved name is not in the list, carId keeps
        // its earlier value. Example: list [A, B, C] with saved "B" gives carId 1.
        for (int i = 0; i < pcnLen; i++)
        {
            if (activeCarName == carAvaliableNames[i])
            {
                carId = i;
            }
        }

        // Passing false loads the car unlocked, without checking carUnlockedCount.
        carManager.LoadHomeCar(carAvaliableNames[carId], false);
        ShowCarStatistic(carAvaliableNames[carId]);
    }

    public void ShowHome()
    {
        HideHud();
        // In the non-V2 build the list stays the key's one that CheckAvaliableCars built; a key
        // may have opened a car since, and made it the player's.
        if (City2017GameSwitch.GameIsEngineV2())
        {
            UpdateAvaliableCars();
        }
        else
        {
            carUnlockedCount = key.GetUnlockedCarCount();
            // IndexOf gives the position of the saved name in the list built at start. LoadCar,
            // through HideOldScreenComplete, then indexes with it.
            carId = carAvaliableNames.IndexOf(PlayerPrefs.GetString("Car_player_name"));
        }
        // Parks the car and reloads it at the new carId before Show animates the panel.
        HideOldScreenComplete();
        Show();
    }

    private void UpdateAvaliableCars()
    {
        // The list is rebuilt from scratch, so carCount restarts at zero to stay equal to its
        // length.
        carCount = 0;
        string lastPlayerCar = PlayerPrefs.GetString("Car_player_name");
        Debug.Log("UpdateAvaliableCars name:" + lastPlayerCar);

        carAvaliableNames.Clear();
        activeCarName = lastPlayerCar;

        int count;

        count = carPrefabNames.Length;
        for (int ii = 0; ii < count; ii++)
        {
            if (PlayerPrefsX.GetBool("Car_" + carPrefabNames[ii] + "_is_bought", false) || ii == 0)
            {
                carAvaliableNames.Add(carPrefabNames[ii]);
                carCount++;
            }
        }

        count = carAvaliableNames.Count;

        for (int ii = 0; ii < count; ii++)
        {
            if (activeCarName == carAvaliableNames[ii])
            {
                carId = ii;
            }
        }

        Debug.Log("UpdateAvaliableCars name:" + lastPlayerCar + " carId: " + carId + " carAvaliableNames[carId]: " + carAvaliableNames[carId]);
        ShowCarStatistic(carAvaliableNames[carId]);
    }

    private void HideHud()
    {
        City2017GameCore.StartHome();
        carManager.SetHomePosition();
    }

    /// <summary>
    /// Called directly by ShowHome and 4 s after ShowNewCar. The start button starts at scale zero
    /// and is tweened in last.
    /// </summary>
    public void Show()
    {
        City2017Stats.SendNewEvent("Screen - CarSelect - Show");

        startEngineButton.SetActive(true);
        startEngineButton.transform.localScale = Vector3.zero;

        if (!City2017GameSwitch.GameIsEngineV2())
        {
            walletLabel.SetActive(false);
        }
        else
        {
            // "#,###0" groups thousands, so a wallet of 12345 shows "$ 12,345".
            walletLabel.GetComponent<Text>().text = "$ " + City2017DataStore.GetWallet().ToString("#,###0");
        }   

        engineImage.SetActive(false);
        engineImage.transform.DOScale(new Vector3(1f, 1f, 1f), 0f);

        // With a single car there is nothing to pick, so the panel, arrows and bars stay hidden
        // and only the start button grows in after 0.5 s.
        if (carCount > 1)
        {
            backImage.CrossFadeAlpha(1f, .5f, false);
            selectPanel.active = true;

            float sx = selectPanel.GetComponent<RectTransform>().sizeDelta.x;
            float sy = selectPanel.GetComponent<RectTransform>().sizeDelta.y;

            // The panel starts as a sy-by-sy square and widens back to its stored width sx after
            // 0.75 s, over 1 s.
            selectPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(sy, sy);

            Color panelColor = selectPanel.GetComponent<UnityEngine.UI.Image>().color;
            panelColor.a = 0.0f;

            selectPanel.GetComponent<UnityEngine.UI.Image>().color = panelColor;
            // 200/255 is about 0.78 opacity.
            selectPanel.GetComponent<UnityEngine.UI.Image>().DOFade(200f / 255f, 0.25f).SetDelay(0.5f);
            selectPanel.GetComponent<RectTransform>().DOSizeDelta(new Vector2(sx, sy), 1.0f).SetDelay(0.75f).SetEase(Ease.OutQuint);

            panelColor = selectPanelLeftArrow.GetComponent<UnityEngine.UI.Image>().color;
            panelColor.a = 0.0f;
            selectPanelLeftArrow.GetComponent<UnityEngine.UI.Image>().color = panelColor;

            panelColor = selectPanelRightArrow.GetComponent<UnityEngine.UI.Image>().color;
            panelColor.a = 0.0f;

            selectPanelRightArrow.GetComponent<UnityEngine.UI.Image>().color = panelColor;
            selectPanelLeftArrow.GetComponent<UnityEngine.UI.Image>().DOFade(1.0f, 0.5f).SetDelay(1.75f);
            selectPanelRightArrow.GetComponent<UnityEngine.UI.Image>().DOFade(1.0f, 0.5f).SetDelay(1.75f);

            panelColor = selectPanelCaption.GetComponent<UnityEngine.UI.Text>().color;
            panelColor.a = 0.0f;
            selectPanelCaption.GetComponent<UnityEngine.UI.Text>().color = panelColor;
            selectPanelCaption.GetComponent<UnityEngine.UI.Text>().DOFade(1.0f, 0.5f).SetDelay(1.75f);

            prevCarButton.active = true;
            nextCarButton.active = true;

            engineImage.transform.DOScale(new Vector3(1f, 1f, 1f), 0f);

            // Bars are reset to hidden first so their Show tweens replay from empty.
            speedBar.GetComponent<City2017HudCarStatBar>().Hide(0, 0);
            fuelBar.GetComponent<City2017HudCarStatBar>().Hide(0, 0);
            healtBar.GetComponent<City2017HudCarStatBar>().Hide(0, 0);

            if (City2017GameSwitch.GameIsEngineV2())
            {
                speedBar.active = true;
                fuelBar.active = true;
                healtBar.active = true;

                // The bars come in one after another at 1.75, 2.0 and 2.25 s, with the start
                // button at 2.25 s.
                speedBar.GetComponent<City2017HudCarStatBar>().Show(.25f, 1.75f);
                fuelBar.GetComponent<City2017HudCarStatBar>().Show(.25f, 2.0f);
                healtBar.GetComponent<City2017HudCarStatBar>().Show(.25f, 2.25f);
            }

            startEngineButton.transform.DOScale(new Vector3(1f, 1f, 1f), 1f).SetDelay(2.25f).SetEase(Ease.OutQuint);
        }
        else
        {
            startEngineButton.transform.DOScale(new Vector3(1f, 1f, 1f), 1f).SetDelay(.5f).SetEase(Ease.OutQuint);
        }
    }

    private void SetActiveElement()
    {
    }

    public void StartEngine()
    {
        City2017CarManager.IsHome = false;

        prevCarButton.active = false;
        nextCarButton.active = false;

        // Releasing kinematic mode hands the car back to physics. HideOldScreenComplete sets it
        // again.
        carRigidbody.isKinematic = false;

        selectPanel.GetComponent<UnityEngine.UI.Image>().DOFade(0f, 0.5f).SetDelay(0f);
        selectPanelLeftArrow.GetComponent<UnityEngine.UI.Image>().DOFade(0f, 0.5f).SetDelay(0.0f);
        selectPanelRightArrow.GetComponent<UnityEngine.UI.Image>().DOFade(0f, 0.5f).SetDelay(0.0f);
        selectPanelCaption.GetComponent<UnityEngine.UI.Text>().DOFade(0f, 0.5f).SetDelay(0.0f);

        speedBar.GetComponent<City2017HudCarStatBar>().Hide(0.5f, 0);
        fuelBar.GetComponent<City2017HudCarStatBar>().Hide(0.5f, 0);
        healtBar.GetComponent<City2017HudCarStatBar>().Hide(0.5f, 0);

        // The chosen car is saved, so later calls to Start, ShowHome and UpdateAvaliableCars
        // select it again.
        PlayerPrefs.SetString("Car_player_name", carAvaliableNames[carId]);

        City2017Stats.SendNewEvent("StartEngine");
        City2017Stats.SendNewEvent("StartEngine - " + carAvaliableNames[carId]);

        City2017CarSettings.SetCarStatus(CarStatus.Run);

        startEngineButton.SetActive(false);

        engineImage.SetActive(true);
        // The label moves up 60 units per 540 pixels of screen height, so a 1080-pixel screen
        // moves it 120.
        walletLabel.transform.DOMove(new Vector3(walletLabel.transform.position.x, walletLabel.transform.position.y + 60f * Screen.currentResolution.height / 540f, 0f), 0.5f).SetDelay(1.5f).SetEase(Ease.OutQuint);
        engineImage.transform.DOScale(new Vector3(0f, 0f, 1f), 1f).SetDelay(1.5f).SetEase(Ease.OutQuint);

        City2017Stats.SendNewEvent("Screen - CarSelect - StartEngine");

        City2017CarSettings.OnEngine();
        City2017AdManager.StartAgressive();
        if (!City2017GameSwitch.GameIsEngineV2())
        {
            taxiV1Gameplay.StartGame();
        }

        // The bus first moves its camera to gameplay position, so the engine start waits 1.5 s.
        // After an unlock, the ad is timed 3 s out.
        if (City2017EngineSettings.GetGameName() == GameName.Bus_1)
        {
            City2017CarBusAnimator animator = carRigidbody.gameObject.GetComponentInChildren<City2017CarBusAnimator>();
            busV1Gameplay.SetAnimator(animator);

            City2017CarBusCamera busCamera = carRigidbody.gameObject.GetComponentInChildren<City2017CarBusCamera>();
            busCamera.SetCameraGamePlayPosition();

            Invoke("StartCarEngine", 1.5f);

            if (isNewCar)
            {
                Invoke("ShowNewCarAd", 3f);
            }
        }
        else
        {
            StartCarEngine();
        }
    }

    private void ShowNewCarAd()
    {
        City2017ADS.ShowFullScreenAd("New Car Screen - start engine");
    }

    private void StartCarEngine()
    {
        Camera cam = Camera.main;
        // Shakes the main camera for 3 s at strength 0.035 with vibrato 10 and no randomness.
        cam.transform.DOShakePosition(3, 0.035f, 10, 0, false, true);

        City2017SoundManager.PlayStartCarEngine(0f);
        City2017SoundManager.PlayCarEngine(1f);

        // Everything after the engine sound runs in Show3dGui, so the picker turns itself off
        // about 4 s later.
        StartCoroutine(Show3dGui());
    }

    private IEnumerator Show3dGui()
    {
        yield return new WaitForSeconds(3f);

        gui3D.gameObject.SetActive(true);
        gui3D.ShowGUI();
        
        HUD.gameObject.SetActive(true);
        // On the first start after an unlock the HUD is not shown here. For the bus, the route is
        // reset instead.
        if (!isNewCar)
        {
            // Without a new car, the HUD opens with the player's saved steering type.
            HUD.Show(City2017UserSettings.GetSterringType());

        }
        else if (City2017EngineSettings.GetGameName() == GameName.Bus_1 && isNewCar)
        {
            busV1Gameplay.EndOfTheRouteReset();
        }
        isNewCar = false;

        // The 1 s wait lets the 3D GUI and HUD appear before the game starts and the picker turns
        // off.
        yield return new WaitForSeconds(1f);


        gameCore.StartGame();
        homeSpot.Show();
        gameObject.SetActive(false);
    }

    public void LoadNextCar()
    {
        City2017SoundManager.PlayButtonSound1();

        carId++;

        // Wraps to the first car. With carCount 3, carId 2 becomes 3 and then 0.
        if (carId == carCount)
        {
            carId = 0;
        }

        bool isAvailable = CheckCarAvailable(carId);

        // The logged value is the availability result, not the lock flag.
        Debug.Log("Car is isLocked " + isAvailable);

        carManager.LoadHomeCar(carAvaliableNames[carId], !isAvailable);
        ShowCarStatistic(carAvaliableNames[carId]);
    }

    public void LoadPrevCar()
    {
        City2017SoundManager.PlayButtonSound1();

        carId--;

        // Wraps to the last car. With carCount 3, carId 0 becomes -1 and then 2.
        if (carId == -1)
        {
            carId = carCount - 1;
        }

        bool isAvailable = CheckCarAvailable(carId);

        carManager.LoadHomeCar(carAvaliableNames[carId], !isAvailable);
        ShowCarStatistic(carAvaliableNames[carId]);
    }

    /// <summary>
    /// Shows the start button for a drivable car and the lock icon for one that is not. Callers
    /// pass the negated result to LoadHomeCar as its lock flag.
    /// </summary>
    private bool CheckCarAvailable(int carId)
    {
        if (CheckCarIsAvailable(carId))
        {
            startEngineButton.SetActive(true);
            lockedIcon.SetActive(false);
            return true;
        }
        else
        {
            startEngineButton.SetActive(false);
            lockedIcon.SetActive(true);
            return false;
        }
    }

    private bool CheckCarIsAvailable(int carId)
    {
        // With carUnlockedCount 2, indices 0 and 1 are drivable and 2 is locked.
        if (carId < carUnlockedCount)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Stats are on a 0 to 5 scale, and each bar fills over 0.5 s.
    /// </summary>
    private void ShowCarStatistic(string carName)
    {
        float speed = 2f;
        float fuel = 2f;
        float condition = 3f;

        // The taxi has fixed stats 2, 2 and 3, which fill 0.4, 0.4 and 0.6 of the bars. Other cars
        // read saved floats, and PlayerPrefs gives 0 for a missing key, which leaves that bar
        // empty.
        if (carName != "NYC_Taxi")
        {
            speed = PlayerPrefs.GetFloat("Car_" + carName + "_speed");
            fuel = PlayerPrefs.GetFloat("Car_" + carName + "_fuel");
            condition = PlayerPrefs.GetFloat("Car_" + carName + "_condition");
        }

        speedBar.GetComponent<City2017HudCarStatBar>().SetProgress(speed / 5, .5f, 0);
        fuelBar.GetComponent<City2017HudCarStatBar>().SetProgress(fuel / 5, .5f, 0);
        healtBar.GetComponent<City2017HudCarStatBar>().SetProgress(condition / 5, .5f, 0);
    }

    public void ShowNewCar()
    {
        key.UnlockNextCar(false);

        carUnlockedCount = key.GetUnlockedCarCount();
        // The newly unlocked car is the last drivable index, so an unlocked count of 3 selects
        // carId 2.
        carId = carUnlockedCount - 1;
        isNewCar = true;

        if (backImage)
        {
            backImage.color = new Color(backImage.color.r, backImage.color.g, backImage.color.b, 1f);
        }

        HideOldScreenComplete();
        // The back image goes opaque, then fades from 1.2 s over 0.5 s before the new-car label
        // slides in. Show follows at 4 s.
        backImage.DOFade(0f, .5f).SetDelay(1.20f)
            .OnComplete(ShowNewCarLabel);
        
        Invoke("Show", 4.0f);
    }

    private void ShowNewCarLabel()
    {
        newCarInfo.Show();
    }

    /// <summary>
    /// Used before each show: it parks the car kinematically, pauses the engine sound and reloads
    /// the selected car. The start button stays hidden until Show or CheckCarAvailable enables it.
    /// </summary>
    public void HideOldScreenComplete()
    {
        City2017CarManager.IsHome = true;

        City2017SoundManager.PauseCarEngine();

        carRigidbody.isKinematic = true;

        LoadCar();

        startEngineButton.SetActive(false);
    }

    public void LoadCar()
    {
        bool isAvailable = CheckCarAvailable(carId);
        carManager.LoadHomeCar(carAvaliableNames[carId], !isAvailable);
    }
}
