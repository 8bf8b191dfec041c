/*
 * Plays the "Turn 180" animation on a child StartAnimation. After a fixed 1 s wait in a coroutine,
 * it calls GoToTargetPostition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class City2017TargetSpot : MonoBehaviour
{
    public GameObject passenger;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Turn180()
    {
        
        GetComponentInChildren<StartAnimation>().PlayAnimation("Turn 180", 0f);
        StartCoroutine(Turn180Complete());


    }

    IEnumerator Turn180Complete()
    {
        yield return new WaitForSeconds(1f);
        GoToTargetPostition();
    }

    public void GoToTargetPostition()
    {
    }
}
