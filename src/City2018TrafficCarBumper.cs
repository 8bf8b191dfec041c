/*
 * A trigger on a traffic car that reports contacts to the City2018TrafficCar in its parents. With
 * playerDetector set, which takes precedence, objects tagged Player pause and resume the car. With
 * bodyDetector set, a Player contact damages the car and destroys this trigger, so the damage
 * happens only once and exit does nothing. With neither flag set, objects tagged Car pause and
 * resume it.
 */
using UnityEngine;

public class City2018TrafficCarBumper : MonoBehaviour {

    [SerializeField]
    private bool playerDetector = false;
    [SerializeField]
    private bool bodyDetector = false;

    void Start () {
		
	}
	
	void Update () {
		
	}

    void OnTriggerEnter(Collider other)
    {

        Debug.Log("OnTriggerEnter: " + other.gameObject.tag + " name " + other.gameObject.name);

        if (playerDetector)
        {
            if (other.gameObject.tag == "Player")
            {
                
                GetComponentInParent<City2018TrafficCar>().TriggerEnter(other);
            }
        }
        else if (bodyDetector) {
            if (other.gameObject.tag == "Player")
            {
                
                GetComponentInParent<City2018TrafficCar>().DamagedTheCar();
                GameObject.Destroy(gameObject);
            }
        }
        else
        {
            if (other.gameObject.tag == "Car")
            {
                
                GetComponentInParent<City2018TrafficCar>().TriggerEnter(other);
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (playerDetector)
        {
            if (other.gameObject.tag == "Player")
            {
                
                GetComponentInParent<City2018TrafficCar>().TriggerExit(other);
            }
        }
        else if (bodyDetector)
        {
        }
        else
        {
            if (other.gameObject.tag == "Car")
            {
                
                GetComponentInParent<City2018TrafficCar>().TriggerExit(other);
            }
        }
    }
}
