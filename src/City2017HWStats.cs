/*
 * Reads hardware details on Start and sends the core count, system memory, graphics memory and
 * maximum texture size as stats events. The helpers trim the refresh rate, the OS name and the
 * graphics API version.
 */
using UnityEngine;

public class City2017HWStats : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
        string cpuName = SystemInfo.processorType;
        int cpuCount = SystemInfo.processorCount;
        // The integer division happens before the cast, so sizes round down to a multiple of 512.
        // Example: 8100 MB becomes 15 * 512 = 7680.
        int RAM = Mathf.RoundToInt((float)(SystemInfo.systemMemorySize / 512)) * 512;
        int GRAM = Mathf.RoundToInt((float)(SystemInfo.graphicsMemorySize / 512)) * 512;
        int GMAX = Mathf.RoundToInt((float)(SystemInfo.maxTextureSize / 512)) * 512;
        int gpuDefLvl = SystemInfo.graphicsShaderLevel;
        string gpuVer = GraphicsDeviceVersion();
        string uVer = GetOperatingSystem();
        int refreshRate = GetRefreshRate();

        Debug.Log("-------------------HWS-----------------");
        City2017Stats.SendNewEvent("HWS Pro - Processor - Cores: " + cpuCount);
        City2017Stats.SendNewEvent("HWS Pro - Memory - Size: " + RAM);
        City2017Stats.SendNewEvent("HWS Pro - Memory - Size - Graphics: " + GRAM);
        City2017Stats.SendNewEvent("HWS Pro - Memory - Size - MaxTexture: " + GMAX);
        Debug.Log("---------------------------------------");
    }

    private int GetRefreshRate()
    {
        int refreshRate = Screen.currentResolution.refreshRate;
        // Rates above 60 give 60, 51 to 60 give 50, and anything lower gives 0. A 60 Hz display
        // therefore returns 50.
        if (refreshRate > 60)
        {
            refreshRate = 60;
        }
        else if (refreshRate > 50)
        {
            refreshRate = 50;
        }
        else
        {
            refreshRate = 0;
        }
        return refreshRate;
    }

    private string GetOperatingSystem()
    {
        string osVersion = SystemInfo.operatingSystem;
        int bracketIndex = osVersion.IndexOf("(");
        // With no bracket, or a bracket at index 0, the full string is returned.
        if (bracketIndex < 1)
        {
            return osVersion;
        }
        // Cuts one character before the bracket, which drops the separator in front of it.
        string osVersionStripped = osVersion.Substring(0, bracketIndex - 1);
        return osVersionStripped;
    }

    private string GraphicsDeviceVersion()
    {
        string dvVersion = SystemInfo.graphicsDeviceVersion;
        // Keeps the text up to the first dot plus one character after it. With no dot, IndexOf
        // returns -1 and only the first character is kept.
        string dvVersionStripped = dvVersion.Substring(0, dvVersion.IndexOf(".") + 2);
        return dvVersionStripped;
    }
}
