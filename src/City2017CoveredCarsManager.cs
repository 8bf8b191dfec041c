/*
 * Marks every car named in carsName as not bought in PlayerPrefsX under Car_<name>_is_bought, then
 * quits the application.
 */
using UnityEngine;

public class City2017CoveredCarsManager : MonoBehaviour
{
    [SerializeField]
    string[] carsName;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void ResetCars()
    {
        Debug.Log("ResetCars");
        foreach (string str in carsName)
        {
            PlayerPrefsX.SetBool("Car_" + str + "_is_bought", false);
        }
        Application.Quit();
    }
}
