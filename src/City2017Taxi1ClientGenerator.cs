using UnityEngine;

public class City2017Taxi1ClientGenerator : MonoBehaviour
{

    [SerializeField] City2017TaxiV1Gameplay gameplay;
    [SerializeField] City2017Taxi1TrafficClientManager clientManager;
    [SerializeField] City2017GUICallCenter callCenter;
    

    // Use this for initialization
    void Start()
    {
        if(callCenter == null)
        {
            Debug.Log("CallCenter object missing" + gameObject.name);
        }
    }

    /// <summary>
    /// True only when the gameplay action is CarIsEmpty, the client manager status is NoClient, and
    /// the call center action is Idle.
    /// </summary>
    public bool CheckCallAvailable()
    {
        bool check = false;

        bool playerInGame = false;
        bool clientInCar = false;

        bool callAvailable = false;

        if(gameplay.GetAction() == TaxiV1GameplayAction.CarIsEmpty)
        {
            playerInGame = true;
        }
        if (clientManager.GetStatus() == Taxi1TrafficClientManagerAction.NoClient)
        {
            clientInCar = true;
        }

        if(callCenter.GetAction() == CallCenterAction.Idle)
        {
            callAvailable = true;
        }

        if(playerInGame == true && clientInCar == true && callAvailable == true)
        {
            check = true;
        }

        return check;
    }

    public bool ShowCall()
    {
        if(CheckCallAvailable() == true)
        {
            // The two zero arguments are passed through to the call center as given.
            callCenter.SetAction(CallCenterAction.Call, 0f, 0f);
            return true;
        }
        return false;
    }
}
