// Host: builds the Real_City_V6 scene in code, as Unity's scene file would. This part holds the
// scene loader, the managers, the cameras, the player's car and the Car_<name> prefabs that
// Resources serves. The GUI (CityScene.Gui.cs) and the world (CityScene.World.cs) are the others.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using CnControls;
using static SceneKit;

public static partial class CityScene
{
    /// <summary>
    /// Names for the player's car root and its trigger-collider child, both made in BuildCar. They
    /// are public so that other parts can look these objects up by the same strings.
    /// </summary>
    public const string PlayerCarName = "PlayerCar", CarViewColliderName = "CarViewCollider";

    // The car lists (shop, car select, key unlocks): name, price, speed, fuel, condition (bars show value / 5).
    static readonly (string name, float price, float speed, float fuel, float condition)[] Cars =
    {
        ("NYC_Taxi", 0, 2, 2, 3), ("City_Bus", 5000, 2, 4, 4), ("London_Cab", 10000, 3, 3, 3),
        ("School_Bus", 20000, 3, 4, 5), ("Sport_Taxi", 40000, 5, 2, 3), ("Coach_Bus", 80000, 4, 5, 5),
    };
    /// <summary>
    /// Same order as Cars, so index i here names Cars[i]. The key and RegisterCarPrefabs read the
    /// names from this array.
    /// </summary>
    public static readonly string[] CarNames = Cars.Select(c => c.name).ToArray();

    // The car stands at the home point (the origin); the car manager turns it to face +X.
    static readonly Vector3 HomePosition = new Vector3(0f, 0.25f, 0f), HomeRotation = new Vector3(0f, 90f, 0f);

    /// <summary>
    /// Null until BuildManagers calls BuildCar. Every later step that reads it, BuildCameras
    /// included, runs after that call.
    /// </summary>
    static GameObject car;
    /// <summary>
    /// Filled in BuildManagers in the order city, HUD, car. WireManagers hands out the same indices
    /// 0, 1 and 2 to the pause mixers, so the order must stay.
    /// </summary>
    static AudioMixer[] mixers;

    /// <summary>
    /// All Build steps run before all Wire steps: the Wire steps look objects up by type or name,
    /// and anything not yet created would come back missing. RegisterCarPrefabs comes last because
    /// it reads car names from the car-select GUI and from every City2017CarCovered in the built
    /// scene.
    /// </summary>
    public static void Build()
    {
        BuildManagers();
        BuildGui();
        BuildWorld();
        WireManagers();
        WireGui();
        WireWorld();
        RegisterCarPrefabs();
    }

    static void BuildManagers()
    {
        // Root under which every manager object of this part is created.
        Transform m = Obj("Managers").transform;
        // Components are added with their field values as trailing name and value pairs. The
        // switch is kept so that the engine settings on the next line hold the same instance.
        City2017GameSwitch gameSwitch = Add<City2017GameSwitch>(Obj("GameSwitch", m), "isEngineV2", Host.EngineV2);
        Add<City2017EngineSettings>(Obj("EngineSettings", m), "gameSwitch", gameSwitch, "gameName", Host.Game);
        // These five settings components share one GameObject.
        GameObject settings = Obj("Settings", m);
        Add<City2017Settings>(settings);
        Add<City2017UserSettings>(settings);
        Add<City2017WorldSettings>(settings);
        Add<City2017DataStore>(settings);
        Add<City2017GameCoreObjects>(settings);
        GameObject stats = Obj("Stats", m);
        Add<City2017RemoteSettings>(stats);
        Add<City2017Stats>(stats);
        Add<City2017HWStats>(stats);
        Add<City2017UserGamePlayStats>(stats);
        // Each mixer is loaded by name and cast. The position in this array matters for the sound
        // manager on the next line and for the pause mixers in WireManagers.
        mixers = new[] { "CityMixer", "HudMixer", "CarMixer" }.Select(n => (AudioMixer)SceneKit.Asset(typeof(AudioMixer), n)).ToArray();
        FillEmpty(Add<City2017SoundManager>(Obj("Sounds", m), "cityMixer", mixers[0], "hudMixer", mixers[1], "carMixer", mixers[2]));

        // Must come before the next line, because car is null until BuildCar sets it. The car
        // manager below also looks up the car's children by name.
        BuildCar();
        VehicleControl vc = car.GetComponent<VehicleControl>();
        Add<City2017CarSettings>(Obj("CarSettings", m), "car", car, "carControl", vc);
        Add<City2017Fare>(Obj("Fare", m));
        // Runs after BuildCar because it looks up CameraOutside, CameraInside, CarBody, Cockpit
        // and the camera target and position inside the car.
        BuildCameras(m);

        // Home, shop and the car manager that swaps the player's car body.
        Transform home = Obj("HomePoint", m, HomePosition).transform, homeBus = Obj("HomePointBus", m, HomePosition).transform;
        // The chained assignment gives both home points the same +90° yaw. They already share
        // HomePosition.
        home.localEulerAngles = homeBus.localEulerAngles = HomeRotation;
        // The shop sits 500 units down -Z, away from the home point at the origin; its camera is 2
        // up and 6 back from it.
        Transform shop = Obj("Shop", null, new Vector3(0f, 0f, -500f)).transform;
        GameObject shopCamera = Obj("ShopCamera", shop, new Vector3(0f, 2f, -6f));
        Add<Camera>(shopCamera);
        // Found by name: BuildCar creates CarBody under the car and BuildCarModel creates Body
        // under it. Renaming either gives a null here and a NullReferenceException on the next
        // line.
        Transform carBody = car.transform.Find("CarBody"), model = carBody.Find("Body");
        City2017CarPrefab prefab = model.GetComponent<City2017CarPrefab>();
        // The shop list keeps the order of Cars. playerCarBodyCollider and carColliderGameObject
        // get the same collider, which BuildCar has already moved from the body to the car root.
        // Each Child call throws if BuildCar did not create the named point.
        City2017CarManager carManager = Add<City2017CarManager>(Obj("CarManager", m), "homePoint", home, "homePointBus_1", homeBus,
            "carPrefabNames", Cars.Select(c => new CarShopPrefab { name = c.name, price = c.price, speed = c.speed, fuel = c.fuel, condition = c.condition }).ToArray(),
            "shopCamera", shopCamera, "playerCar", car, "playerCarBody", carBody, "playerCarBodyMesh", model, "playerCarBodyDoor", prefab.door.body,
            "playerCarBodyLights", prefab.lights, "playerCarBodyTurbo1", Child(car, "Turbo1"), "playerCarBodyTurbo2", Child(car, "Turbo2"),
            "playerCarClient", Child(car, "ClientDoor"), "playerCarClientOut", Child(car, "ClientOutDoor"), "playerCarFuelPistol", Child(car, "FuelPistol"),
            "playerCarBodyCollider", prefab.bodyCollider, "carColliderGameObject", prefab.bodyCollider, "tireController", car.GetComponentInChildren<City2017TireController>(),
            "carPositon", Obj("ShopCarPosition", shop).transform, "carLights", car.GetComponent<City2017CarLights>(), "darkMaterial", new Material(),
            "carScreenShot", new Texture2D(512, 512));
        // The key gets the same CarNames array that feeds RegisterCarPrefabs, so every name it can
        // unlock has a Car_ prefab.
        City2017Key key = Add<City2017Key>(Obj("Key", m), "carNames", CarNames, "carManager", carManager);

        // Gameplay: the game core, clients, bonuses, trash, respawn and traffic helpers.
        Add<City2017GameCore>(Obj("GameCore", m), "car", car);
        GameObject gameplay = Obj("Gameplay", m);
        Add<City2017GameplayMenager>(gameplay);
        Add<City2017ClientMenager>(gameplay, "car", car);
        Add<City2017PassengerManager>(gameplay);
        Add<City2017BonusMenager>(Obj("BonusManager", m), "car", car);
        Add<City2017TrashMenager>(Obj("TrashManager", m), "car", car);
        CarsCreator carsCreator = Add<CarsCreator>(Obj("CarsCreator", m));
        // Respawn has the single home pose, matching HomePosition and HomeRotation of the car, and
        // an empty set of v1 traffic respawn points.
        Add<City2017CarRespawn>(Obj("Respawn", m), "positions", new[] { HomePosition }, "rotations", new[] { HomeRotation }, "car", car,
            "hand", car.GetComponentInChildren<hands>(), "carsCreator", carsCreator, "respawnPointsV1", new City2017Taxi1TrafficDetector[0]);

        // Engine v1 missions, the bus route and progress toward the next car.
        City2017BusRouteManager route = Add<City2017BusRouteManager>(Obj("BusRouteManager", m), "car", car);
        GameObject progress = Obj("Progress", m);
        // The settings component is added to the same Progress object and passed straight in as
        // the manager's settings.
        Add<City2017ProgressManager>(progress, "settings", Add<City2017ProgressManagerSettings>(progress), "key", key, "busRouteManager", route);
        GameObject v1 = Obj("TaxiV1", m);
        City2017TaxiV1Gameplay taxi = Add<City2017TaxiV1Gameplay>(v1);
        // The client manager, generator and timer are children of TaxiV1, and each holds the taxi
        // gameplay object created on the line above.
        City2017Taxi1TrafficClientManager clients = Add<City2017Taxi1TrafficClientManager>(Obj("TrafficClientManager", v1.transform),
            "taxiV1Gameplay", taxi, "car", car, "carsCreator", carsCreator, "busRouteManager", route);
        City2017Taxi1ClientGenerator generator = Add<City2017Taxi1ClientGenerator>(Obj("ClientGenerator", v1.transform), "gameplay", taxi, "clientManager", clients);
        City2017Taxi1ClientGeneratorTimer timer = Add<City2017Taxi1ClientGeneratorTimer>(Obj("ClientGeneratorTimer", v1.transform), "generator", generator,
            "gameplay", taxi, "settings", Add<City2017Taxi1ClientGeneratorSettings>(Obj("ClientGeneratorSettings", v1.transform)));
        GameObject roadLine = Obj("RoadLine", v1.transform);
        Add<LineRenderer>(Obj("Line", roadLine.transform));
        // The taxi gameplay is filled in only now because its client manager, generator and timer
        // were themselves created with a reference to it. Doing this earlier would leave these
        // fields null.
        Set(taxi, "clientManager", clients, "clientGenerator", generator, "clientGeneratorTimer", timer,
            "roadLine", Add<City2017TaxiV1RoadLine>(roadLine, "car", car.transform, "target", Obj("RoadLineTarget", v1.transform).transform, "trafficClientManager", clients));
        City2017BusV1Gameplay bus = Add<City2017BusV1Gameplay>(Obj("BusGameplay", m), "car", car, "taxiV1Gameplay", taxi, "routeManager", route,
            "clientGeneratorTimer", timer, "key", key, "busAnimator", car.GetComponentInChildren<City2017CarBusAnimator>());
        // The same late wiring as for the taxi: the bus animator lives on the car and was built
        // before the bus gameplay existed.
        Set(car.GetComponentInChildren<City2017CarBusAnimator>(), "gameplay", bus, "routeManager", route);
        // The true argument includes inactive objects, so the passenger created with the false
        // flag in BuildCar is reached as well as the front one.
        foreach (City2017CarBusPassangerAnimator p in car.GetComponentsInChildren<City2017CarBusPassangerAnimator>(true))
        {
            p.gameplay = bus;
        }

        // Ads, self-promotion banners, day and night, debug tools.
        GameObject ads = Obj("Ads", m);
        Add<City2017ADS>(ads);
        Add<City2017AdManager>(ads);
        // The banner sprite's rect covers the whole 512 by 128 texture, and the Vector2.zero pivot
        // puts its origin at the bottom-left corner.
        Texture2D bannerTexture = new Texture2D(512, 128);
        GameObject selfAds = Obj("SelfAdvertisement", m);
        Add<SelfAdvertisement>(selfAds, "banner", Add<SelfAdvertisementDownloader>(Obj("Banner", selfAds.transform)),
            "fakeBanner", Add<SelfAdvertisementDownloader>(Obj("FakeBanner", selfAds.transform), "texture", bannerTexture,
                "sprite", Sprite.Create(bannerTexture, new Rect(0f, 0f, 512f, 128f), Vector2.zero), "gameURL", "org.example.city.taxi",
                "gameName", "City Taxi", "name", "fake", "version", "1", "type", "banner"),
            "settings", Add<SelfAdvertisementSettings>(Obj("BannerSettings", selfAds.transform)));
        // Night colour is a dark blue, (0.1, 0.1, 0.25), against a white day.
        Add<City2017DayNightCycle>(Obj("DayNightCycle", m), "dayColor", Color.white, "nightColor", new Color(0.1f, 0.1f, 0.25f, 1f), "isActive", true);
        GameObject debug = Obj("Debug", m);
        Add<City2017Debug>(debug);
        Add<City2017GUITest>(debug);

        // Graphics quality on the chase camera: the world part names the scenery each tier shows.
        City2017CameraCullDistanceManager quality = Add<City2017CameraCullDistanceManager>(Child(car, "CameraOutside"), "cameraIn", Child(car, "CameraInside"),
            "cameraOut", Child(car, "CameraOutside"));
        // Each tier name builds two field names, for example "med" gives medObjectsNames and
        // medObjects. Both start empty; the world part fills them.
        foreach (string tier in new[] { "uLow", "low", "med", "high", "ultra" })
        {
            Set(quality, tier + "ObjectsNames", new string[0], tier + "Objects", new GameObject[0]);
        }
        // sceneActive is a parallel array with one true per SubScenes entry, so the two always
        // have the same length.
        Add<City2017SceneLoader>(Obj("SceneLoader", m), "scenes", SubScenes, "sceneActive", SubScenes.Select(s => true).ToArray(), "cullDistanceManager", quality);
    }

    // The player's car: a kinematic VehicleControl with its rigidbody, lights, tyres, colliders,
    // cockpit, clocks and bus doors; the body is the model of the first car, as its prefab holds it.
    static void BuildCar()
    {
        car = Obj(PlayerCarName, null, HomePosition);
        car.tag = "Player";
        car.transform.localEulerAngles = HomeRotation;
        Transform c = car.transform;
        Rigidbody rigidbody = Add<Rigidbody>(car, "mass", 1500f);
        VehicleControl vc = Add<VehicleControl>(car);
        Add<City2017Car>(car);
        GameObject carBody = Obj("CarBody", c);
        // The model is built under CarBody, giving the path CarBody/Body that BuildManagers looks
        // up.
        City2017CarPrefab model = BuildCarModel(carBody.transform);
        // worldPositionStays keeps the collider's world pose, 0.8 up, while moving it from Body to
        // the car root. The collider therefore sits outside the body subtree.
        model.bodyCollider.transform.SetParent(c, true);
        GameObject view = Obj(CarViewColliderName, c);
        Add<BoxCollider>(view, "isTrigger", true);
        // Empty anchor objects; BuildManagers finds each one by name with Child.
        foreach (string point in new[] { "Turbo1", "Turbo2", "ClientDoor", "ClientOutDoor", "FuelPistol" })
        {
            Obj(point, c);
        }

        // Lamps: the body's lamps, and the glass colliders a crash breaks.
        City2017CarLights lights = Add<City2017CarLights>(car, "car", vc);
        City2017CarPrefabLights lamps = model.lights;
        // Each public field of the three lamp parts is copied into the City2017CarLights field of
        // the same name. A lamp field with no matching name on City2017CarLights has nowhere to
        // go.
        foreach (object part in new object[] { lamps.lights, lamps.tailLights, lamps.trunkLights })
        {
            foreach (FieldInfo f in part.GetType().GetFields())
            {
                Set(lights, f.Name, f.GetValue(part));
            }
        }
        FillEmpty(lights);
        // One trigger glass per CarLightType value, named after the value plus "Glass". All of
        // them share the same rear position (0, 0.9, -2.2).
        foreach (CarLightType type in Enum.GetValues(typeof(CarLightType)))
        {
            GameObject glass = Obj(type + "Glass", c, new Vector3(0f, 0.9f, -2.2f));
            Add<BoxCollider>(glass, "isTrigger", true);
            Add<MeshRenderer>(glass);
            Add<City2017CarLight>(glass, "carLights", lights, "type", type);
        }

        // Tyres turn with speed and steering; the car manager moves them onto each new body.
        Transform[] wheels = { model.wheels.wheelFrontLeft.transform, model.wheels.wheelFrontRight.transform, model.wheels.wheelBackLeft.transform, model.wheels.wheelBackright.transform };
        string[] tireNames = { "tireFL", "tireFR", "tireBL", "tireBR" };
        City2017TireController tires = Add<City2017TireController>(Obj("Tires", c), "speed", 30f, "wheelAngle", 30f, "vc", vc,
            "tireFLV", model.tireFLV, "tireFRV", model.tireFRV, "tireBLV", model.tireBLV, "tireBRV", model.tireBRV);
        // Each tire is created under the model at its wheel's local position. Both share the Body
        // parent, so the tire lands exactly on the wheel.
        for (int i = 0; i < 4; i++)
        {
            GameObject tire = Obj(tireNames[i], model.transform, wheels[i].localPosition);
            // The field names are built from the tire name, for example tireFL and tireFL_IN, the
            // inner child of the same tire.
            Set(tires, tireNames[i], tire, tireNames[i] + "_IN", Obj(tireNames[i] + "_IN", tire.transform));
        }

        // Chase camera rig (the kit's DriftCamera, with the shake on impact) and its targets.
        Transform camPosition = Obj("Camera Position", c, new Vector3(0f, 5.53f, -10f)).transform;
        Transform camTarget = Obj("Camera Target", c, new Vector3(0f, 2.25f, 5f)).transform;
        GameObject rig = Obj("CameraRig", camPosition);
        Add<DriftCamera>(rig);
        // The rig is first placed at the camera position and then turned to face the target's
        // world position, so it starts out looking ahead over the car.
        rig.transform.LookAt(camTarget.position);
        GameObject camOut = Obj("CameraOutside", rig.transform);
        // The chase camera gets the MainCamera tag.
        camOut.tag = "MainCamera";
        Add<Camera>(camOut);
        Add<GameChangeCameraSettings>(car, "cameraPositionTransform", camPosition, "cameraTargetTransform", camTarget);
        Add<GameChangeCarSettings>(car, "carRigidbody", rigidbody, "vehicleControl", vc);

        // Cockpit: interior camera, model per game, hands, steering wheel, mirror.
        GameObject camIn = Obj("CameraInside", c, new Vector3(-0.35f, 1.2f, 0f), false);
        Add<Camera>(camIn);
        Transform cockpit = Obj("Cockpit", c).transform;
        // Each mode has its own camera and cockpit offset. The bus camera sits 2.4 up and 4.6
        // forward, the bus cockpit 0.8 up and 4.2 forward, and the taxi cockpit at the origin.
        Add<City2017CarCockpit>(cockpit.gameObject, "camera", camIn, "cameraPositionTaxi", new Vector3(-0.35f, 1.2f, 0f), "cameraPositionBus", new Vector3(-0.9f, 2.4f, 4.6f),
            "taxiCockpit", Obj("TaxiCockpit", cockpit, default(Vector3), false), "busCockpit", Obj("BusCockpit", cockpit, default(Vector3), false),
            "cockpitPositionTaxi", Vector3.zero, "cockpitPositionBus", new Vector3(0f, 0.8f, 4.2f));
        Add<hands>(Obj("Hands", cockpit));
        Add<CarSteeringWheel>(Obj("SteeringWheel", cockpit, new Vector3(-0.35f, 0.9f, 0.5f)));
        GameObject mirrorCamera = Obj("MirrorCamera", cockpit, new Vector3(0f, 1.4f, 0.8f));
        Add<Camera>(mirrorCamera);
        // The mirror and its camera share the point (0, 1.4, 0.8) in the cockpit. The mirror also
        // takes the interior camera as playerCam.
        Add<Mirror>(Obj("Mirror", cockpit, new Vector3(0f, 1.4f, 0.8f)), "mirrorCam", mirrorCamera.transform, "playerCam", camIn.transform);

        // Crashes: collider reactions, damage, smoke and shake when worn; sounds; the taxi door.
        Transform prefabs = Obj("CarPrefabs", null, default(Vector3), false).transform;
        GameObject emoticon = Obj("Emoticon", prefabs);
        Add<City2017ClientFace>(emoticon);
        // The ObjectShake added to the chase camera is passed as cameraOut, so collisions shake
        // that camera.
        FillEmpty(Add<City2017CarCollider>(car, "cameraOut", Add<ObjectShake>(camOut), "vc", vc, "emoticonPrefab", emoticon,
            "emoticonPosition", Obj("EmoticonPosition", c, new Vector3(0f, 2.5f, 0f)).transform, "emoticon2d", Obj("AngryFace", cockpit)));
        Add<City2017CarDestroyDetector>(car);
        // The destroy manager holds the CarBody object and a smoke emitter 1 up and 2 forward.
        Add<City2017CarDestroyManager>(car, "carBody", carBody, "smokeEmiter", Add<ParticleSystem>(Obj("Smoke", c, new Vector3(0f, 1f, 2f))));
        FillEmpty(Add<City2017CarAudio>(car));
        Add<City2017TaxiDoor>(car, "door", model.door.body);

        // Bus: doors, stop camera, door sounds and the two passengers that walk through the doors.
        Transform bus = Obj("Bus", c).transform;
        // Local helper that creates a named child of Bus at the given local point and returns its
        // transform.
        Transform P(string n, float x, float y, float z) => Obj(n, bus, new Vector3(x, y, z)).transform;
        City2017CarBusCamera busCamera = Add<City2017CarBusCamera>(Obj("BusCamera", bus), "cameraNormalPoint", P("CameraNormalPoint", 0f, 9.2f, -18.2f),
            "cameraNormalTargetPoint", P("CameraNormalTarget", 0f, 2.25f, 0f), "cameraStartPosition", P("CameraStartPoint", 7f, 3f, 9f),
            "cameraStartTarget", P("CameraStartTarget", 0f, 1.5f, 0f), "cameraStopPosition", P("CameraStopPoint", 9f, 4f, 1f), "cameraStopTarget", P("CameraStopTarget", 0f, 1.5f, 1f));
        City2017CarBusAudio busAudio = Add<City2017CarBusAudio>(bus.gameObject);
        FillEmpty(busAudio);
        // Four route points per door: the front route runs from inside at z 3.5 out to x 2.5, and
        // the back route ends at (4, 0, -4).
        Transform[] front = { P("FrontRoute0", 0.5f, 0.5f, 3.5f), P("FrontRoute1", 0.9f, 0.5f, 4f), P("FrontRoute2", 1.3f, 0.3f, 4f), P("FrontRoute3", 2.5f, 0f, 4f) };
        Transform[] back = { P("BackRoute0", 0.9f, 0.5f, -2f), P("BackRoute1", 1.4f, 0.2f, -2f), P("BackRoute2", 2.5f, 0f, -2f), P("BackRoute3", 4f, 0f, -4f) };
        // Each passenger starts at the first point of its own door route. The back one is created
        // with the false flag.
        GameObject[] passengers = { Obj("FrontPassenger", bus, front[0].localPosition), Obj("BackPassenger", bus, back[0].localPosition, false) };
        foreach (GameObject p in passengers)
        {
            Add<Animator>(p);
            Add<StartAnimation>(p);
            Add<City2017CarBusPassangerAnimator>(p, "frontDoorRoutePoints", front, "backDoorRoutePoints", back);
        }
        // Doors first slide 0.1 along X, then 0.6 along Z. For example, the front door goes to
        // (0.1, 0, 0.6), back-left to (0.1, 0, 0.6) and back-right to (0.1, 0, -0.6), so the two
        // back doors part.
        Vector3 slide = new Vector3(0.1f, 0f, 0f);
        // Each step-2 delay equals its step-1 duration: 0.3 when opening, 0.6 when closing.
        Add<City2017CarBusAnimator>(bus.gameObject, "frontDoorRoutePoints", front, "backDoorRoutePoints", back,
            "frontDoor", P("FrontBusDoor", 1.3f, 1f, 4f), "backDoorLeft", P("BackBusDoorLeft", 1.3f, 1f, -1.5f), "backDoorRight", P("BackBusDoorRight", 1.3f, 1f, -2.5f),
            "openStep1Duration", 0.3f, "openStep2Duration", 0.6f, "openStep2Delay", 0.3f, "closeStep1Duration", 0.6f, "closeStep2Duration", 0.3f, "closeStep2Delay", 0.6f,
            "frontDoorStep2Postion", slide, "frontDoorStep3Postion", slide + new Vector3(0f, 0f, 0.6f), "backDoorLeftStep2Postion", slide,
            "backDoorLeftStep3Postion", slide + new Vector3(0f, 0f, 0.6f), "backDoorRightStep2Postion", slide, "backDoorRightStep3Postion", slide - new Vector3(0f, 0f, 0.6f),
            "displayMaterial", new Material(), "frontPassanger", passengers[0], "backPassanger", passengers[1], "busCamera", busCamera, "busAudio", busAudio);
    }

    // One car model: the "Body" that carries City2017CarPrefab, with door, lamps, wheels, pipes, the
    // client and pump points and the body collider (tagged Player: traffic bumpers look for it).
    static City2017CarPrefab BuildCarModel(Transform parent)
    {
        // The returned component sits on this Body object; both the player's car and every Car_
        // prefab get the same layout.
        GameObject body = Obj("Body", parent);
        Transform b = body.transform;
        // Each model gets its own new material.
        Add<MeshRenderer>(body).material = new Material();
        // The lamp group sits at the rear, 0.9 up and 2.1 back, and holds the lamp children that
        // Part creates.
        Transform lamps = Obj("Lights", b, new Vector3(0f, 0.9f, -2.1f)).transform;
        GameObject collider = Obj("BodyCollider", b, new Vector3(0f, 0.8f, 0f));
        // The Player tag on the body collider marks the car for other colliders.
        collider.tag = "Player";
        Add<BoxCollider>(collider);
        Transform P(string n, float x, float y, float z) => Obj(n, b, new Vector3(x, y, z)).transform;
        Vector3 spin = new Vector3(10f, 0f, 0f);
        // BuildCar reads door, lights, wheels, bodyCollider and the four tire vectors from this
        // component. Each tire vector is (10, 0, 0).
        return Add<City2017CarPrefab>(body, "body", new City2017CarPrefab.Body { body = body, scale = Vector3.one },
            "door", new City2017CarPrefab.Door { body = P("Door", -0.9f, 0.8f, 0.3f).gameObject, scale = Vector3.one },
            "lights", Add<City2017CarPrefabLights>(lamps.gameObject, "lights", Part<City2017CarPrefabLights.Light>(lamps),
                "tailLights", Part<City2017CarPrefabLights.TailLight>(lamps), "trunkLights", Part<City2017CarPrefabLights.TrunkLight>(lamps)),
            "wheels", new City2017CarPrefab.Wheel { wheelFrontLeft = P("WheelFL", -0.8f, 0.35f, 1.3f).gameObject, wheelFrontRight = P("WheelFR", 0.8f, 0.35f, 1.3f).gameObject,
                wheelBackLeft = P("WheelBL", -0.8f, 0.35f, -1.3f).gameObject, wheelBackright = P("WheelBR", 0.8f, 0.35f, -1.3f).gameObject },
            "bodyCollider", collider, "tireFLV", spin, "tireFRV", spin, "tireBLV", spin, "tireBRV", spin,
            "fuelPistolPosition", P("FuelPistolPosition", -0.9f, 0.9f, -1.2f), "clientDoorPosition", P("ClientDoorPosition", -1.2f, 0f, 0.3f),
            "clientOutDoorPosition", P("ClientOutDoorPosition", -2f, 0f, 0.3f), "exhaustPipe1", P("ExhaustPipe1", 0.4f, 0.3f, -2.2f),
            "exhaustPipe2", P("ExhaustPipe2", -0.4f, 0.3f, -2.2f), "scale", Vector3.one);
    }

    // A plain part (lamp set, wheel set) whose every GameObject field is a child named after it.
    static T Part<T>(Transform parent) where T : new()
    {
        // Only public fields of type GameObject are set, each to a new child named after its
        // field. Every other field keeps its default, and renaming a field renames the child.
        T part = new T();
        foreach (FieldInfo f in typeof(T).GetFields().Where(f => f.FieldType == typeof(GameObject)))
        {
            f.SetValue(part, Obj(f.Name, parent));
        }
        return part;
    }

    static void BuildCameras(Transform m)
    {
        // The GUI camera is a child of Managers rather than of the car.
        GameObject camGui = Obj("CameraGUI", m);
        Add<Camera>(camGui);
        // The dashboard clocks are a screen piece in front of the GUI camera (City2017GUI3D slides them).
        FillEmpty(Add<City2017CarClocks>(Obj("Clocks", camGui.transform, new Vector3(0f, -0.23f, 0.286f))));
        Transform c = car.transform;
        // Child throws if a name is missing, whereas Find on a transform returns null. The start
        // camera points are created here, at (3, 1.5, 4) for the target and (6, 3, 8) for the
        // position.
        Add<City2017CameraMenager>(Obj("Cameras", m), "cameraOutside", Child(car, "CameraOutside"), "cameraInside", Child(car, "CameraInside"), "cameraGUI", camGui,
            "cameraOutsideItems", new GameObject[0], "cameraInsideItems", new GameObject[0], "cameraGUIItems", new GameObject[0],
            "carBody", Child(car, "CarBody"), "carInside", Child(car, "Cockpit"), "cameraOutTarget", c.Find("Camera Target"), "cameraOutPosition", c.Find("Camera Position"),
            "cameraOutTargetStart", Obj("Camera Target Start", c, new Vector3(3f, 1.5f, 4f)).transform,
            "cameraOutPositionStart", Obj("Camera Position Start", c, new Vector3(6f, 3f, 8f)).transform,
            "driftCamera", car.GetComponentInChildren<DriftCamera>());
        // The map camera is 120 above the GPS object and pitched 90°, looking straight down.
        GameObject gps = Obj("GPSCamera", m);
        GameObject gpsCamera = Obj("GPSMapCamera", gps.transform, new Vector3(0f, 120f, 0f));
        gpsCamera.transform.eulerAngles = new Vector3(90f, 0f, 0f);
        Add<Camera>(gpsCamera);
        Add<City2017GPSCamera>(gps, "car", car, "camera", gpsCamera);
    }

    // References into the GUI, found by type (the world part sets the world's own references).
    static void WireManagers()
    {
        // Go yields null when no such component exists, so these fields may stay null if the GUI
        // part builds none.
        GameObject hud = Go<City2017GUIHUD>();
        City2017GUICallCenter callCenter = Find<City2017GUICallCenter>();
        City2017GUIController guiController = Find<City2017GUIController>();
        City2017GameSwitch gameSwitch = Find<City2017GameSwitch>();
        Set(gameSwitch, "phoneGUI", Go<City2017Phone>());
        FillEmpty(gameSwitch);
        Set(Find<City2017GameCore>(), "taxiV1Gameplay", Find<City2017TaxiV1Gameplay>(), "busV1Gameplay", Find<City2017BusV1Gameplay>(), "guiController", guiController,
            "gui3D", Find<City2017GUI3D>(), "hud", hud, "clientMenager", Find<City2017ClientMenager>());
        Set(Find<City2017ADS>(), "hud", hud);
        City2017AdManager adManager = Find<City2017AdManager>();
        // The four drive axes and two buttons are found by object name as well as by type.
        Set(adManager, "hud", hud, "speedAxisForward", Find<DpadAxis>("SpeedForwardAxis"), "speedAxisBackward", Find<DpadAxis>("SpeedBackwardAxis"),
            "steerAxisLeft", Find<DpadAxis>("SteerLeftAxis"), "steerAxisRight", Find<DpadAxis>("SteerRightAxis"),
            "nitroButton", Find<SimpleButton>("NitroButton"), "breakButton", Find<SimpleButton>("BrakeButton"));
        FillEmpty(adManager);
        City2017GameplayMenager gameplay = Find<City2017GameplayMenager>();
        Set(gameplay, "hud", Find<City2017GUIHUD>());
        FillEmpty(gameplay);
        FillEmpty(Find<City2017ClientMenager>());
        Set(Find<City2017BusV1Gameplay>(), "guiHUD", Find<City2017GUIHUD>(), "busHud", Find<City2017GUIHUDBus>(), "gui3d", Find<City2017GUI3D>(), "callCenter", callCenter,
            "guiProgress", Find<City2017GUIProgress>(), "carSelect", Find<City2017GUIStartCarSelect>(), "summaryScreen", Find<City2017GUISummaryV2>(), "clock", Find<City2017Taxi1Clock>());
        Set(Find<City2017TaxiV1Gameplay>(), "guiHUD", Find<City2017GUIHUD>(), "callCenter", callCenter, "keyGui", Find<City2017GUIKey>(), "clock", Find<City2017Taxi1Clock>(),
            "goImage", Find<City2017GUIGo>(), "failTicket", Find<City2017GUIFailTicket>());
        Set(Find<City2017Taxi1ClientGenerator>(), "callCenter", callCenter);
        Set(Find<City2017TaxiV1RoadLine>(), "arrow", Find<City2017TaxiV1Arrow>());
        Set(Find<City2017CarManager>(), "gui3d", Go<City2017GUI3D>(), "phoneGui", Go<City2017Phone>(), "hudGui", hud, "guiCarShop", Find<City2017GuiCarShop>());
        Set(Find<City2017SceneLoader>(), "guiDailyBonus", Find<City2017GUIDailyBonus>());
        Set(Find<City2017GUITest>(), "guiController", guiController);
        City2017Pause pause = Find<City2017Pause>();
        // The mixers are set only when the pause object exists and its first mixer is unset, so
        // values given elsewhere are kept. The indices follow the city, HUD and car order of
        // mixers.
        if (pause != null && pause.mixer1 == null)
        {
            pause.mixer1 = mixers[0];
            pause.mixer2 = mixers[1];
            pause.mixer3 = mixers[2];
        }
    }

    // Resources serves every car the lists name as Car_<name>: the model the player's car wears.
    static void RegisterCarPrefabs()
    {
        // This is the CarPrefabs root made in BuildCar; each Car_ object becomes its child.
        Transform holder = Find<Transform>("CarPrefabs");
        City2017GUIStartCarSelect select = Find<City2017GUIStartCarSelect>();
        // The names are CarNames, then the car-select GUI's carPrefabNames (empty when the GUI or
        // the field is missing), then every City2017CarCovered carCodeName.
        IEnumerable<string> names = CarNames.Concat(select != null ? (string[])Get(select, "carPrefabNames") ?? new string[0] : new string[0])
            .Concat(All<City2017CarCovered>().Select(covered => (string)Get(covered, "carCodeName")));
        // Null and empty names are dropped, and Distinct leaves one prefab per name. For example,
        // NYC_Taxi listed in both CarNames and carPrefabNames yields a single Car_NYC_Taxi.
        foreach (string name in names.Where(n => !string.IsNullOrEmpty(n)).Distinct())
        {
            GameObject prefab = Obj("Car_" + name, holder);
            BuildCarModel(prefab.transform);
            // The registered key and the object's name are the same Car_ string.
            Resources.Register("Car_" + name, prefab);
        }
    }

    /// <summary>
    /// Searches the root and all descendants, inactive ones included. First throws
    /// InvalidOperationException when no object has that name.
    /// </summary>
    static GameObject Child(GameObject root, string name) => root.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;

    static GameObject Go<T>() where T : Component => Find<T>() is T c ? c.gameObject : null;

    // Every T in the hierarchy of the first one found (a part keeps its kind under one root).
    static T[] All<T>() where T : Component => Find<T>() is T one ? one.transform.root.GetComponentsInChildren<T>(true) : new T[0];
}
