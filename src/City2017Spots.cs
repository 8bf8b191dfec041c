/*
 * Shows or hides every gameplay marker under this object together: services, covered cars that are
 * not old, fuel pumps and GPS pins. Each search includes inactive children so that hidden objects
 * can be found again. HideSpots undoes exactly what ShowSpots does, in the same order.
 */
using UnityEngine;


public class City2017Spots : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
		
	}

    public void ShowSpots()
    {
        // Each service shows only its own detector and the first pin found under it. The pin loop
        // below then reaches every pin under this object, including those outside services.
        City2017Service[] services = GetComponentsInChildren<City2017Service>(true);
        foreach(City2017Service service in services)
        {
            service.Show();
        }

        City2017CarCovered[] coveredCars = GetComponentsInChildren<City2017CarCovered>(true);
        foreach(City2017CarCovered coveredCar in coveredCars)
        {
            // Covered cars with isOld set are skipped in both methods and keep whatever active
            // state they already have.
            if(coveredCar.isOld == false)
            {
                coveredCar.gameObject.SetActive(true);
            }
        }

        City2017FuelPump[] fuelPumps = GetComponentsInChildren<City2017FuelPump>(true);
        foreach(City2017FuelPump fuelPump in fuelPumps)
        {
            fuelPump.gameObject.SetActive(true);
        }

        City2017GPSPin[] gpsPins = GetComponentsInChildren<City2017GPSPin>(true);
        foreach(City2017GPSPin gpsPin in gpsPins)
        {
            gpsPin.gameObject.SetActive(true);
        }
    }

    public void HideSpots()
    {
        City2017Service[] services = GetComponentsInChildren<City2017Service>(true);
        foreach (City2017Service service in services)
        {
            service.Hide();
        }

        City2017CarCovered[] coveredCars = GetComponentsInChildren<City2017CarCovered>(true);
        foreach (City2017CarCovered coveredCar in coveredCars)
        {
            if (coveredCar.isOld == false)
            {
                coveredCar.gameObject.SetActive(false);
            }
        }

        City2017FuelPump[] fuelPumps = GetComponentsInChildren<City2017FuelPump>(true);
        foreach (City2017FuelPump fuelPump in fuelPumps)
        {
            fuelPump.gameObject.SetActive(false);
        }

        City2017GPSPin[] gpsPins = GetComponentsInChildren<City2017GPSPin>(true);
        foreach (City2017GPSPin gpsPin in gpsPins)
        {
            gpsPin.gameObject.SetActive(false);
        }
    }
}
