/*
 * Unity component that keeps one shared instance, sets a game variant from the app's bundle
 * identifier on Awake and then calls the serialized game switch's Change. Static accessors return
 * the stored variant, importing it again only while it is still Not_Defined.
 */
using UnityEngine;

public class City2017EngineSettings : MonoBehaviour
{
    public City2017EngineSettings()
    {

    }

    void Awake()
    {
        // The first instance to awake becomes the singleton; any later instance only logs an error
        // and stays in the scene.
        if(INSTANCE== null)
        {
            INSTANCE = this;
            Debug.Log("City2017EngineSettings Singleton is ready");
            // The game name is set before the switch's Change runs.
            ImportGameName();
            gameSwitch.Change();
        }
        else if(INSTANCE!= this)
        {
            Debug.LogError("City2017EngineSettings Singleton alredy exists !");
        }
    }

    [SerializeField]
    City2017GameSwitch gameSwitch;

    [SerializeField]
    GameName gameName;

    void ImportGameName()
    {
        switch (Application.identifier)
        {
            case "com.dordavik.bus.simulator":
                gameName = GameName.Bus_1;
                break;
            case "com.dordavik.taxi.simulator":
                gameName = GameName.Taxi_1;
                break;
            case "com.dordavik.taxi.two":
                gameName = GameName.Taxi_2;
                break;
            // An unmatched identifier leaves gameName at its serialized value.
            default:
                break;
        }
    }

    static public GameName GetGameName()
    {
        // INSTANCE is only set in Awake, so this needs a singleton that has already awoken.
        if (INSTANCE.gameName == GameName.Not_Defined)
        {
            INSTANCE.ImportGameName();
        }
        return INSTANCE.gameName;
    }

    static public string GetGameCodeName()
    {
        return Application.identifier;
    }

    private static City2017EngineSettings INSTANCE = null;
}
