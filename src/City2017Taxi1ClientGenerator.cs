/*
 * Decides from three outside states whether a new taxi client call may start, and sets the call
 * center ringing when it may. City2017Taxi1ClientGeneratorTimer polls CheckCallAvailable every
 * fixed step.
 */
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

        bool carIsEmpty = false;
        bool noClient = false;

        bool callCenterIdle = false;

        if(gameplay.GetAction() == TaxiV1GameplayAction.CarIsEmpty)
        {
            carIsEmpty = true;
        }
        if (clientManager.GetStatus() == Taxi1TrafficClientManagerAction.NoClient)
        {
            noClient = true;
        }

        if(callCenter.GetAction() == CallCenterAction.Idle)
        {
            callCenterIdle = true;
        }

        if(carIsEmpty == true && noClient == true && callCenterIdle == true)
        {
            check = true;
        }

        return check;
    }

    public bool ShowCall()
    {
        if(CheckCallAvailable() == true)
        {
            // Both numeric arguments are 0. The call center is changed only when all three checks
            // pass, and the return value tells the caller whether it was.
            callCenter.SetAction(CallCenterAction.Call, 0f, 0f);
            return true;
        }
        return false;
    }
}
