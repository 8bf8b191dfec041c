/*
 * Controls a home parking spot that opens the car-select home screen. The object starts inactive,
 * and the car counts as in the spot. While isFirstRun is true the spot ignores both FixedUpdate
 * and entry. The first trigger exit or Reset clears it. Once the car has left and come back,
 * FixedUpdate opens the screen a single time when the car's speed falls below 60. The screen can
 * open again only after the car leaves. The pin shrinks while the car is in the spot and grows
 * back when it leaves.
 */
using DG.Tweening;
using UnityEngine;

public class City2017HomeSpot : MonoBehaviour
{
    [SerializeField]
    private City2017GUIStartCarSelect carSelect;

    private bool carInSpot;
    /// <summary>
    /// Keeps FixedUpdate from reopening the screen on every physics step while the car waits in the
    /// spot.
    /// </summary>
    private bool screenIsVisible = false;

    [SerializeField]
    private GameObject pin;

    private int delay = 0;

    [SerializeField]
    private VehicleControl car;

    private Rigidbody carRigidbody;

    [SerializeField]
    private City2017CarManager carManager;

    /// <summary>
    /// When false, Show and Hide leave the object's active state alone.
    /// </summary>
    [SerializeField]
    public bool isVisible = true;

    [SerializeField]
    private bool isFirstRun = true;

    // Use this for initialization
    private void Start()
    {
        // Start runs on the first activation, so the spot turns itself off until Show is called.
        gameObject.SetActive(false);
        carRigidbody = car.GetComponent<Rigidbody>();
        carInSpot = true;
        pin.transform.DOScale(new Vector3(0, 0, 0), 0).SetEase(Ease.Linear);
    }

    private void FixedUpdate()
    {
        if (isFirstRun)
        {
            return;
        }
        if (carInSpot)
        {
            if (!screenIsVisible)
            {
                var speed = car.GetSpeed();
                // Speed is in the units returned by VehicleControl.GetSpeed; below 60 counts as
                // stopped in the spot.
                if (speed < 60)
                {
                    screenIsVisible = true;
                    carSelect.gameObject.SetActive(true);
                    carSelect.ShowHome();
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (isFirstRun)
        {
            return;
        }
        if (!carInSpot)
        {
            carInSpot = true;

            pin.transform.DOScale(new Vector3(0, 0, 0), 0.15f).SetEase(Ease.Linear);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Only the first exit after an entry resets the state; further exits only clear delay.
        if (carInSpot)
        {
            isFirstRun = false;
            screenIsVisible = false;
            carInSpot = false;
            pin.transform.DOScale(new Vector3(1, 1, 1), 0.25f).SetEase(Ease.Linear);
        }
        delay = 0;
    }

    public void Reset()
    {
        // Same as leaving the spot, but with a slower pin animation, so the screen opens only when
        // the car comes back.
        isFirstRun = false;
        screenIsVisible = false;
        carInSpot = false;
        pin.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.Linear);
    }

    public void Show()
    {
        if (isVisible)
        {
            gameObject.SetActive(true);
        }
    }

    public void Hide()
    {
        if (isVisible)
        {
            gameObject.SetActive(false);
        }
    }
}
