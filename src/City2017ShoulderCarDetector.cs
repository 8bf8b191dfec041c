/*
 * Invisible trigger volume that passes every collider entering or leaving it to the shoulder
 * manager found in its parents; its renderer is switched off at start.
 */
using UnityEngine;

public class City2017ShoulderCarDetector : MonoBehaviour {

    [SerializeField] City2017ShoulderManager shoulderManager;

    // Use this for initialization
    void Start()
    {
        shoulderManager = GetComponentInParent<City2017ShoulderManager>();
        GetComponent<Renderer>().enabled = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {   
        shoulderManager.CarOnTriggerEnter();
        
    }

    void OnTriggerExit(Collider other)
    {
        shoulderManager.CarOnTriggerExit();
    }

}
