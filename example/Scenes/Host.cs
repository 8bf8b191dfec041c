// Host: the player's side of the game. Options, the command loop (one command a line) and the
// `state` report; it delivers input, taps and the physics events that Unity's player would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public static bool EngineV2 = true;
    public static GameName Game = GameName.Bus_1;
    public static string Identifier;
    public static readonly Dictionary<string, (Action press, Action release)> Holds = new Dictionary<string, (Action, Action)>();

    // Screens reported by `state`: a label and the script that sits on the screen's root object.
    static readonly (string, Type)[] Screens =
    {
        ("HUD", typeof(City2017GUIHUD)), ("Phone", typeof(City2017Phone)), ("Fuel", typeof(City2017GUIFuel)),
        ("Service", typeof(City2017GUIService)), ("Assistance", typeof(City2017GUIAssistance)),
        ("SummaryV2", typeof(City2017GUISummaryV2)), ("FailTicket", typeof(City2017GUIFailTicket)),
        ("CarSelect", typeof(City2017GUIStartCarSelect)), ("NewCar", typeof(City2017GUIStartNewCar)),
        ("CarShop", typeof(City2017GuiCarShop)), ("Key", typeof(City2017GUIKey)), ("Pause", typeof(City2017GUIPause)),
        ("CallCenter", typeof(City2017GUICallCenter)), ("Call", typeof(City2017GUICallCenterIcon)), ("BusHUD", typeof(City2017GUIHUDBus)),
        ("DailyBonus", typeof(City2017GUIDailyBonus)), ("Ticket", typeof(City2017GUITicket)),
        ("AdCornerBanner", typeof(City2017AdsCornerBanner)), ("AdCornerBonus", typeof(City2017AdsCornerBonus)),
        ("Gui3D", typeof(City2017GUI3D)), ("Clock", typeof(City2017Taxi1Clock)), ("Go", typeof(City2017GUIGo)), ("WrongWay", typeof(City2017TaxiV1Arrow)),
    };

    static readonly string[] Commands = { "wait", "tap", "press", "release", "drive", "enter", "exit", "hit", "key", "state" };

    public static void Run(TextReader input)
    {
        string line;
        while ((line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            try
            {
                Execute(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + line + ": " + e.Message);
            }
        }
    }

    // Object names may hold spaces ("Invisible Wall"): a name is the rest of the line, less a
    // trailing number for `hit` and, for `enter`/`exit`, less a trailing name of the collider that enters.
    static void Execute(string[] a)
    {
        string cmd = a[0].ToLowerInvariant(), rest = string.Join(" ", a.Skip(1));
        if (cmd == "state")
        {
            State();
            return;
        }
        if (!Commands.Contains(cmd))
        {
            throw new ArgumentException("unknown command");
        }
        if (a.Length < 2 || (a.Length < 3 && (cmd == "drive" || cmd == "hit")))
        {
            throw new ArgumentException("missing argument");
        }
        switch (cmd)
        {
            case "wait":
                PlayerLoop.Run(Num(a[1]));
                return;
            case "drive":
                // The input comes from the HUD's axes (HostDriveAxis lets it go when they hide).
                if (!Named("SpeedForwardAxis").activeInHierarchy)
                {
                    throw new ArgumentException("the HUD's drive controls are not shown");
                }
                VehicleControl vc = Car().GetComponent<VehicleControl>();
                vc.accel = Num(a[1]);
                vc.steer = Num(a[2]);
                vc.brake = false;
                return;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true));
                break;
            case "tap":
                Button button = Shown(rest).GetComponent<Button>();
                if (button == null || !button.interactable)
                {
                    throw new ArgumentException(rest + " is not a button that can be tapped");
                }
                button.onClick.Invoke();
                break;
            case "press":
            case "release":
                if (!Holds.TryGetValue(rest, out var hold))
                {
                    throw new ArgumentException(rest + " is not a hold button");
                }
                GameObject holder = Find(rest);
                if (holder != null && !holder.activeInHierarchy)
                {
                    throw new ArgumentException(rest + " is not shown");
                }
                (cmd == "press" ? hold.press : hold.release)();
                break;
            case "enter":
            case "exit":
                string collider = null;
                if (Find(rest) == null && a.Length > 2)
                {
                    collider = a[a.Length - 1];
                    rest = string.Join(" ", a.Skip(1).Take(a.Length - 2));
                }
                GameObject target = Shown(rest);
                Collider[] colliders = target.GetComponents<Collider>();
                if (cmd == "enter" && colliders.Length > 0 && colliders.All(c => !c.enabled))
                {
                    throw new ArgumentException(rest + " has no enabled collider");
                }
                target.SendMessage(cmd == "enter" ? "OnTriggerEnter" : "OnTriggerExit", CarCollider(target, collider), SendMessageOptions.DontRequireReceiver);
                break;
            case "hit":
                GameObject other = Named(string.Join(" ", a.Skip(1).Take(a.Length - 2)));
                Collider[] solid = other.GetComponents<Collider>();
                if (solid.Length > 0 && solid.All(c => c.isTrigger))
                {
                    throw new ArgumentException(other.name + " has only trigger colliders");
                }
                GameObject car = Car();
                Vector3 velocity = car.transform.forward * Num(a[a.Length - 1]);
                car.SendMessage("OnCollisionEnter", new Collision(other, velocity), SendMessageOptions.DontRequireReceiver);
                other.SendMessage("OnCollisionEnter", new Collision(car, velocity), SendMessageOptions.DontRequireReceiver);
                break;
        }
        PlayerLoop.Run(Time.fixedDeltaTime);
    }

    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // The player's car: the object tagged "Player" that drives; the car manager may have rebuilt it.
    internal static VehicleControl PlayerControl() => UnityEngine.Object.FindObjectsOfType<VehicleControl>().FirstOrDefault(v => v.gameObject.tag == "Player");

    static GameObject Car()
    {
        VehicleControl vc = PlayerControl();
        return vc != null ? vc.gameObject : throw new InvalidOperationException("no player car");
    }

    // Spot triggers test the car's body collider (tagged "Player", below the VehicleControl); the
    // street NPC spawns look for the wide "CarViewCollider". A third argument names another child,
    // or another object's collider (a traffic car's body entering the bumper of the car behind).
    static Collider CarCollider(GameObject target, string name)
    {
        GameObject car = Car();
        name = name ?? (target.GetComponent<NPCStreetSpawn>() != null ? CityScene.CarViewColliderName : null);
        Collider found = car.GetComponentsInChildren<Collider>(true).FirstOrDefault(c => name == null ? c.gameObject.tag == "Player" : c.gameObject.name == name);
        found = found ?? (name != null ? Find(name)?.GetComponent<Collider>() : null);
        return found != null ? found : throw new ArgumentException("no collider " + name);
    }

    // An active object of that name (scene objects and copies made at run time), else a held one.
    static GameObject Find(string name)
    {
        Transform live = UnityEngine.Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.gameObject.name == name);
        return live != null ? live.gameObject : SceneKit.Find<GameObject>(name);
    }

    static GameObject Named(string name)
    {
        GameObject found = Find(name);
        return found != null ? found : throw new ArgumentException("no object named " + name);
    }

    static GameObject Shown(string name)
    {
        GameObject go = Named(name);
        return go.activeInHierarchy ? go : throw new ArgumentException(name + " is not shown");
    }

    static void State()
    {
        Console.WriteLine("wallet: " + Fmt(City2017DataStore.GetWallet()));
        Console.WriteLine("fuel: " + Read(() => Fmt(City2017CarSettings.GetFuel()) + " of " + Fmt(City2017CarSettings.GetMaxFuel())));
        Console.WriteLine("condition: " + Read(() => Fmt(City2017CarSettings.GetCondition()) + " of " + Fmt(City2017CarSettings.GetMaxCondition())));
        Console.WriteLine("car status: " + City2017CarSettings.GetCarStatus());
        Console.WriteLine("engine status: " + City2017CarSettings.GetEngineStatus());
        Console.WriteLine("fare: price " + Fmt(City2017Fare.GetPrice()) + " tip " + Fmt(City2017Fare.GetTip()) + " time " + Fmt(City2017Fare.GetCounterTime()) + " of " + Fmt(City2017Fare.GetCounterMaxTime()));
        Console.WriteLine("speed: " + Read(() => Fmt(Car().GetComponent<VehicleControl>().GetSpeed())));
        List<string> shown = new List<string>();
        foreach ((string label, Type type) in Screens)
        {
            foreach (UnityEngine.Object screen in UnityEngine.Object.FindObjectsOfType(type))
            {
                // A screen whose root is an image (the wrong-way sign) or a canvas (the ticket) shows only while it is on.
                Image image = ((Component)screen).GetComponent<Image>();
                Canvas canvas = ((Component)screen).GetComponent<Canvas>();
                if (((Component)screen).gameObject.activeInHierarchy && (image == null || image.enabled) && (canvas == null || canvas.enabled) && !shown.Contains(label))
                {
                    shown.Add(label);
                }
            }
        }
        GameObject summary = SceneKit.Find<City2017GUIController>() is City2017GUIController gui ? SceneKit.Get(gui, "summary") as GameObject : null;
        if (summary != null && summary.activeInHierarchy)
        {
            shown.Add("Summary");
        }
        Console.WriteLine("screens: " + string.Join(", ", shown));
        // The fuel and service screens' bottom banners: a visit lowers one, its summary raises it again.
        Console.WriteLine("banners: fuel " + BannerY<City2017GUIFuel>() + ", service " + BannerY<City2017GUIService>());
        // The camera, and the dashboard clocks' needles (speed, fuel, condition) and fuel lamp.
        Console.WriteLine("camera: " + Read(() => City2017CameraMenager.CameraInside() ? "inside" : "outside"));
        City2017CarClocks clocks = SceneKit.Find<City2017CarClocks>();
        Console.WriteLine("clocks: " + (clocks == null ? "n/a" : "speed " + Fmt((float)SceneKit.Get(clocks, "speed")) + ", fuel " + Fmt((float)SceneKit.Get(clocks, "fuel"))
            + ", condition " + Fmt((float)SceneKit.Get(clocks, "condition")) + ", fuel lamp " + (((GameObject)SceneKit.Get(clocks, "fuelLedIndicator")).activeSelf ? "on" : "off")));
        // The player's car as the game keeps it, and the key screen's caption while it shows.
        Console.WriteLine("car: " + PlayerPrefs.GetString("Car_player_name"));
        City2017GUIKeyCaption caption = SceneKit.Find<City2017GUIKeyCaption>();
        Text[] captions = caption != null ? new[] { (Text)SceneKit.Get(caption, "caption1Text"), (Text)SceneKit.Get(caption, "caption2Text") } : new Text[0];
        Console.WriteLine("key: " + (captions.Any(t => t.color.a > 0f) ? string.Join(", ", captions.Select(t => t.text)) : "hidden"));
        // The living city: the hour, lit lamps, street NPC cars, pedestrians, bonuses, trash; then each 2018 traffic car.
        City2017DayNightCycle cycle = SceneKit.Find<City2017DayNightCycle>();
        City2017StreetLamp[] lamps = UnityEngine.Object.FindObjectsOfType<City2017StreetLamp>();
        Console.WriteLine("city: hour " + (cycle != null ? Fmt((float)SceneKit.Get(cycle, "hour")) : "n/a") + ", lamps lit " + lamps.Count(l => ((GameObject)SceneKit.Get(l, "spark")).activeSelf) + " of " + lamps.Length
            + ", street cars " + Count<StreetNPC>() + ", walkers " + Count<City2017NPC>() + ", bonuses " + Count<City2017BonusItem>() + ", trash " + Count<City2017Trash>());
        Console.WriteLine("traffic: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<City2018TrafficCar>().Select(t => t.name + " " + (t.isBroken ? "broken" : t.isPause ? "paused" : t.realSpeed > 0f ? "moving" : "stopped")
            + (t.GetComponentsInChildren<City2017LightBlink>().Length > 0 ? " blinking" : "") + " at " + t.startPoint.name)));
    }

    static string BannerY<T>() where T : Component => SceneKit.Find<T>() is T screen ? Fmt(((GameObject)SceneKit.Get(screen, "bottomBanner")).transform.position.y) : "n/a";

    static int Count<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>().Length;

    static string Fmt(float v) => v.ToString("0.##", CultureInfo.InvariantCulture);

    static string Read(Func<string> read)
    {
        try
        {
            return read();
        }
        catch (Exception)
        {
            return "n/a";
        }
    }
}

// The HUD's drive axes: a held input lets go when they hide, as a finger on a hidden control does.
public class HostDriveAxis : MonoBehaviour
{
    void OnDisable()
    {
        VehicleControl vc = Host.PlayerControl();
        if (vc != null)
        {
            vc.accel = vc.steer = 0f;
        }
    }
}
