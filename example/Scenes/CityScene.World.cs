// Host: builds the world of the Real_City_V6 scene in code (streets, stations, home, bus stops,
// junctions, traffic, pedestrians, lamps, water, GPS, world prefabs) and the scenery sub-scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using SWS;
using UnityEngine;
using UnityEngine.SceneManagement;
using PinType = City2017GPSPin.PinType;

public static partial class CityScene
{
    // The sub-scenes City2017SceneLoader loads one after another: scenery only, as Unity keeps no
    // references across scenes. The last holds one root set per quality tier (ultra low .. ultra).
    public static readonly string[] SubScenes = { "City_Terrain", "City_Buildings", "City_Details" };
    static readonly string[] wQuality = { "Details_UltraLow", "Details_Low", "Details_Medium", "Details_High", "Details_Ultra" };

    // References into the other parts (player car, managers, GUI), set by WireWorld.
    static readonly List<Action> wWires = new List<Action>();
    static float wYaw;
    static GameObject wCar, wPrefabs, wTraffic, wIsland, wStations, wGps, wJunctions, wGraph, wPavements, wClientV1, wSpotV1, wTrafficCarPrefab, wWater, wNpcSpawn;
    static GameObject[] wBonus, wTrash, wWalkers;
    static City2017HomeSpot wHome;
    static City2017BusRoute wBusRoute;
    static City2017ShoulderManager wShoulder1;
    static List<City2017StreetLamp> wLamps;
    static List<City2017CarCovered> wShopCars;

    public static void RegisterSubScenes()
    {
        SceneManager.RegisterScene(SubScenes[0], () => WScenery("Terrain", "Ground", "Roads", "Pavements", "Shore"));
        SceneManager.RegisterScene(SubScenes[1], () =>
        {
            GameObject city = WScenery("Buildings", "Block1", "Block2", "Block3", "Block4", "Garage");
            GameObject stand = WPut("WorkshopStand", city, -26, 150);
            SceneKit.Add<City2017WorkshopStand>(stand, "screw", WObj("WorkshopStandScrew", stand, 0, 1, 0), "left", new Vector3(0, 0, -20), "right", new Vector3(0, 0, 20));
        });
        SceneManager.RegisterScene(SubScenes[2], () => Array.ForEach(wQuality, q => WScenery(q, "Trees", "Props", "Signs")));
    }

    static void BuildWorld()
    {
        wWires.Clear();
        wCar = null;
        // The world is laid out in the car's frame at home (x right, z ahead), in steps of 90 degrees.
        wYaw = WCar() != null ? Mathf.Round(WCar().transform.eulerAngles.y / 90f) * 90f : 0f;
        wPrefabs = WObj("WorldPrefabs", null, 0, 0, 0, false);
        BuildWorldPrefabs();

        // v2 streets under the traffic manager (it picks ride ends among its detectors), 2018 traffic
        // cars and the SWS street; the game switch turns this off in engine v1.
        wTraffic = WObj("Traffic", null);
        City2017TrafficManager manager = SceneKit.Add<City2017TrafficManager>(wTraffic, "clientPrefab", WClient("Client", false));
        WCarLink(manager);
        WStreet(1, true, 0, 50, 0, 8);
        WStreet(2, false, -150, 500, 90, 4);

        // The cross-point graph: clockwise rings round four blocks, each corner a quarter circle.
        wGraph = WObj("TrafficGraph", null);
        SceneKit.Add<City2018TrafficCrossCore>(wGraph);
        var rings = new List<City2018TrafficCrossPoint[]> { WRing(1, 0, 100), WRing(2, -100, 200), WRing(3, 0, 300), WRing(4, -100, 400) };
        // Engine v2 only (under the traffic): two rings joined both ways by forks, where a car turning right blinks.
        rings.Add(WRing(5, 300, 100, wTraffic));
        rings.Add(WRing(6, 300, 200, wTraffic));
        rings[4][3].nextPoints = new[] { rings[4][4], rings[5][1] };
        rings[5][9].nextPoints = new[] { rings[5][10], rings[4][7] };
        (int ring, int point)[] starts = { (0, 2), (0, 1), (0, 7), (4, 1) };
        for (int i = 0; i < starts.Length; i++)
        {
            WTrafficCar("TrafficCar" + (i + 1), wTraffic, rings[starts[i].ring][starts[i].point]);
        }

        // SWS street: NPCStreet lays its spawn points ("Spawn point N") along the Bezier path.
        GameObject street = WPut("NPCStreet1", wTraffic, -30, 10);
        BezierPathManager path = street.AddComponent<BezierPathManager>();
        path.waypoints = Enumerable.Range(0, 4).Select(i => WObj("NPCStreet1Waypoint" + (i + 1), street, 0, 0, 40 * i).transform).ToArray();
        SceneKit.Add<NPCStreet>(street, "pathContainer", path, "spawnPrefab", wNpcSpawn, "maxCars", 1);

        // Fuel pumps, the service garage and covered shop cars; City2017Spots shows and hides them.
        wStations = WObj("Stations", null);
        SceneKit.Add<City2017Spots>(wStations);
        for (int i = 1; i <= 2; i++)
        {
            string n = "FuelPump" + i;
            GameObject pump = WPut(n, wStations, 20, 90 + 10 * i);
            LineRenderer hose = WObj(n + "Hose", pump).AddComponent<LineRenderer>();
            hose.positionCount = 2;
            hose.enabled = false;
            GameObject sound = WObj(n + "Sound", pump, 0, 0, 0, false);
            sound.AddComponent<AudioSource>();
            WCarLink(SceneKit.Add<City2017FuelPump>(pump, "spot", WSpot(n + "Spot", pump, CarDetectorType.Fuel, -5), "fuelPistol", WObj(n + "Pistol", pump, -1, 1, 0, false),
                "fuelLineStartPoint", WObj(n + "HoseStart", pump, 0, 1, 0), "fuelLineMetaPoint", WObj(n + "HoseEnd", pump, -4, 1, 0), "pompSound", sound, "lineRenderer", hose));
            WPin(n + "GpsPin", pump, PinType.gasStation);
        }
        GameObject service = WPut("Service1", wStations, -20, 150);
        City2017Service garage = SceneKit.Add<City2017Service>(service, "spot", WSpot("ServiceSpot", service, CarDetectorType.Service), "door", WObj("ServiceDoor", service),
            "sound", WObj("ServiceSound", service, 0, 0, 0, false), "cameraOutTarget", WObj("ServiceCameraTarget", service, 0, 1, 0), "cameraOutPosition", WObj("ServiceCameraPosition", service, 6, 4, -8),
            "cameraOutTargetObject", WObj("ServiceCameraTargetMover", service), "cameraOutPositionObject", WObj("ServiceCameraPositionMover", service), "carExitTarget", WObj("ServiceExit", service, 0, 0, 15));
        WCarLink(garage);
        WPin("ServiceGpsPin", service, PinType.mechanicStation);
        wShopCars = new List<City2017CarCovered>();
        for (int i = 1; i <= 2; i++)
        {
            GameObject spot = WTrigger(WPut("ShopCar" + i + "Spot", wStations, -20, 240 + 20 * i));
            wShopCars.Add(SceneKit.Add<City2017CarCovered>(spot, "carTransform", WObj("ShopCar" + i + "Stand", spot, -5, 0, 0), "pin", WObj("ShopCar" + i + "Pin", spot)));
            WCarLink(wShopCars[i - 1]);
            WPin("ShopCar" + i + "GpsPin", spot, PinType.shop);
        }

        // Home: the car starts in this spot (its Start hides it until Show).
        GameObject home = WTrigger(WPut("HomeSpot", null, 0, 0));
        wHome = SceneKit.Add<City2017HomeSpot>(home, "pin", WObj("HomeSpotPin", home));
        WCarLink(wHome);
        WPin("HomeGpsPin", home, PinType.home);

        // The bus route: stops on the right of the avenue, 100 apart, all served on the right.
        GameObject route = WObj("BusRoute", null);
        var stops = new List<City2017BusRoutePoint>();
        for (int i = 1; i <= 12; i++)
        {
            GameObject stop = WPut("BusStop" + i, route, 7, 100 + 100 * i);
            stops.Add(SceneKit.Add<City2017BusRoutePoint>(stop, "leftPosition", WObj("BusStop" + i + "Left", stop, -14, 0, 0), "rightPosition", WObj("BusStop" + i + "Right", stop)));
            SceneKit.Add<City2017ClientSpotBus>(stop, "frontClientTargetTransform", WObj("BusStop" + i + "FrontTarget", stop, -3, 0, 4), "backClientTargetTransform", WObj("BusStop" + i + "BackTarget", stop, -3, 0, -5));
        }
        wBusRoute = SceneKit.Add<City2017BusRoute>(route, "stopPoints", stops, "stopPointsDirection", Enumerable.Repeat(City2017BusRoutePointDirection.Right, stops.Count).ToArray());

        // Engine v1 junctions: a 5 x 8 grid, 100 apart. Their left/right/up/down neighbours are the
        // ones toward world -x/+x/+z/-z, as City2017Taxi1TrafficDetector.GetSide names them.
        wJunctions = WObj("Junctions", null);
        var grid = new Dictionary<(int, int), City2017Taxi1TrafficDetector>();
        for (int i = 0; i < 40; i++)
        {
            GameObject go = WTrigger(WPut("Junction" + (i + 1), wJunctions, -200 + 100 * (i % 5), 100 + 100 * (i / 5)));
            grid[(Mathf.RoundToInt(go.transform.position.x), Mathf.RoundToInt(go.transform.position.z))] = SceneKit.Add<City2017Taxi1TrafficDetector>(go);
        }
        foreach (KeyValuePair<(int x, int z), City2017Taxi1TrafficDetector> j in grid)
        {
            GameObject Next(int dx, int dz) => grid.TryGetValue((j.Key.x + dx, j.Key.z + dz), out City2017Taxi1TrafficDetector n) ? n.gameObject : null;
            City2017Taxi1TrafficDetector d = j.Value;
            d.leftDetector = Next(-100, 0);
            d.rightDetector = Next(100, 0);
            d.upDetector = Next(0, 100);
            d.downDetector = Next(0, -100);
            SceneKit.Set(d, "left", d.leftDetector != null, "right", d.rightDetector != null, "up", d.upDetector != null, "down", d.downDetector != null);
            SceneKit.FillEmpty(d);
            WCarLink(d, "carBody");
            wWires.Add(() => SceneKit.Set(d, "clientManager", SceneKit.Find<City2017Taxi1TrafficClientManager>()));
        }

        // Pavements on the left of the avenue: entering one puts two pedestrians on it.
        wPavements = WObj("Pavements", null);
        for (int i = 1; i <= 3; i++)
        {
            GameObject shoulder = WPut("Shoulder" + i, wPavements, -8, 200 * i - 100);
            GameObject detector = WTrigger(WObj("Pavement" + i, shoulder, -15.5f, 0, 29.5f));
            detector.transform.localScale = new Vector3(30, 1, 60);
            detector.AddComponent<MeshRenderer>();
            SceneKit.Add<City2017ShoulderCarDetector>(detector);
            City2017ShoulderManager m = SceneKit.Add<City2017ShoulderManager>(shoulder, "lengthCount", 4f, "detector", detector,
                "left", WObj("Shoulder" + i + "Left", shoulder, -29, 0, 0), "right", WObj("Shoulder" + i + "Right", shoulder, -1, 0, 0));
            wShoulder1 = i == 1 ? m : wShoulder1;
        }

        // Street lamps along the avenue; the last two stand on the island.
        wIsland = WPut("Island", null, 300, 300);
        WObj("IslandGround", wIsland).AddComponent<MeshRenderer>();
        GameObject lamps = WObj("StreetLamps", null);
        wLamps = new List<City2017StreetLamp>();
        for (int i = 1; i <= 8; i++)
        {
            GameObject lamp = i <= 6 ? WPut("StreetLamp" + i, lamps, -10, 100 * i - 75) : WObj("StreetLamp" + i, wIsland, 0, 0, 20 * i - 140);
            lamp.AddComponent<BoxCollider>();
            wLamps.Add(SceneKit.Add<City2017StreetLamp>(lamp, "spark", WObj("StreetLamp" + i + "Light", lamp, 0, 6, 0, false)));
        }

        // Walls a crash costs nothing on (the car collider checks these names).
        GameObject walls = WObj("Walls", null);
        WPut("Block Wall", walls, -60, 0).AddComponent<BoxCollider>();
        WPut("Invisible Wall", walls, 60, 0).AddComponent<BoxCollider>();

        // Water: a car whose pivot sinks below this level is lost.
        wWater = WObj("Water", null, 0, -3, 0);
        WCarLink(SceneKit.Add<City2017Water>(wWater, "splashAudio", wWater.AddComponent<AudioSource>()));
        WCarLink(SceneKit.Add<Quay>(WPut("Quay", null, 0, -20, 180)));

        // GPS: the route line on the minimap and its target.
        wGps = WObj("GPS", null);
        SceneKit.Add<City2017GPS>(wGps);
        GameObject gpsRoute = WObj("GPSRoute", wGps);
        WObj("GPSLine", gpsRoute).AddComponent<LineRenderer>();
        WCarLink(SceneKit.Add<City2017GPSRoute>(gpsRoute, "target", WObj("GPSTarget", gpsRoute).transform, "noSignal", WObj("GPSNoSignal", gpsRoute, 0, 0, 0, false)));
    }

    // Prefabs (assets in Unity): held under an inactive holder so they never run themselves.
    static void BuildWorldPrefabs()
    {
        wClientV1 = WClient("ClientV1", true);
        wSpotV1 = WSpot("ClientSpotV1", wPrefabs, CarDetectorType.Passenger, 0, true);
        wTrafficCarPrefab = WTrafficCar("TrafficCarPrefab", wPrefabs, null);
        wWalkers = new[] { WWalker("Man", wPrefabs, false), WWalker("Woman", wPrefabs, false) };
        GameObject npcCar = WObj("NPCCar", wPrefabs);
        npcCar.tag = "Car";
        npcCar.AddComponent<BoxCollider>();
        npcCar.AddComponent<StreetNPC>();
        wNpcSpawn = WTrigger(WObj("NPCSpawn", wPrefabs));
        WCarLink(SceneKit.Add<NPCStreetSpawn>(wNpcSpawn, "npCarPrefab", npcCar), "playerCar");
        wBonus = new[] { WBonus("BonusFuel", City2017BonusItemType.Fuel), WBonus("BonusMoney", City2017BonusItemType.Money), WBonus("BonusRepair", City2017BonusItemType.Healt) };
        wTrash = Enumerable.Range(1, 3).Select(i => WObj("Trash" + i, wPrefabs)).ToArray();
        Array.ForEach(wTrash, t => t.AddComponent<MeshRenderer>());
    }

    static void WireWorld()
    {
        wWires.ForEach(wire => wire());
        GameObject car = WCar();
        WSet<City2017GameSwitch>("island", wIsland, "traffic", wTraffic, "stations", wStations, "gps", wGps);
        WSet<City2017ClientMenager>("traffic", wTraffic);
        WSet<City2017GameplayMenager>("spots", wStations, "startShoulder", wShoulder1.gameObject);
        WSet<City2017Taxi1TrafficClientManager>("clientPrefab", wClientV1, "clientSpotPrefab", wSpotV1, "detectorsCoreObject", wJunctions);
        WSet<CarsCreator>("carPrefabs", new[] { wTrafficCarPrefab }, "crossPoints", wGraph);
        WSet<City2017CarRespawn>("detectorsV1", wJunctions);
        WSet<City2017BusRouteManager>("activeRoute", wBusRoute);
        WSet<City2017BonusMenager>("bonusObjects", wBonus);
        WSet<City2017TrashMenager>("trashObjects", wTrash);
        WSet<City2017DayNightCycle>("streetLamps", wLamps, "streetLampsOff_Taxi1", new[] { wLamps[4].gameObject, wLamps[5].gameObject });
        WSet<City2017GUIStartCarSelect>("homeSpot", wHome);
        WSet<City2017CarManager>("homeSpot", wHome);
        City2017CarManager carManager = SceneKit.Find<City2017CarManager>();

        // Each covered car needs a code name (its Start drops a spot without one); the shop it
        // opens starts on the player's current car.
        CarShopPrefab[] cars = carManager != null ? SceneKit.Get(carManager, "carPrefabNames") as CarShopPrefab[] : null;
        for (int i = 0; i < wShopCars.Count; i++)
        {
            string name = cars != null && cars.Length > i + 1 ? cars[i + 1].name : "Car" + (i + 2);
            SceneKit.Set(wShopCars[i], "carCodeName", name, "carManager", carManager);
        }
        SceneKit.Set(wHome, "carSelect", SceneKit.Find<City2017GUIStartCarSelect>(), "carManager", carManager);

        // Each quality tier shows its own scenery root from City_Details.
        string[] tiers = { "uLow", "low", "med", "high", "ultra" };
        for (int i = 0; i < tiers.Length; i++)
        {
            WSet<City2017CameraCullDistanceManager>(tiers[i] + "ObjectsNames", new[] { wQuality[i] }, tiers[i] + "Objects", new GameObject[1]);
        }

        // The pavements belong under the pedestrian manager, which sits on the gameplay object.
        City2017ShoulderNPCManager walkers = SceneKit.Find<City2017ShoulderNPCManager>();
        if (walkers == null)
        {
            City2017GameplayMenager gameplay = SceneKit.Find<City2017GameplayMenager>();
            walkers = (gameplay != null ? gameplay.gameObject : wPavements).AddComponent<City2017ShoulderNPCManager>();
        }
        wPavements.transform.SetParent(walkers.transform, true);
        Vector2[] offsets = Enumerable.Range(0, 8).Select(i => new Vector2(i * 0.125f, 0)).ToArray();
        SceneKit.Set(walkers, "npcObjects", wWalkers, "car", car, "manTextureOffset", offsets, "womanTextureOffset", offsets, "gps", wGps);

        GameObject waterScreen = SceneKit.Find<GameObject>("WaterScreen");
        SceneKit.Set(wWater.GetComponent<City2017Water>(), "waterScreen", waterScreen != null ? waterScreen : WObj("WaterScreen", wWater, 0, 0, 0, false));
    }

    static GameObject WCar()
    {
        return wCar != null ? wCar : (wCar = SceneKit.Find<GameObject>(PlayerCarName));
    }

    static void WCarLink(Component component, string field = "car")
    {
        wWires.Add(() => SceneKit.Set(component, field, WCar()));
    }

    static void WSet<T>(params object[] fields) where T : Component
    {
        T component = SceneKit.Find<T>();
        if (component != null)
        {
            SceneKit.Set(component, fields);
        }
    }

    static GameObject WObj(string name, GameObject parent, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        return SceneKit.Obj(name, parent != null ? parent.transform : null, new Vector3(x, y, z), active);
    }

    // An object at (x, z) of the car's home frame, turned by yaw from the car's heading there.
    static GameObject WPut(string name, GameObject parent, float x, float z, float yaw = 0)
    {
        float a = wYaw * Mathf.Deg2Rad, sin = Mathf.Round(Mathf.Sin(a)), cos = Mathf.Round(Mathf.Cos(a));
        GameObject go = SceneKit.Obj(name, parent != null ? parent.transform : null, new Vector3(x * cos + z * sin, 0, z * cos - x * sin));
        go.transform.localEulerAngles = new Vector3(0, wYaw + yaw, 0);
        return go;
    }

    static GameObject WTrigger(GameObject go)
    {
        go.AddComponent<BoxCollider>().isTrigger = true;
        return go;
    }

    static GameObject WScenery(string root, params string[] parts)
    {
        GameObject go = WObj(root, null);
        Array.ForEach(parts, part => WObj(root + part, go).AddComponent<MeshRenderer>());
        return go;
    }

    // A minimap pin; it faces the GPS camera.
    static GameObject WPin(string name, GameObject parent, PinType type, bool active = true)
    {
        GameObject go = WObj(name, parent, 0, 0, 0, active);
        City2017GPSPin pin = SceneKit.Add<City2017GPSPin>(go, "type", type);
        SceneKit.FillEmpty(pin);
        wWires.Add(() =>
        {
            City2017GPSCamera gpsCamera = SceneKit.Find<City2017GPSCamera>();
            if (gpsCamera != null && SceneKit.Get(gpsCamera, "camera") is GameObject camera)
            {
                SceneKit.Set(pin, "cameraObject", camera);
            }
        });
        return go;
    }

    // A stop spot: the car must stand still in it, lined up with it (identity rotation: facing +z).
    static GameObject WSpot(string name, GameObject parent, CarDetectorType type, float x = 0, bool gpsPin = false)
    {
        GameObject spot = WTrigger(WObj(name, parent, x));
        SceneKit.Add<City2017PassengerCarDetectior>(spot, "type", type, "pin", WObj(name + "Pin", spot), "gpsPin", gpsPin ? WPin(name + "GpsPin", spot, PinType.client, false) : null);
        return spot;
    }

    static void WStreet(int n, bool fourLine, float x, float z, float yaw, int detectors)
    {
        GameObject street = WPut("Street" + n, wTraffic, x, z, yaw);
        SceneKit.Add<City2017TrafficLineGenerator>(street, "isFourLine", fourLine);
        for (int i = 1; i <= detectors; i++)
        {
            SceneKit.Add<City2017TrafficDetector>(WTrigger(WObj("Street" + n + "Detector" + i, street, 0, 0, 100 * (i - 1))));
        }
    }

    // A clockwise ring round the block [x, x+100] x [z, z+100]: per corner an in point, an out point
    // (the quarter circle between them turns right) and a mid point on the next side.
    static City2018TrafficCrossPoint[] WRing(int n, float x, float z, GameObject parent = null)
    {
        GameObject ring = WObj("Ring" + n, parent != null ? parent : wGraph);
        Vector3[] corners = { new Vector3(x, 0, z), new Vector3(x, 0, z + 100), new Vector3(x + 100, 0, z + 100), new Vector3(x + 100, 0, z) };
        var points = new List<City2018TrafficCrossPoint>();
        for (int i = 0; i < 4; i++)
        {
            Vector3 prev = corners[(i + 3) % 4], at = corners[i], next = corners[(i + 1) % 4];
            Vector3 outPoint = at + (next - at).normalized * 10, nextIn = next + (at - next).normalized * 10;
            foreach (Vector3 p in new[] { at + (prev - at).normalized * 10, outPoint, (outPoint + nextIn) / 2 })
            {
                points.Add(SceneKit.Add<City2018TrafficCrossPoint>(WPut("Ring" + n + "Point" + (points.Count + 1), ring, p.x, p.z)));
            }
        }
        for (int i = 0; i < points.Count; i++)
        {
            points[i].nextPoints = new[] { points[(i + 1) % points.Count] };
        }
        return points.ToArray();
    }

    // A 2018 traffic car: hazard lights, bumpers (front: other cars; "PlayerDetector": the player
    // ahead; "Body": the player's hit breaks it) and wheels.
    static GameObject WTrafficCar(string name, GameObject parent, City2018TrafficCrossPoint start)
    {
        GameObject go = WObj(name, parent);
        go.tag = "Car";
        Rigidbody body = go.AddComponent<Rigidbody>();
        body.useGravity = false;
        GameObject[] lights = { WObj(name + "LeftLights", go), WObj(name + "RightLights", go) };
        Array.ForEach(lights, l => SceneKit.Add<City2017LightBlink>(l, "lamp", WObj(l.name + "Lamp", l)));
        GameObject bodyCollider = WObj(name + "BodyCollider", go);
        bodyCollider.tag = "Car";
        bodyCollider.AddComponent<BoxCollider>();
        City2018TrafficCar car = SceneKit.Add<City2018TrafficCar>(go, "startPoint", start, "leftLights", lights[0], "rightLights", lights[1], "rigidbody", body, "carBodyCollider", bodyCollider, "maxSpeed", 8f);
        SceneKit.Add<City2018TrafficCarBumper>(WTrigger(WObj(name + "Bumper", go, 0, 0, 4)));
        SceneKit.Add<City2018TrafficCarBumper>(WTrigger(WObj(name + "PlayerDetector", go, 0, 0, 6)), "playerDetector", true);
        SceneKit.Add<City2018TrafficCarBumper>(WTrigger(WObj(name + "Body", go)), "bodyDetector", true);
        for (int i = 1; i <= 4; i++)
        {
            GameObject tire = WObj(name + "Tire" + i, go, i % 2 == 0 ? 1 : -1, 0, i > 2 ? -1.5f : 1.5f);
            SceneKit.Add<City2017FakeTire>(tire, "car", car, "materials", new[] { new Material(), new Material() }, "renderer", tire.AddComponent<MeshRenderer>());
        }
        return go;
    }

    // A pedestrian figure (Man/Woman for the pavements, or a client's): ragdoll, animator, skin.
    static GameObject WWalker(string name, GameObject parent, bool client)
    {
        GameObject go = WObj(name, parent);
        go.AddComponent<Animator>();
        go.AddComponent<CapsuleCollider>().isTrigger = true;
        WObj(name + "Skin", go).AddComponent<SkinnedMeshRenderer>().materials = new[] { new Material() };
        NPC npc = SceneKit.Add<NPC>(go, "ragDoll", WObj(name + "Ragdoll", go, 0, 0, 0, false), "isClient", client);
        if (!client)
        {
            go.AddComponent<City2017NPC>();
        }
        wWires.Add(() => SceneKit.Set(npc, "taxiV1Gameplay", SceneKit.Find<City2017TaxiV1Gameplay>()));
        return go;
    }

    // A waiting client. The v2 one brings its spot ("ClientSpot", on the road beside it); v1 gets a
    // ClientSpotV1 copy from the traffic client manager, and targets for its GPS and road line.
    static GameObject WClient(string name, bool v1)
    {
        GameObject go = WObj(name, wPrefabs);
        City2017Passenger passenger = SceneKit.Add<City2017Passenger>(go);
        GameObject npc = WWalker(name + "NPC", go, true);
        if (v1)
        {
            City2017Taxi1TrafficClient traffic = SceneKit.Add<City2017Taxi1TrafficClient>(go, "gpsTarget", WObj(name + "GpsTarget", go).transform, "lineTarget", WObj(name + "LineTarget", go, -2, 0, 0).transform);
            wWires.Add(() => SceneKit.Set(traffic, "clientManager", SceneKit.Find<City2017Taxi1TrafficClientManager>()));
            // The figure walks as a street walker until the bus doors take it (City2017CarBusAnimator).
            npc.AddComponent<City2017PassengerAnimator>();
        }
        else
        {
            passenger.spot = npc.GetComponent<NPC>().spot = WSpot("ClientSpot", go, CarDetectorType.Passenger, -3.5f, true);
        }
        WCarLink(passenger);
        wWires.Add(() => SceneKit.Set(passenger, "clientMenager", SceneKit.Find<City2017ClientMenager>(), "taxiV1Gameplay", SceneKit.Find<City2017TaxiV1Gameplay>()));
        return go;
    }

    // A roadside bonus (fuel, money or repair); driving through it pays it.
    static GameObject WBonus(string name, City2017BonusItemType type)
    {
        GameObject go = WTrigger(WObj(name, wPrefabs));
        GameObject icon = WObj(name + "Icon", go), glow = WObj(name + "Glow", go);
        City2017BonusItem bonus = SceneKit.Add<City2017BonusItem>(go, "type", type, "icon", icon, "glow", glow, "glowImage", WObj(name + "GlowImage", glow),
            "miniIcon", WObj(name + "MiniIcon", icon, 0, 0, 0, false), "normalIcon", WObj(name + "NormalIcon", icon, 0, 0, 0, false), "bigIcon", WObj(name + "BigIcon", icon, 0, 0, 0, false));
        WCarLink(bonus);
        wWires.Add(() => SceneKit.Set(bonus, "phone", SceneKit.Find<City2017Phone>()));
        return go;
    }
}
