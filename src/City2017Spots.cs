using UnityEngine;


/// <summary>
/// Switches on or off every service, uncovered car, fuel pump and GPS pin under this object,
/// including ones that are inactive.
/// </summary>
public class City2017Spots : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
		
	}

    public void ShowSpots()
    {
        City2017Service[] sveTackice = GetComponentsInChildren<City2017Service>(true);
        foreach(City2017Service tackica in sveTackice)
        {
            tackica.Show();
        }

        City2017CarCovered[] sveKocnice = GetComponentsInChildren<City2017CarCovered>(true);
        foreach(City2017CarCovered kocnica in sveKocnice)
        {
            // Covered cars with isOld set are never changed by this toggle.
            if(kocnica.isOld == false)
            {
                kocnica.gameObject.SetActive(true);
            }
        }

        City2017FuelPump[] sveBenzinske = GetComponentsInChildren<City2017FuelPump>(true);
        foreach(City2017FuelPump benzinska in sveBenzinske)
        {
            benzinska.gameObject.SetActive(true);
        }

        // Services also toggle their own pins, so those pins are set twice with the same result.
        City2017GPSPin[] svePinoviMape = GetComponentsInChildren<City2017GPSPin>(true);
        foreach(City2017GPSPin pinMape in svePinoviMape)
        {
            pinMape.gameObject.SetActive(true);
        }
    }

    public void HideSpots()
    {
        City2017Service[] sveTackice = GetComponentsInChildren<City2017Service>(true);
        foreach (City2017Service tackica in sveTackice)
        {
            tackica.Hide();
        }

        City2017CarCovered[] sveKocnice = GetComponentsInChildren<City2017CarCovered>(true);
        foreach (City2017CarCovered kocnica in sveKocnice)
        {
            if (kocnica.isOld == false)
            {
                kocnica.gameObject.SetActive(false);
            }
        }

        City2017FuelPump[] sveBenzinske = GetComponentsInChildren<City2017FuelPump>(true);
        foreach (City2017FuelPump benzinska in sveBenzinske)
        {
            benzinska.gameObject.SetActive(false);
        }

        City2017GPSPin[] svePinoviMape = GetComponentsInChildren<City2017GPSPin>(true);
        foreach (City2017GPSPin pinMape in svePinoviMape)
        {
            pinMape.gameObject.SetActive(false);
        }
    }
}
