/*
 * Boot step that sets display options and then hands over to the main scene. Start enables vsync
 * and records the display's current resolution. It then switches to a fullscreen resolution at
 * half that size, but at least 800 wide. After 0.1 s it loads the root scene in single mode, which
 * replaces the scene holding this object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class City2017Resoultion : MonoBehaviour
{
    int fpsType;
    int vSyncType;
    int resType;
    int timeType;
    bool isPostEnable;
    bool drawButtons = true;
    int orginalResolutionWidth;
    int orginalResolutionHeight;


    // Use this for initialization
    void Start ()
    {
        // With vSyncCount at 1, Unity ignores targetFrameRate and paces frames to the display's
        // refresh.
        Application.targetFrameRate = -1;
        QualitySettings.vSyncCount = 1;

        orginalResolutionWidth = Screen.currentResolution.width;
        orginalResolutionHeight = Screen.currentResolution.height;
        City2017Stats.SendNewEvent("HWS - Display - Resolution: " + Screen.currentResolution.width + "x" + Screen.currentResolution.height);
        SetResolution();
        Invoke("LoadRootScene", 0.1f);
	}

    void SetResolution()
    {
        float scale = 0.5f;
        int x = (int)(orginalResolutionWidth * scale);
        int y = (int)(orginalResolutionHeight * scale);
        // For example, 1920x1080 halves to 960x540. 1280x720 halves to 640, which is under 800, so
        // it becomes 800 wide and 800 * 720 / 1280 = 450 high.
        if (x < 800)
        {
            x = 800;
            y = (orginalResolutionHeight * x) / orginalResolutionWidth;
        }
        City2017Stats.SendNewEvent("HWS - Display - Resolution - Scale: " + x + "x" + y);
        Screen.SetResolution(x, y, true);
    }

    void LoadRootScene()
    {
        SceneManager.LoadSceneAsync("Real_City_V6", LoadSceneMode.Single);
    }



    public static float GetScreenWidth()
    {
        return Screen.width;
    }

    public static float GetScreenHeight()
    {
        return Screen.height;
    }

    /// <summary>
    /// Fixed reference size of 960x540, independent of the actual screen.
    /// </summary>
    public static float GetScreenProjectWidth()
    {
        return 960;
    }

    public static float GetScreenProjectHeight()
    {
        return 540;
    }

}
