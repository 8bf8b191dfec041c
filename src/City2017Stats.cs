/*
 * Records app launches in PlayerPrefs and reports them as analytics events. Start loads the stored
 * run count and last version, then detects a first run or a version change and sends the matching
 * events. Finally it saves the new count and the current version. The static helpers let any
 * script send named events.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class City2017Stats : MonoBehaviour{
    #region Statistic Data
    //Varibles to Save
    static int runCount;
    static bool firstRun;
    static string lastRunAppVersion = string.Empty;
    static bool firstRunAfterUpdate;
    #endregion

    #region Unity Build in
    void Start()
    {
        LoadData();
        // PlayerPrefs returns 0 when RunCount was never saved, which marks the first launch.
        if (runCount == 0)
        {
            firstRun = true;
        }
        runCount++;
        if (firstRun == true)
        {
            FirstRun();
        }
        else
        {
            // lastRunAppVersion holds the version saved by the previous run, so the second event
            // names the version the app was updated from.
            firstRunAfterUpdate = CheckUpdate();
            if(firstRunAfterUpdate == true)
            {
                AppIsUpdated();
                SendNewEvent("GameStats_AppIsUpdated");
                SendNewEvent("GameStats_AppIsUpdated: " + lastRunAppVersion);
            }
        }
        SendNewEvent("GameStats_App Start");
        SendNewEvent("GameStats_Run Count: " + runCount);
        SaveData();
        
        
    }
    #endregion

    #region Statistic Method
    void FirstRun()
    {
        SendNewEvent("GameStats_FirstRun");
        SendDeviceSpecifications();
    }

    //Load
    void LoadData()
    {
        runCount = PlayerPrefs.GetInt("RunCount", 0);
        // Defaulting to the current version means that when no version was ever saved, CheckUpdate
        // reports no update.
        lastRunAppVersion = PlayerPrefs.GetString("ApplicationVersion", Application.version);
    }
    //Save
    void SaveData()
    {
        PlayerPrefs.SetInt("RunCount", runCount);
        // Saving the current version makes the next launch compare against this one.
        PlayerPrefs.SetString("ApplicationVersion", Application.version);
    }

    //On App Update
    void AppIsUpdated()
    {
    }

    void SendDeviceSpecifications()
    {
    }

    static bool CheckUpdate()
    {
        if(lastRunAppVersion == Application.version)
        {
            return false;
        }
        return true;
    }
    #endregion

    #region Utility Method

    public static void SendNewEvent(string eventName)
    {
        if (Application.isEditor)
        {
            Debug.Log("SendNewEvent: " + eventName);
            Analytics.CustomEvent(eventName);
        } else
        {
            Analytics.CustomEvent(eventName);
        }
    }

    public static void SendNewCustomEvent(string eventName, string customName, float customValue)
    {
        // In the editor no event is sent; elsewhere the event carries one key with its value.
        if (Application.isEditor)
        {
        } else
        {
            Analytics.CustomEvent(eventName, new Dictionary<string, object>{ { customName, customValue}});
        }
    }
    #endregion
}
