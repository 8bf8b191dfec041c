/*
 * Stores progress points in PlayerPrefs under Application.identifier plus "_Progress_Points",
 * defaulting to 0, and supplies a fixed step table.
 */
using UnityEngine;

public class City2017ProgressManagerSettings : MonoBehaviour {

    /// <summary>
    /// GetProgressStepPoints returns this same array, so a caller that edits it changes the table.
    /// </summary>
    private float[] busProgressStepPoints = { 0, 1000, 5000, 10000, 15000, 25000};

    public float GetProgressPoints()
    {
        return PlayerPrefs.GetFloat(GetGameCodeName() + "_Progress_Points", 0f);
    }

    public float[] GetProgressStepPoints() {
        return busProgressStepPoints;
    }

    public void SetProgressPoints(float points) {
        PlayerPrefs.SetFloat(GetGameCodeName() + "_Progress_Points", points);
    }

    public string GetGameName()
    {
        return Application.productName;
    }

    public string GetGameCodeName()
    {
        return Application.identifier;
    }

    



}
