/*
 * Takes one fuel pump through its refuelling stages. CarOnSpot holds the car, hides the trigger
 * spot, shows the pistol and draws the hose line. StartRefueling turns on the pump sound and the
 * On state, and Update then fills the shared fuel percent until it reaches 1. A coroutine then
 * waits one second before restoring the scene and giving control back. EndRefueling does the same
 * restore at once, without the wait and without turning off the sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class City2017FuelPump : MonoBehaviour {

    [SerializeField]
    private GameObject car;

    [SerializeField]
    private GameObject spot;

    [SerializeField]
    private GameObject fuelPistol;

    [SerializeField]
    private GameObject fuelLineStartPoint;

    [SerializeField]
    private GameObject fuelLineMetaPoint;

    [SerializeField]
    private GameObject pompSound;

    [SerializeField]
    private LineRenderer lineRenderer;

    private City2017FuelPumpStatus status;
    private float startFuel;
    private float fuel;
    private float speed = 0.12f;
    // Use this for initialization
    void Start() {
        status = City2017FuelPumpStatus.CarOut;
    }

    // Update is called once per frame
    void Update() {
        if (status == City2017FuelPumpStatus.On) {
            if (City2017CarSettings.FuelPercent() < 1) {
                // At 0.12 per second, an empty tank fills in about 8.3 seconds.
                City2017CarSettings.SetFuelPercent(City2017CarSettings.FuelPercent() + (speed * Time.deltaTime));
            } else {
                // Leaving the On state before starting the coroutine keeps later frames from
                // starting it again.
                status = City2017FuelPumpStatus.Off;
                City2017CarSettings.SetFuelPercent(1);
                StartCoroutine(StopRefueling());
            }
        }
    }

    public void CarOnSpot() {
        Debug.Log("CarOnSpot");
        // Registers this pump with the game core, which hides the HUD, turns off the engine and
        // shows the fuel dialog.
        City2017GameCore.StartCarRefueling(this);
        City2017GameplayMenager.BlockCar();
        car.GetComponentInChildren<City2017CarLights>().BreakOFF();
        car.GetComponentInChildren<City2017CarLights>().BackOFF();
        spot.SetActive(false);
        status = City2017FuelPumpStatus.CarIn;
        fuelPistol.SetActive(true);
        lineRenderer.SetPosition(0, fuelLineStartPoint.transform.position);
        lineRenderer.SetPosition(1, fuelLineMetaPoint.transform.position);
        lineRenderer.enabled = true;
    }

    public void StartRefueling() {
        pompSound.SetActive(true);
        status = City2017FuelPumpStatus.On;
    }

    IEnumerator StopRefueling() {
        yield return new WaitForSeconds(1.0f);
        pompSound.SetActive(false);
        spot.SetActive(true);
        lineRenderer.enabled = false;
        fuelPistol.SetActive(false);
        status = City2017FuelPumpStatus.CarOut;
        City2017GameCore.EndCarRefueling();
        City2017GameplayMenager.UnblockCar();
    }

    public void EndRefueling() {
        spot.SetActive(true);
        lineRenderer.enabled = false;
        fuelPistol.SetActive(false);
        status = City2017FuelPumpStatus.CarOut;
        City2017GameCore.EndCarRefueling();
        City2017GameplayMenager.UnblockCar();
    }
}
