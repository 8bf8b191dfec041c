// Host: builds the GUI of the Real_City_V6 scene in code, as Unity's scene file would: every screen
// with its serialized fields, and each button wired (as a persistent OnClick) to the method a scene wires.
using System.Collections.Generic;
using DG.Tweening;
using CnControls;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class CityScene
{
    // GUI screens kept for WireGui, and the other parts' scripts the buttons call (found in WireGui).
    static GameObject hudGo, phoneGo, dailyBonusGo, homePinGo;
    /// <summary>
    /// These fields are filled in BuildGui and read again in WireGui and in button lambdas, so both
    /// methods must run in this order, on one build.
    /// </summary>
    static City2017GUIStartCarSelect carSelect;
    static City2017GuiCarShop carShop;
    static City2017GUIKey keyGui;
    static City2017GUICallCenter callCenter;
    static City2017Taxi1Clock taxiClock;
    static City2017GUISummaryV2 busSummary;
    static City2017GUIController guiController;
    static City2017GUIPause pauseGui;
    static City2017Pause pauseControl;
    static City2017GUI3D gui3D;
    static City2017TaxiV1Arrow wrongWay;
    static City2017CameraMenager guiCameras;
    static City2017CarRespawn guiRespawn;
    static City2017BusV1Gameplay guiBus;
    static City2017GameSwitch guiSwitch;
    static City2017Taxi1ClientGeneratorTimer guiCallTimer;

    /// <summary>
    /// Method-group clicks such as guiController.ContinueClick bind to the component when the
    /// button is made, so each owning component is added before its buttons. Lambdas over the
    /// static fields instead read the field at click time, which lets buttons call scripts that
    /// WireGui finds only later.
    /// </summary>
    static void BuildGui()
    {
        // The root object gets a Canvas. Every object below is made through UI, which gives it a
        // RectTransform.
        Transform root = UI("GUI", null).transform;
        root.gameObject.AddComponent<Canvas>();

        // Screen hub and the fare summary of engine v2 with its continue button.
        GameObject hub = UI("GUIController", root);
        guiController = hub.AddComponent<City2017GUIController>();
        // The fare summary starts inactive (active = false), but its children are still built
        // under it.
        GameObject fare = UI("FareSummary", root, false);
        Btn("SummaryContinueButton", fare.transform, guiController.ContinueClick);
        // SceneKit.Set takes alternating field-name/value arguments, here filling four text fields
        // of the controller with the fare summary's labels.
        SceneKit.Set(guiController, "summary", fare, "summaryPrice", Txt("FareSummaryPrice", fare.transform), "summaryTip", Txt("FareSummaryTip", fare.transform),
            "summaryTimeBonus", Txt("FareSummaryTimeBonus", fare.transform), "summaryTotal", Txt("FareSummaryTotal", fare.transform));

        // HUD: side button groups, speed limiter, ticket pop-up, tutorial hand and the ad corner.
        hudGo = UI("HUD", root);
        City2017GUIHUD hud = hudGo.AddComponent<City2017GUIHUD>();
        Transform left = UI("HUDLeftButtons", hudGo.transform).transform, right = UI("HUDRightButtons", hudGo.transform).transform;
        // guiCameras, guiRespawn and pauseControl are read when the button is clicked. At this
        // point guiCameras and guiRespawn are still unset until WireGui runs.
        Btn("CameraButton", left, () => guiCameras.NextCamera());
        Btn("RespawnButton", left, () => guiRespawn.Respawn());
        Btn("PauseButton", left, () => pauseControl.TurnOnPause());
        GameObject steerLeft = Img("SteerLeftAxis", left).gameObject, steerRight = Img("SteerRightAxis", left).gameObject;
        GameObject speedLimit = Btn("SpeedLimitButton", right, hud.SpeedLimitClick);
        // The horn component is looked up on the car at each press, not when the button is built.
        Btn("HornButton", right, () => car.GetComponent<City2017CarAudio>().PlayHorn());
        GameObject gas = Img("SpeedForwardAxis", right).gameObject, reverse = Img("SpeedBackwardAxis", right).gameObject, nitro = Img("NitroButton", right).gameObject, brake = Img("BrakeButton", right).gameObject;
        // The four drive axes each get a DpadAxis. Only the gas axis also gets HostDriveAxis,
        // while nitro and brake are SimpleButtons and not axes.
        foreach (GameObject axis in new[] { steerLeft, steerRight, gas, reverse })
        {
            axis.AddComponent<DpadAxis>();
        }
        gas.AddComponent<HostDriveAxis>();
        nitro.AddComponent<SimpleButton>();
        brake.AddComponent<SimpleButton>();
        GameObject ticket = UI("Ticket", hudGo.transform);
        ticket.AddComponent<Canvas>();
        SceneKit.Add<City2017GUITicket>(ticket, "bonusBackImage", Img("TicketBack", ticket.transform), "bonusButtonImage", Img("TicketIcon", ticket.transform),
            "ticketText", Txt("TicketText", ticket.transform), "priceText", Txt("TicketPrice", ticket.transform));
        GameObject hand = UI("TutorialHand", hudGo.transform);
        SceneKit.Add<City2017HUDTutorialHand>(hand, "image1", Img("TutorialHand1", hand.transform), "image2", Img("TutorialHand2", hand.transform));
        GameObject corner = UI("AdsCorner", hudGo.transform);
        City2017AdsCornerBonus cornerBonus = corner.AddComponent<City2017AdsCornerBonus>();
        GameObject bannerGo = UI("CornerBanner", corner.transform);
        City2017AdsCornerBanner banner = bannerGo.AddComponent<City2017AdsCornerBanner>();
        // The corner banner's button calls banner.GoToGooglePlay, and the same button's Image
        // becomes the banner's bannerButtonImage.
        SceneKit.Set(banner, "bannerButtonImage", Btn("CornerBannerButton", bannerGo.transform, banner.GoToGooglePlay).GetComponent<Image>());
        GameObject bonusGo = UI("CornerBonus", corner.transform);
        // The bonus gets three placeholder sprites as its icons, and its button calls
        // cornerBonus.ShowBonusAds. The bonus and the banner are then set back on cornerBonus, so
        // the two refer to each other.
        City2017GUIBonus bonus = SceneKit.Add<City2017GUIBonus>(bonusGo, "cornerBonus", cornerBonus, "bonusBackImage", Img("CornerBonusBack", bonusGo.transform),
            "bonusButtonImage", Btn("CornerBonusButton", bonusGo.transform, cornerBonus.ShowBonusAds).GetComponent<Image>(),
            "bonusExtraImage", Img("CornerBonusExtra", bonusGo.transform), "bonusPercentImage", Img("CornerBonusPercent", bonusGo.transform),
            "bonusExtraBackImage", Img("CornerBonusExtraBack", bonusGo.transform), "icons", new[] { new Sprite(), new Sprite(), new Sprite() });
        SceneKit.Set(cornerBonus, "bonus", bonus, "banner", banner);
        // The steering wheel is made inactive. "bonus" here is the whole ad corner object, not the
        // City2017GUIBonus component.
        SceneKit.Set(hud, "ticket", ticket, "speedLimitOn", new Sprite(), "speedLimitOff", new Sprite(), "speedLimit", speedLimit, "leftButtons", left, "rightButtons", right,
            "leftButton", steerLeft, "rightButton", steerRight, "wheel", UI("SteeringWheel", hudGo.transform, false), "bonus", corner);

        // v1 mission pieces: countdown clock, GO sign, wrong-way arrow; a pin over the home spot.
        GameObject clock = UI("TaxiClock", root, false);
        // The clock is built inactive, with white as its normal text colour and red as its alert
        // colour.
        taxiClock = SceneKit.Add<City2017Taxi1Clock>(clock, "timerLabel", Txt("TaxiClockLabel", clock.transform), "normalColor", Color.white, "alertColor", Color.red);
        GameObject go = Img("GoSign", root).gameObject;
        go.AddComponent<City2017GUIGo>();
        GameObject arrow = Img("WrongWayArrow", root).gameObject;
        arrow.AddComponent<Animator>();
        // The wrong-way arrow keeps the GO sign as goIcon. Its helperObject is added in WireGui,
        // and only when a car exists.
        wrongWay = SceneKit.Add<City2017TaxiV1Arrow>(arrow, "goIcon", go);
        homePinGo = Img("HomePin", root).gameObject;

        // The 3D phone: fare panel, client mood, clock and power-ups (the dashboard clocks are set in WireGui).
        GameObject g3d = UI("GUI3D", root);
        gui3D = g3d.AddComponent<City2017GUI3D>();
        phoneGo = UI("Phone", g3d.transform);
        GameObject faceGo = UI("PhoneFace", phoneGo.transform), normal = UI("PhoneNormal", phoneGo.transform), farePanel = UI("PhoneFare", phoneGo.transform, false);
        GameObject clockGo = UI("PhoneClock", farePanel.transform), curtain = Img("PhoneCurtain", phoneGo.transform).gameObject;
        // The phone's fields are gathered as name/value pairs in one list, so the loop below can
        // append the power-ups before a single Add.
        List<object> phone = new List<object>
        {
            "face", SceneKit.Add<City2017PhoneFace>(faceGo, "happyFace", Img("PhoneHappyFace", faceGo.transform), "normalFace", Img("PhoneNormalFace", faceGo.transform), "angryFace", Img("PhoneAngryFace", faceGo.transform)),
            "clock", SceneKit.Add<City2017PhoneClock>(clockGo, "timerLabel", Txt("PhoneClockLabel", clockGo.transform), "clockImage", Img("PhoneClockImage", clockGo.transform)),
            "leftNormal", normal, "leftFare", farePanel, "farePrice", Txt("PhoneFarePrice", farePanel.transform), "fareTip", Txt("PhoneFareTip", farePanel.transform),
            "fareTotal", Txt("PhoneFareTotal", farePanel.transform), "wallet", Txt("PhoneWallet", normal.transform),
            "leftCurtain", SceneKit.Add<City2017PhoneCurtain>(curtain, "image", curtain.GetComponent<Image>()),
        };
        // Nine power-ups are each made inactive and stored under "powerUp" plus their suffix. For
        // example, "Fuel25" becomes the object PowerUpFuel25 in the field powerUpFuel25.
        foreach (string p in new[] { "100", "250", "1000", "Fuel10", "Fuel25", "Fuel50", "Healt10", "Healt25", "Healt50" })
        {
            GameObject power = Img("PowerUp" + p, phoneGo.transform, false).gameObject;
            power.AddComponent<City2017PowerUP>();
            phone.AddRange(new object[] { "powerUp" + p, power });
        }
        SceneKit.Add<City2017Phone>(phoneGo, phone.ToArray());
        SceneKit.Set(gui3D, "phone", phoneGo);

        // Car select at home: browse the cars, their stat bars, start the engine; the new-car banner.
        GameObject select = UI("CarSelect", root);
        carSelect = select.AddComponent<City2017GUIStartCarSelect>();
        GameObject panel = Img("CarSelectPanel", select.transform).gameObject;
        // Size sets the sizeDelta of the RectTransform. Here the panel becomes 600 by 200.
        Size(panel, 600, 200);
        // prev and next are each passed twice below: once as the panel arrows and once as the
        // prev/next car buttons.
        GameObject prev = Btn("PrevCarButton", panel.transform, carSelect.LoadPrevCar), next = Btn("NextCarButton", panel.transform, carSelect.LoadNextCar);
        GameObject newCar = UI("NewCarBanner", select.transform), top = Img("NewCarTop", newCar.transform).gameObject, down = Img("NewCarDown", newCar.transform).gameObject;
        Size(top, 400, 80);
        Size(down, 400, 80);
        // The new-car banner animates at speed 0.5 with a 2 second delay, showing with OutBack
        // easing and hiding with InSine.
        City2017GUIStartNewCar newCarInfo = SceneKit.Add<City2017GUIStartNewCar>(newCar, "speed", 0.5f, "delay", 2f, "easeShow", Ease.OutBack, "easeHide", Ease.InSine, "top", top, "down", down);
        // carUnlockedCount is CarNames.Length, so every entry in CarNames counts as unlocked.
        SceneKit.Set(carSelect, "backImage", Img("CarSelectBack", select.transform), "startEngineButton", Btn("StartEngineButton", select.transform, carSelect.StartEngine),
            "engineImage", Img("EngineImage", select.transform), "lockedIcon", Img("CarLockedIcon", select.transform), "walletLabel", Txt("CarSelectWallet", select.transform),
            "gui3D", gui3D, "HUD", hud, "selectPanel", panel, "selectPanelBack", Img("CarSelectPanelBack", panel.transform), "selectPanelLeftArrow", prev, "selectPanelRightArrow", next,
            "selectPanelCaptionV1", Txt("CarSelectCaptionV1", panel.transform), "selectPanelCaption", Txt("CarSelectCaption", panel.transform), "prevCarButton", prev, "nextCarButton", next,
            "speedBar", StatBar("SpeedBar", panel.transform), "fuelBar", StatBar("FuelBar", panel.transform), "healtBar", StatBar("ConditionBar", panel.transform), "newCarInfo", newCarInfo,
            "carPrefabNames", CarNames, "carUnlockedCount", CarNames.Length);
        // Car select is up at boot: its Start hides it, and the scene's auto-activator, started after it, brings it back.
        SceneKit.Add<City2017AutoActive>(SceneKit.Obj("CarSelectAutoActive", root), "gameObjects", new[] { select });

        // Car shop (held hidden; City2017CarManager.ShowShop opens it).
        GameObject shop = UI("CarShop", root, false);
        // The shop object is inactive. Its four buttons below bind to carShop at build time, so
        // they work once the shop is shown.
        carShop = shop.AddComponent<City2017GuiCarShop>();
        GameObject info = UI("ShopInfoPanel", shop.transform);
        SceneKit.Set(carShop, "infoPanel", info, "nameText", Txt("ShopCarName", info.transform), "priceText", Txt("ShopCarPrice", info.transform), "speedText", Txt("ShopCarSpeed", info.transform),
            "fuelText", Txt("ShopCarFuel", info.transform), "conditionText", Txt("ShopCarCondition", info.transform), "changeText", Txt("ShopChangeLabel", info.transform), "walletText", Txt("ShopWallet", shop.transform));
        Btn("ShopNextButton", shop.transform, carShop.NextCarClick);
        Btn("ShopPrevButton", shop.transform, carShop.PrevCarClick);
        Btn("ShopBuyButton", shop.transform, carShop.ChangeClick);
        Btn("ShopExitButton", shop.transform, carShop.ExitClick);

        // Fuel station: the pump panel (hold the pump, pay or exit), then the bill with pay and ad.
        GameObject fuelGo = UI("Fuel", root);
        City2017GUIFuel fuel = fuelGo.AddComponent<City2017GUIFuel>();
        // Panels builds the shared layout and returns its field pairs. The pay and ad buttons
        // inside it already call fuel.ClickPay and fuel.ExtraClick.
        SceneKit.Set(fuel, Panels(fuelGo, "Fuel", fuel.ClickPay, fuel.ExtraClick));
        GameObject pump = UI("FuelPumpPanel", fuelGo.transform);
        // The pump button gets no click listener. Instead, Host.Holds keeps StartFuel and StopFuel
        // under its object name, as the pair for press and release.
        Btn("FuelPumpButton", pump.transform, null);
        Host.Holds["FuelPumpButton"] = (fuel.StartFuel, fuel.StopFuel);
        // Each display is made of three digit objects with ten faces apiece (see Digits). One
        // display shows money, the other shows litres.
        SceneKit.Set(fuel, "panel", pump, "panelPayButton", Btn("FuelPumpPayButton", pump.transform, fuel.PayClick), "panelExitButton", Btn("FuelExitButton", pump.transform, fuel.ExitClick),
            "moneyDisplay", Digits("FuelMoneyDisplay", pump.transform), "fuelDisplay", Digits("FuelLitreDisplay", pump.transform));

        // Service garage: the bill with pay, ad and exit.
        GameObject serviceGo = UI("Service", root);
        City2017GUIService service = serviceGo.AddComponent<City2017GUIService>();
        SceneKit.Set(service, Panels(serviceGo, "Service", service.PayClick, service.ExtraClick));
        // Unlike the fuel screen, the service screen's panelPayButton and panelExitButton are
        // plain UI objects with no Button or listener. Only the exit button calls ExitClick.
        SceneKit.Set(service, "closeButton", Btn("ServiceExitButton", serviceGo.transform, service.ExitClick), "panel", UI("ServicePanel", serviceGo.transform),
            "panelPayButton", UI("ServicePanelPay", serviceGo.transform), "panelExitButton", UI("ServicePanelExit", serviceGo.transform));

        // Roadside assistance: pay, ad, close and the bottom banner.
        GameObject assistGo = UI("Assistance", root);
        City2017GUIAssistance assist = assistGo.AddComponent<City2017GUIAssistance>();
        // The assistance banner comes from Panels without a listener. The next step reads it back
        // through "bottomBanner" and adds GoToGooglePlay to it.
        SceneKit.Set(assist, Panels(assistGo, "Assistance", assist.ClickPay, assist.ExtraClick));
        SceneKit.Set(assist, "captionText", Txt("AssistanceCaption", assistGo.transform));
        ((GameObject)SceneKit.Get(assist, "bottomBanner")).GetComponent<Button>().onClick.AddPersistentListener(assist.GoToGooglePlay);
        Btn("AssistanceCloseButton", assistGo.transform, assist.Hide);

        // Client-lost notice and the daily bonus notice (both held hidden).
        GameObject fail = UI("FailTicket", root, false);
        // The controller's links to the phone, the service screens and the fail ticket are set
        // only here, after all of them have been built.
        SceneKit.Set(guiController, "phone", phoneGo, "guiFuel", fuel, "guiService", service, "guiAssistance", assist,
            "failTicket", SceneKit.Add<City2017GUIFailTicket>(fail, "captionText", Txt("FailTicketCaption", fail.transform)));
        dailyBonusGo = UI("DailyBonus", root, false);
        // The daily bonus is built hidden with a bonus value of 500. Its close button just
        // deactivates the object again.
        SceneKit.Add<City2017GUIDailyBonus>(dailyBonusGo, "bonus", 500f, "bonusText", Txt("DailyBonusText", dailyBonusGo.transform));
        Btn("DailyBonusCloseButton", dailyBonusGo.transform, () => dailyBonusGo.SetActive(false));

        // Bus route summary: five score rows, the points bar and the Next button.
        GameObject sum = UI("BusSummary", root);
        busSummary = sum.AddComponent<City2017GUISummaryV2>();
        List<City2017GUISummaryV2Part> rows = new List<City2017GUISummaryV2Part>();
        // Five summary rows are built. Each row fills its part's fields directly instead of
        // through SceneKit.Set.
        for (int i = 0; i < 5; i++)
        {
            GameObject row = UI("SummaryRow" + i, sum.transform), icon = Img("SummaryRowIcon" + i, row.transform).gameObject, back = Img("SummaryRowBack" + i, row.transform).gameObject;
            GameObject name = Txt("SummaryRowName" + i, row.transform).gameObject, label = Txt("SummaryRowLabel" + i, row.transform).gameObject, bar = Img("SummaryRowBar" + i, row.transform).gameObject;
            City2017GUISummaryV2Part part = row.AddComponent<City2017GUISummaryV2Part>();
            // Each row fades its background and elements in 0.3 seconds and fills its bar in 0.5
            // seconds.
            part.backgroundTime = part.elementsTime = 0.3f;
            part.barTime = 0.5f;
            part.iconImage = icon.GetComponent<Image>();
            part.backgroundImage = back.GetComponent<Image>();
            part.barBackground = bar.GetComponent<Image>();
            // The fill image is a child of the bar object, not of the row.
            part.barImage = Img("SummaryRowFill" + i, bar.transform);
            part.icon = icon;
            part.background = back;
            part.nameLabel = name;
            part.barLabel = label;
            part.bar = bar;
            part.nameLabelText = name.GetComponent<Text>();
            part.barLabelText = label.GetComponent<Text>();
            rows.Add(part);
        }
        GameObject topBar = UI("SummaryTopBar", sum.transform), extra = Img("SummaryTopBarExtra", topBar.transform).gameObject;
        City2017GUISummaryV2TopBar topPanel = topBar.AddComponent<City2017GUISummaryV2TopBar>();
        topPanel.barTime = 1f;
        topPanel.barBackground = Img("SummaryTopBarBack", topBar.transform);
        topPanel.barImage = Img("SummaryTopBarFill", topBar.transform);
        topPanel.barExtraImage = extra.GetComponent<Image>();
        topPanel.barExtra = extra;
        // The top bar's "bar" object is the fill image's own object, and its label is the label
        // text's object.
        topPanel.bar = topPanel.barImage.gameObject;
        topPanel.barLabelText = Txt("SummaryTopBarLabel", topBar.transform);
        topPanel.barLabel = topPanel.barLabelText.gameObject;
        GameObject nextGo = Btn("SummaryNextButton", sum.transform, busSummary.OnNextPress);
        ButtonIcon nextIcon = nextGo.AddComponent<ButtonIcon>();
        nextIcon.caption = Txt("SummaryNextCaption", nextGo.transform).gameObject;
        nextIcon.background = Img("SummaryNextBack", nextGo.transform).gameObject;
        nextIcon.backgroundTime = nextIcon.elementsTime = 0.3f;
        busSummary.topBarDelay = 0.2f;
        busSummary.topBarTime = busSummary.itemStepDelay = 0.5f;
        // The chained assignment sets all four delays to 0.5 seconds.
        busSummary.itemsDelay = busSummary.itemProgressStepDelay = busSummary.showNextButtonDelay = busSummary.hideNextButtonDelay = 0.5f;
        busSummary.startProgressAnimationDelay = 0.3f;
        busSummary.topBarEase = Ease.OutQuint;
        busSummary.backImage = Img("SummaryBack", sum.transform);
        busSummary.nameLabel = Txt("SummaryNameLabel", sum.transform).gameObject;
        busSummary.topBar = topBar;
        busSummary.topBarPanel = topPanel;
        busSummary.bottomBanner = Banner("SummaryBanner", sum.transform, SelfAdvertisementBannerScreen.Summary, SelfAdvertisementBannerPosition.Bottom);
        busSummary.item = rows.ToArray();
        // Both value arrays have length 5, matching the five rows in item. Changing the row count
        // means changing these sizes as well.
        busSummary.itemValue = new float[5];
        busSummary.itemMaxValue = new float[5];
        busSummary.nextButtonObject = nextGo;
        Size(busSummary.nameLabel, 400, 40);
        Size(topBar, 600, 60);

        // Key screen (one part per finished v1 client) and the bus progress backdrop.
        GameObject keyGo = UI("KeyScreen", root);
        keyGui = keyGo.AddComponent<City2017GUIKey>();
        GameObject capGo = UI("KeyCaption", keyGo.transform), iconGo = UI("KeyIcon", keyGo.transform);
        Text caption1 = Txt("KeyCaptionText1", capGo.transform), caption2 = Txt("KeyCaptionText2", capGo.transform);
        // The transparent caption colours are white with alpha 0, so fading between the two
        // changes only the alpha.
        City2017GUIKeyCaption caption = SceneKit.Add<City2017GUIKeyCaption>(capGo, "caption1TextColor", Color.white, "caption1TextColorTransparent", new Color(1, 1, 1, 0),
            "caption2TextColor", Color.white, "caption2TextColorTransparent", new Color(1, 1, 1, 0), "back", UI("KeyCaptionBack", capGo.transform).transform,
            "caption1", caption1.transform, "caption2", caption2.transform, "caption1Text", caption1, "caption2Text", caption2, "backScaleX_Time", 0.3f, "captionAlpha_Time", 0.3f,
            "captionAlpha_Delay", 0.3f, "changePartCaption_Delay", 1f, "changePartCaption_Time", 0.3f, "backScaleX_Hide_Time", 0.3f, "backScaleX_Hide_Delay", 0.3f,
            "captionAlpha_Hide_Time", 0.3f, "newCar_captionAlpha_Delay", 0.5f, "newCar_captionAlpha_Time", 0.3f, "newCar_captionAlpha_ShowDelay", 0.2f);
        // Five key parts, each with its own back image, are collected as object lists and then set
        // on the icon.
        List<object> parts = new List<object>(), backs = new List<object>();
        for (int i = 0; i < 5; i++)
        {
            backs.Add(Img("KeyPartBack" + i, iconGo.transform));
            parts.Add(Img("KeyPart" + i, iconGo.transform));
        }
        City2017GUIKeyIcon keyIcon = SceneKit.Add<City2017GUIKeyIcon>(iconGo, "elements", parts, "backElements", backs, "led", Img("KeyLed", iconGo.transform),
            "newElementMoveTime", 0.5f, "newElementShowDelay", 1f);
        // The delays set the order of the key screen's sequence. For example, the caption and icon
        // show after 0.5 seconds, the new car after 2.5, the LED blinks at 3.5, and the car shows
        // at 4.5.
        SceneKit.Set(keyGui, "caption", caption, "icon", keyIcon, "back", KeyBack("KeyBackground", keyGo.transform), "captionObject", capGo, "iconObject", iconGo,
            "captionShowDelay", 0.5f, "iconShowDelay", 0.5f, "newCarShowDelay", 2.5f, "blinkLedDelay", 3.5f, "showCarDelay", 4.5f, "backHideDelay", 0.5f, "unlockNextCarDelay", 3f,
            "allCarsUnlockedDelay", 0.5f, "hideNewKeyDelay", 3.5f, "hideNewCarDelay", 9f, "clientCompleteDelay", 0.5f, "carScreenshot", Img("KeyCarScreenshot", keyGo.transform));
        GameObject progress = UI("ProgressScreen", root);
        SceneKit.Add<City2017GUIProgress>(progress, "back", KeyBack("ProgressBackground", progress.transform), "backHideDelay", 0.5f);

        // v1 call centre: the ringing phone (pick up / hang up), faces and messages with their sounds.
        GameObject callGo = UI("CallCenter", root);
        callCenter = callGo.AddComponent<City2017GUICallCenter>();
        // The pick-up button starts inactive and calls callCenter.PickUpThePhone. The hang-up
        // button does the same, but through guiCallTimer, which is found in WireGui.
        GameObject pick = Btn("CallPickUpButton", callGo.transform, callCenter.PickUpThePhone, false);
        SceneKit.Add<City2017GUICallCenterIcon>(pick, "callCenter", callCenter);
        List<object> call = new List<object> { "phoneButton", pick, "phoneOffButton", Btn("CallHangUpButton", callGo.transform, () => guiCallTimer.TurnOffCall(), false),
            "normalFace", Img("CallNormalFace", callGo.transform, false), "angryFace", Img("CallAngryFace", callGo.transform, false) };
        // Each message is a hidden Text named "Call_" plus its field name, and it carries a dialog
        // pointing back to callCenter.
        foreach (string m in new[] { "waitingMessage", "greateJobMessage", "failMessage" })
        {
            call.AddRange(new object[] { m, SceneKit.Add<City2017GUICallCenterDialog>(Txt("Call_" + m, callGo.transform, false).gameObject, "callCenter", callCenter) });
        }
        // Each sound is its own object named "Sound_" plus the field name, with an AudioSource
        // stored in that field.
        foreach (string s in new[] { "callRinging", "callClientWaiting", "callGreatJob", "callYouFailed" })
        {
            call.AddRange(new object[] { s, SceneKit.Obj("Sound_" + s, callGo.transform).AddComponent<AudioSource>() });
        }
        SceneKit.Set(callCenter, call.ToArray());

        // Bus HUD: open and close the doors, with the top banner.
        GameObject busHud = UI("BusHUD", root), busBanner = Banner("BusBanner", busHud.transform, SelfAdvertisementBannerScreen.HUD, SelfAdvertisementBannerPosition.Top);
        Size(busBanner, 600, 100);
        // The door buttons go through guiBus, which is set in WireGui, so they do nothing useful
        // before it runs.
        SceneKit.Add<City2017GUIHUDBus>(busHud, "openButton", Btn("BusOpenDoorButton", busHud.transform, () => guiBus.OpenDoorPress()),
            "closeButton", Btn("BusCloseDoorButton", busHud.transform, () => guiBus.CloseDoorPress()),
            "topBanner", busBanner, "bannerShowTime", 0.5f, "bannerHideTime", 0.5f);

        // Pause: resume, recover a lost car, clear all saved data, and the bottom banner.
        GameObject pauseGo = UI("PauseScreen", root);
        pauseGui = SceneKit.Add<City2017GUIPause>(pauseGo, "bottomBanner", Banner("PauseBanner", pauseGo.transform, SelfAdvertisementBannerScreen.Pause, SelfAdvertisementBannerPosition.Bottom),
            "walletLabel", Txt("PauseWallet", pauseGo.transform), "backImage", Img("PauseBack", pauseGo.transform));
        // The pause control holds the pause screen, the HUD and the phone. Its dashboard clock is
        // added in WireGui.
        pauseControl = SceneKit.Add<City2017Pause>(UI("PauseControl", root), "pauseGUI", pauseGui, "hudGUI", hudGo, "phoneGUI", phoneGo);
        Btn("ResumeButton", pauseGo.transform, pauseControl.TurnOffPause);
        // Recover and reset go through guiRespawn and guiSwitch, which are looked up in WireGui.
        Btn("RecoverCarButton", pauseGo.transform, () => guiRespawn.RespawnOnStart());
        Btn("ResetSettingsButton", pauseGo.transform, () => guiSwitch.ResetSettings());

        // Money debug panel: a toggle and add / spend / reset buttons.
        GameObject money = UI("MoneyPanel", root), moneyButtons = UI("MoneyButtons", money.transform);
        City2017GUIMoneyControll moneyControl = SceneKit.Add<City2017GUIMoneyControll>(money, "buttons", moneyButtons);
        Btn("MoneyPanelButton", money.transform, moneyControl.ShowHideButtons);
        // Each add or spend press moves exactly 1000.
        Btn("MoneyAddButton", moneyButtons.transform, () => moneyControl.AddMoney(1000f));
        Btn("MoneySpendButton", moneyButtons.transform, () => moneyControl.SpendMoney(1000f));
        Btn("MoneyResetButton", moneyButtons.transform, moneyControl.ResetMoney);
    }

    /// <summary>
    /// WireGui looks up the other parts' scripts by type. Any lookup may be null, and each use
    /// below is guarded where a null value would otherwise be dereferenced.
    /// </summary>
    static void WireGui()
    {
        City2017GameCore core = SceneKit.Find<City2017GameCore>();
        City2017TaxiV1Gameplay taxi = SceneKit.Find<City2017TaxiV1Gameplay>();
        City2017CarManager cars = SceneKit.Find<City2017CarManager>();
        City2017Key key = SceneKit.Find<City2017Key>();
        guiBus = SceneKit.Find<City2017BusV1Gameplay>();
        guiCameras = SceneKit.Find<City2017CameraMenager>();
        guiRespawn = SceneKit.Find<City2017CarRespawn>();
        guiSwitch = SceneKit.Find<City2017GameSwitch>();
        guiCallTimer = SceneKit.Find<City2017Taxi1ClientGeneratorTimer>();
        // The car is taken from the core's "car" field only when that field holds a Component.
        // Otherwise car is null, and so is body.
        GameObject car = core != null && SceneKit.Get(core, "car") is Component c ? c.gameObject : null;
        Rigidbody body = car != null ? car.GetComponent<Rigidbody>() : null;

        // The dashboard clocks slide with the phone and hide on pause.
        City2017CarClocks carClocks = SceneKit.Find<City2017CarClocks>();
        // The same City2017CarClocks is given to both the 3D GUI and the pause control.
        SceneKit.Set(gui3D, "clocks", carClocks);
        SceneKit.Set(pauseControl, "clock3d", carClocks);

        // The screens' references to the managers, the car and the world (the managers' and the
        // world's references to the screens are set by their parts, by type).
        SceneKit.Set(carSelect, "key", key, "carRigidbody", body, "carManager", cars, "gameCore", core, "taxiV1Gameplay", taxi, "busV1Gameplay", guiBus);
        SceneKit.Set(carShop, "carManager", cars, "carRigidbody", body);
        SceneKit.Set(keyGui, "key", key, "carManager", cars, "gameplay", taxi);
        SceneKit.Set(callCenter, "taxiV1Gameplay", taxi, "busV1Gameplay", guiBus);
        SceneKit.Set(taxiClock, "taxiV1Gameplay", taxi, "busV1Gameplay", guiBus);
        SceneKit.Set(guiController, "gameCore", core);
        // progressManager is a plain field, so it is assigned directly rather than through
        // SceneKit.Set.
        busSummary.progressManager = SceneKit.Find<City2017ProgressManager>();
        SceneKit.Set(pauseGui, "cullDistanceManager", SceneKit.Find<City2017CameraCullDistanceManager>());
        // The wrong-way helper is created as a child of the car, so it moves with the car. It is
        // skipped when there is no car.
        if (car != null)
        {
            SceneKit.Set(wrongWay, "helperObject", SceneKit.Obj("WrongWayHelper", car.transform));
        }
        City2017HomeSpot home = SceneKit.Find<City2017HomeSpot>();
        // Each camera field is read with "as GameObject", so a missing or differently typed value
        // gives null.
        GameObject outCam = guiCameras != null ? SceneKit.Get(guiCameras, "cameraOutside") as GameObject : null, inCam = guiCameras != null ? SceneKit.Get(guiCameras, "cameraInside") as GameObject : null;
        // The home pin is added only when the home spot and both cameras are present. Otherwise
        // HomePin stays a bare image.
        if (home != null && outCam != null && inCam != null)
        {
            SceneKit.Add<City2017GuiPin>(homePinGo, "outCamera", outCam.GetComponent<Camera>(), "inCamera", inCam.GetComponent<Camera>(), "objectTransform", home.transform);
        }
    }

    // UI objects: a RectTransform, and an Image, Text or Button (wired as a scene's OnClick).
    static GameObject UI(string name, Transform parent, bool active = true)
    {
        // Every UI object starts at the origin of its parent, and may be made inactive.
        GameObject go = SceneKit.Obj(name, parent, Vector3.zero, active);
        go.AddComponent<RectTransform>();
        return go;
    }

    static Image Img(string name, Transform parent, bool active = true) => UI(name, parent, active).AddComponent<Image>();

    static Text Txt(string name, Transform parent, bool active = true) => UI(name, parent, active).AddComponent<Text>();

    /// <summary>
    /// The Button sits on the same object as its Image. A null click adds no listener, for buttons
    /// driven another way (held buttons, banners).
    /// </summary>
    static GameObject Btn(string name, Transform parent, UnityAction click, bool active = true)
    {
        Button button = Img(name, parent, active).gameObject.AddComponent<Button>();
        if (click != null)
        {
            button.onClick.AddPersistentListener(click);
        }
        return button.gameObject;
    }

    /// <summary>
    /// The cast to RectTransform throws if the object has no RectTransform. Every object made
    /// through UI has one.
    /// </summary>
    static void Size(GameObject go, float w, float h) => ((RectTransform)go.transform).sizeDelta = new Vector2(w, h);

    static GameObject Banner(string name, Transform parent, SelfAdvertisementBannerScreen screen, SelfAdvertisementBannerPosition position)
    {
        GameObject banner = Btn(name, parent, null);
        // The banner is a wide self-advertisement whose sprite image is the button's own Image.
        SceneKit.Add<SelfAdvertisementBanner>(banner, "screen", screen, "position", position, "type", SelfAdvertisementBannerType.Wide, "imageSptrite", banner.GetComponent<Image>());
        return banner;
    }

    static GameObject StatBar(string name, Transform parent)
    {
        GameObject bar = UI(name, parent);
        // A stat bar has an icon, a fill and a back image, named by adding Icon, Fill or Back to
        // the bar's name.
        SceneKit.Add<City2017HudCarStatBar>(bar, "iconImage", Img(name + "Icon", bar.transform), "progressImage", Img(name + "Fill", bar.transform), "backImage", Img(name + "Back", bar.transform));
        return bar;
    }

    static City2017GUIKeyBackground KeyBack(string name, Transform parent)
    {
        Image image = Img(name, parent);
        // The background image doubles as the component's backImage.
        return SceneKit.Add<City2017GUIKeyBackground>(image.gameObject, "backImage", image);
    }

    // Three digits, each showing one of its ten children.
    static City2017HUDDigitDisplay Digits(string name, Transform parent)
    {
        // The display has three digits of ten images each, so 30 images in all. For example,
        // FuelMoneyDisplayDigit2_7 is face 7 of the third digit. count is set to the same 3.
        GameObject display = UI(name, parent);
        List<object> digits = new List<object>();
        for (int i = 0; i < 3; i++)
        {
            GameObject digit = UI(name + "Digit" + i, display.transform);
            List<object> faces = new List<object>();
            for (int n = 0; n < 10; n++)
            {
                faces.Add(Img(name + "Digit" + i + "_" + n, digit.transform));
            }
            digits.Add(SceneKit.Add<City2017HUDDigit>(digit, "digits", faces));
        }
        return SceneKit.Add<City2017HUDDigitDisplay>(display, "digits", digits, "count", 3);
    }

    // The layout the fuel, service and assistance screens share: panels, pay and ad buttons, banner.
    static object[] Panels(GameObject screen, string p, UnityAction pay, UnityAction ad)
    {
        // Only the centre and right panels get GUIMove. The left panel holds the icon and the pay
        // button.
        Transform t = screen.transform;
        GameObject left = UI(p + "LeftPanel", t), center = UI(p + "CenterPanel", t), right = UI(p + "RightPanel", t);
        center.AddComponent<GUIMove>();
        right.AddComponent<GUIMove>();
        // The banner button is left without a listener. Of the three screens, only assistance adds
        // one afterwards.
        GameObject banner = Btn(p + "BannerButton", t, null);
        // The array is 13 name/value pairs, ready to be passed straight to SceneKit.Set.
        return new object[] { "leftPanel", left, "centerPanel", center, "rightPanel", right, "bottomBanner", banner, "icon", Img(p + "Icon", left.transform),
            "iconBack", Img(p + "IconBack", left.transform), "payButton", Btn(p + "PayButton", left.transform, pay), "payButtonLine", Img(p + "PayLine", left.transform),
            "playAdButton", Btn(p + "AdButton", right.transform, ad), "playAdButtonLine", Img(p + "AdLine", right.transform), "walletLabel", Txt(p + "Wallet", t),
            "backImage", Img(p + "Back", t), "priceText", Txt(p + "Price", center.transform) };
    }
}
