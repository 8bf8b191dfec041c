/*
 * Drives the bus stop sequence: the door sound, the sliding of the three door panels, the
 * passengers getting on or off, the route number display and the camera moves. OpenDoor and
 * CloseDoor schedule the steps by string name with Invoke, so each step runs after a fixed delay
 * rather than when the one before it finishes. Start turns the per-door step offsets into absolute
 * local positions, and the open and close tweens then move each panel between those positions.
 * SetFrontClientObject and SetBackClientObject turn a spawned pedestrian into a bus passenger and
 * hand it the shared route points and the gameplay reference.
 */
using System;
using DG;
using DG.Tweening;
using UnityEngine;

public class City2017CarBusAnimator : MonoBehaviour
{
    /// <summary>
    /// Seconds between the beep and the open or close door sound in OpenDoor and CloseDoor.
    /// </summary>
    public float openDoorDelay = 1f;
    /// <summary>
    /// Seconds before the panels start moving; the front passenger starts walking at the same
    /// moment and the back one 0.5 s later.
    /// </summary>
    public float openDoorAnimationDelay = 1f;
    [SerializeField]
    public Transform[] frontDoorRoutePoints;
    [SerializeField]
    public Transform[] backDoorRoutePoints;
    [SerializeField]
    private GameObject frontDoor;
    [SerializeField]
    private GameObject backDoorLeft;
    [SerializeField]
    private GameObject backDoorRight;
    [SerializeField]
    private float openStep1Duration;
    [SerializeField]
    private float openStep2Duration;
    [SerializeField]
    private float openStep1Delay;
    [SerializeField]
    private float openStep2Delay;
    [SerializeField]
    private float closeStep1Duration;
    [SerializeField]
    private float closeStep2Duration;
    [SerializeField]
    private float closeStep1Delay;
    [SerializeField]
    private float closeStep2Delay;
    /// <summary>
    /// The Step2 and Step3 positions are entered in the Inspector as offsets from the door's
    /// resting position; SetDoorAnimationSettings overwrites all three with absolute local
    /// positions.
    /// </summary>
    [SerializeField]
    private Vector3 frontDoorStep1Postion;
    [SerializeField]
    private Vector3 frontDoorStep2Postion;
    [SerializeField]
    private Vector3 frontDoorStep3Postion;
    [SerializeField]
    private Vector3 backDoorLeftStep1Postion;
    [SerializeField]
    private Vector3 backDoorLeftStep2Postion;
    [SerializeField]
    private Vector3 backDoorLeftStep3Postion;
    [SerializeField]
    private Vector3 backDoorRightStep1Postion;
    [SerializeField]
    private Vector3 backDoorRightStep2Postion;
    [SerializeField]
    private Vector3 backDoorRightStep3Postion;
    [SerializeField]
    private Material displayMaterial;
    [SerializeField]
    private City2017CarBusPassangerAnimator frontPassanger;
    [SerializeField]
    private City2017CarBusPassangerAnimator backPassanger;
    [SerializeField]
    private City2017CarBusCamera busCamera;
    [SerializeField]
    private City2017CarBusAudio busAudio;
    [SerializeField]
    private City2017BusV1Gameplay gameplay;
    [SerializeField]
    private City2017BusRouteManager routeManager;

    // Start is called before the first frame update
    void Start()
    {
        // Awake already fetches this, and Start fetches it again, so a singleton that gets its
        // value between Awake and Start is still picked up.
        gameplay = City2017BusV1Gameplay.INSTANCE;
        // This must run only once, because it adds the current door position to the stored offsets
        // each time it is called.
        SetDoorAnimationSettings();
    }

    void Awake()
    {
        gameplay = City2017BusV1Gameplay.INSTANCE;
        // Awake runs before Start, so the display shows its blank state before the first frame.
        DisableNumberDisplay();
    }

    public void StartOpenDoorAnimation()
    {
        // Invoke finds methods by string name, so renaming any method scheduled this way stops it
        // from running without any error.
        Invoke("OpenDoor", 0.3f);
    }

    public void OpenDoor()
    {
        PlayDoorBeep();
        Invoke("PlayOpenCloseDoor", openDoorDelay);
        Invoke("OpenDoorAnimation", openDoorAnimationDelay);
        Invoke("FrontPassangerGoToBus", openDoorAnimationDelay);
        // At the default 1 s delay: beep at 0, door sound at 1 s, panels and front passenger at 1
        // s, back passenger at 1.5 s.
        Invoke("BackPassangerGoToBus", openDoorAnimationDelay + 0.5f);
    }

    public void CloseDoor()
    {
        PlayDoorBeep();
        Invoke("PlayOpenCloseDoor", openDoorDelay);
        Invoke("CloseDoorAnimation", openDoorAnimationDelay);
        // The camera returns to its normal view 1 s after the panels start to close.
        Invoke("SetCameraNormalPosition", openDoorAnimationDelay + 1f);
    }

    private void SetDoorAnimationSettings()
    {
        var frontDoorPos = this.frontDoor.transform.localPosition;
        var backDoorLeftPos = this.backDoorLeft.transform.localPosition;
        var backDoorRightPos = this.backDoorRight.transform.localPosition;

        frontDoorStep1Postion = frontDoorPos;
        // Example: resting position (2, 0, 1) and an Inspector offset of (0, 0, 0.5) give an
        // absolute step 2 of (2, 0, 1.5).
        frontDoorStep2Postion = new Vector3(frontDoorStep2Postion.x + frontDoorPos.x, frontDoorStep2Postion.y + frontDoorPos.y, frontDoorStep2Postion.z + frontDoorPos.z);
        frontDoorStep3Postion = new Vector3(frontDoorStep3Postion.x + frontDoorPos.x, frontDoorStep3Postion.y + frontDoorPos.y, frontDoorStep3Postion.z + frontDoorPos.z);
        backDoorLeftStep1Postion = backDoorLeftPos;
        backDoorLeftStep2Postion = new Vector3(backDoorLeftStep2Postion.x + backDoorLeftPos.x, backDoorLeftStep2Postion.y + backDoorLeftPos.y, backDoorLeftStep2Postion.z + backDoorLeftPos.z);
        backDoorLeftStep3Postion = new Vector3(backDoorLeftStep3Postion.x + backDoorLeftPos.x, backDoorLeftStep3Postion.y + backDoorLeftPos.y, backDoorLeftStep3Postion.z + backDoorLeftPos.z);
        backDoorRightStep1Postion = backDoorRightPos;
        backDoorRightStep2Postion = new Vector3(backDoorRightStep2Postion.x + backDoorRightPos.x, backDoorRightStep2Postion.y + backDoorRightPos.y, backDoorRightStep2Postion.z + backDoorRightPos.z);
        backDoorRightStep3Postion = new Vector3(backDoorRightStep3Postion.x + backDoorRightPos.x, backDoorRightStep3Postion.y + backDoorRightPos.y, backDoorRightStep3Postion.z + backDoorRightPos.z);
    }

    private void OpenDoorAnimation()
    {
        // Each panel gets two tweens that start together; the second waits openStep1Delay +
        // openStep2Delay. If that is shorter than openStep1Delay + openStep1Duration, the two
        // tweens overlap on the same transform.
        frontDoor.transform.DOLocalMove(frontDoorStep2Postion, openStep1Duration).SetDelay(openStep1Delay);
        frontDoor.transform.DOLocalMove(frontDoorStep3Postion, openStep2Duration).SetDelay(openStep1Delay + openStep2Delay);
        backDoorLeft.transform.DOLocalMove(backDoorLeftStep2Postion, openStep1Duration).SetDelay(openStep1Delay);
        backDoorLeft.transform.DOLocalMove(backDoorLeftStep3Postion, openStep2Duration).SetDelay(openStep1Delay + openStep2Delay);
        backDoorRight.transform.DOLocalMove(backDoorRightStep2Postion, openStep1Duration).SetDelay(openStep1Delay);
        backDoorRight.transform.DOLocalMove(backDoorRightStep3Postion, openStep2Duration).SetDelay(openStep1Delay + openStep2Delay);

    }

    public void CloseDoorAnimation()
    {
        // Closing goes through the step 2 position to the resting step 1 position and skips step
        // 3, so the open move in step 3 has no separate reverse.
        frontDoor.transform.DOLocalMove(frontDoorStep2Postion, closeStep1Duration).SetDelay(closeStep1Delay);
        frontDoor.transform.DOLocalMove(frontDoorStep1Postion, closeStep2Duration).SetDelay(closeStep1Delay + closeStep2Delay);
        backDoorLeft.transform.DOLocalMove(backDoorLeftStep2Postion, closeStep1Duration).SetDelay(closeStep1Delay);
        backDoorLeft.transform.DOLocalMove(backDoorLeftStep1Postion, closeStep2Duration).SetDelay(closeStep1Delay + closeStep2Delay);
        backDoorRight.transform.DOLocalMove(backDoorRightStep2Postion, closeStep1Duration).SetDelay(closeStep1Delay);
        backDoorRight.transform.DOLocalMove(backDoorRightStep1Postion, closeStep2Duration).SetDelay(closeStep1Delay + closeStep2Delay);
    }

    public void EnabledNumberDisplay()
    {
        // Random.Range with ints excludes the upper bound, so it returns 0, 1 or 2, which gives a
        // vertical texture offset of -0.25, -0.5 or -0.75. This shows one of three bands, and
        // offset 0 is the band DisableNumberDisplay uses.
        displayMaterial.mainTextureOffset = new Vector2(0f, -0.25f + UnityEngine.Random.Range(0, 3) * -0.25f);
    }

    public void DisableNumberDisplay()
    {
        displayMaterial.mainTextureOffset = new Vector2(0f, 0f);
    }

    public void FrontPassangerGoToBus()
    {
        frontPassanger.GoToFrontDoor();
    }

    public void GoToFrontDoorPart1()
    {
        frontPassanger.GoToFrontDoorPart1();
    }

    public void GoToFrontDoorPart2()
    {
        frontPassanger.GoToFrontDoorPart2();
    }
    public void GoToFrontDoorPart3()
    {
        frontPassanger.GoToFrontDoorPart3();
    }


    public void BackPassangerGoToBus()
    {
        // The back passenger may have been deactivated by FastKillMe or left hidden, so it is
        // re-enabled before the walk begins.
        backPassanger.gameObject.SetActive(true);
        backPassanger.GoToBackDoor();
    }

    public void SetCameraStopPosition()
    {
        busCamera.SetCameraStopPosition();
    }

    public void SetCameraNormalPosition()
    {
        busCamera.SetCameraNormalPosition();
    }

    public void PlayOpenCloseDoor()
    {
        busAudio.PlayOpenCloseDoor();
    }

    public void PlayDoorBeep()
    {
        busAudio.PlayDoorBeep();
    }

    public void SetBackClientTargetPosition(Vector3 position)
    {
        backPassanger.SetBackClientTargetPosition(position);
    }

    public void SetFrontClientObject(GameObject client, bool fastKill)
    {
        // Clients without the pedestrian animator are ignored, so the existing frontPassanger and
        // its tracking stay as they were.
        if (client.GetComponent<City2017PassengerAnimator>())
        {
            client.AddComponent<City2017CarBusPassangerAnimator>();
            client.AddComponent<StartAnimation>();
            // Unity's Destroy is deferred to the end of the frame, so the old components still
            // exist during the rest of this call.
            GameObject.Destroy(client.GetComponent<City2017PassengerAnimator>());
            GameObject.Destroy(client.GetComponent<CapsuleCollider>());

            // The component added above is returned here, so the new passenger animator replaces
            // the one assigned in the Inspector.
            this.frontPassanger = client.GetComponent<City2017CarBusPassangerAnimator>();
            this.frontPassanger.gameplay = this.gameplay;
            this.frontPassanger.frontDoorRoutePoints = this.frontDoorRoutePoints;
            this.frontPassanger.backDoorRoutePoints = this.backDoorRoutePoints;
            // This starts tracking at once, so the new front passenger turns toward the door on
            // every physics step.
            TurnOnBusTracking();

            if (fastKill)
            {
                // FastKillMe hides the passenger, and the walk later takes the shortcut that
                // reports completion straight away.
                this.frontPassanger.FastKillMe();
            }
        }
    }

    public void SetBackClientObject(GameObject client, bool fastKill)
    {
        // Unlike the front version, this runs whether or not the client has the pedestrian
        // animator.
        client.AddComponent<City2017CarBusPassangerAnimator>();
        client.AddComponent<StartAnimation>();
        GameObject.Destroy(client.GetComponent<City2017PassengerAnimator>());
        GameObject.Destroy(client.GetComponent<CapsuleCollider>());

        this.backPassanger = client.GetComponent<City2017CarBusPassangerAnimator>();
        this.backPassanger.gameplay = this.gameplay;
        this.backPassanger.frontDoorRoutePoints = this.frontDoorRoutePoints;
        this.backPassanger.backDoorRoutePoints = this.backDoorRoutePoints;

        if (fastKill)
        {
            this.backPassanger.FastKillMe();
        }
    }

    public void TurnOnBusTracking()
    {
        // The Unity null check skips the call when no front passenger is assigned or it has been
        // destroyed.
        if (frontPassanger)
        {
            frontPassanger.TurnOnBusTracking();
        }

    }
    public void TurnOffBusTracking()
    {
        if (frontPassanger)
        {
            frontPassanger.TurnOffBusTracking();
        }
    }
}
