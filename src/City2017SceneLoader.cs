/*
 * Loads a chain of scenes additively, one after another, then runs the daily bonus check and
 * quality setup once the chain ends. Start loads the first scene. Each sceneLoaded callback
 * advances sceneLoadId and loads the next scene if its sceneActive flag is set; the chain ends at
 * the first cleared flag. Separately, Update keeps a smoothed frame rate in fps.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class City2017SceneLoader : MonoBehaviour
{
    [SerializeField]
    string[] scenes;

    [SerializeField]
    bool[] sceneActive;

    int count;

    int sceneLoadId;

    float deltaTime;
    float fpsCounter;
    float fpsTemp;
    [SerializeField]
    float fps = 60;

    [SerializeField]
    City2017GUIDailyBonus guiDailyBonus;

    float timeTemp;
    [SerializeField]
    City2017CameraCullDistanceManager cullDistanceManager;
    int lodCounter = 3;

    // Use this for initialization
    void Start ()
    {
        count = scenes.Length;
        SceneManager.sceneLoaded += OnSceneLoaded;
        // The first scene loads regardless of sceneActive[0]; sceneActive must be at least as long
        // as scenes.
        LoadScene(scenes[0], LoadSceneMode.Additive);
	}
	
	// Update is called once per frame
	void Update ()
    {
        // This smooths the frame time. The line after the if overwrites fps every frame.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * .1f;
        // Every tenth frame, fps is set from the mean of ten smoothed deltas; for example, a sum
        // of 0.2 s gives 1 / 0.02 = 50. The deltas are unscaled, so counting goes on during pause.
        fpsCounter += 1;
        fpsTemp += deltaTime;
        if (fpsCounter == 10)
        {
            fps = 1f / (fpsTemp / fpsCounter);
            fpsCounter = 0;
            fpsTemp = 0;
        }
            fps = 1f / deltaTime;
    }

    void LoadScene(string scene, LoadSceneMode mode)
    {
        timeTemp = Time.time;
        // A scene that is already loaded raises no sceneLoaded event, so the handler is called
        // directly to keep the chain moving.
        if (SceneManager.GetSceneByName(scene).isLoaded)
        {
            OnSceneLoaded(SceneManager.GetSceneByName(scene), mode);
        }
        else
        {
            SceneManager.LoadSceneAsync(scene, mode);
        }
    }

    private void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, LoadSceneMode mode)
    {
        Debug.Log("OnSceneLoaded: " + scene.name + " time: " + (Time.time - timeTemp) + " s");
        sceneLoadId++;
        // For example, with three scenes and sceneActive[2] false: the first callback loads scene
        // 1, and the second sees the cleared flag and finishes. If every flag is set, the third
        // callback reaches count and finishes.
        if (sceneLoadId == count)
        {
            guiDailyBonus.CheckBonus();
            SetQuality();
        }
        else if (sceneLoadId < count)
        {
            if (sceneActive[sceneLoadId])
            {
                LoadScene(scenes[sceneLoadId], LoadSceneMode.Additive);
            }
            else
            {
                guiDailyBonus.CheckBonus();
                SetQuality();
            }
        }
    }

    void SetQuality()
    {
        cullDistanceManager.DetectQuality();
    }


}
