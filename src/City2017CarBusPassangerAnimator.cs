/*
 * Walks one passenger between the curb and the bus through fixed route points by chaining DOTween
 * moves, OnComplete callbacks and timed Invokes. Both walks report to the gameplay object when
 * they finish. The front walk uses route points 3 then 2, and the back walk uses points 0 to 3, so
 * each array needs at least four entries. A fast kill flag skips the walk. FixedUpdate handles the
 * turn toward the door and the check for whether the bus is still on its route.
 */
using DG.Tweening;
using UnityEngine;

public class City2017CarBusPassangerAnimator : MonoBehaviour
{
    [SerializeField]
    public Transform[] frontDoorRoutePoints;
    [SerializeField]
    public Transform[] backDoorRoutePoints;
    public City2017BusV1Gameplay gameplay;
    private StartAnimation animator;
    /// <summary>
    /// Set by FastKillMe; both walks check it and report completion without animating.
    /// </summary>
    private bool fastToKill = false;
    private bool trackingIsOn = false;


    // Start is called before the first frame update
    void Start()
    {
        // Awake already fetches this; StartAnimation may be added after Awake has run, so the
        // lookup is repeated here and in GoToBackDoorPart1.
        animator = GetComponent<StartAnimation>();
    }

    void Awake()
    {
        animator = GetComponent<StartAnimation>();
    }

    private void FixedUpdate()
    {
        if (trackingIsOn)
        {
            // The tracking aim is the same curb point that GoToFrontDoorPart1 walks to.
            transform.LookAt(frontDoorRoutePoints[3].position);
        }

        // Each physics step in which the bus is off its route and this object is active, the
        // passenger is reported to gameplay.
        if (!gameplay.IsBusOnRoute() && gameObject.activeSelf)
        {
            gameplay.PassangerKillComplete(gameObject);
        }
    }

    public void GoToFrontDoor()
    {
        if (fastToKill)
        {
            FrontDoorAnimationComplete();
        }
        else
        {
            GoToFrontDoorPart1();
        }
    }

    public void GoToFrontDoorPart1()
    {
        var transformPosition = transform.position;
        var targetPositionFinal = frontDoorRoutePoints[3].position;
        var distance = Vector3.Distance(targetPositionFinal, transformPosition);
        // Duration grows in whole steps of 1.5 units. For a distance of 4: floor(4 / 1.5) = 2,
        // plus 0.45 gives 2.45, times 0.66665 gives about 1.63 s. Any distance under 1.5 gives
        // about 0.30 s.
        var extTime = Mathf.FloorToInt(distance / 1.5f) + 0.45f;
        var duration = 0.66665f * extTime;

        transform.DOMove(targetPositionFinal, duration).SetEase(Ease.Linear).OnComplete(GoToFrontDoorPart2);
        transform.LookAt(targetPositionFinal);
        animator.AnimationRebind();
        animator.SetAnimationSpeed(1f);
        animator.PlayAnimation("walk", 0f);
    }

    public void GoToFrontDoorPart2()
    {
        // The aim point keeps the passenger's own height, so the turn stays level while the target
        // is on the higher bus step.
        var targetPositionMiddle = new Vector3(frontDoorRoutePoints[2].position.x, transform.position.y, frontDoorRoutePoints[2].position.z);
        transform.DOLookAt(targetPositionMiddle, 0.2f).SetEase(Ease.Linear);
        animator.CrossFadeAnimation("idle", 0.15f, 0f);
        // This waits 0.2 s, the same length as the turn above, so the step up starts when the turn
        // ends.
        Invoke("GoToFrontDoorPart3", 0.2f);
    }

    public void GoToFrontDoorPart3()
    {
        var part3Duration = 0.354f;
        animator.CrossFadeAnimation("stepping up", part3Duration, 0f);
        var targetPositionFinal = frontDoorRoutePoints[2].position;
        // The move takes the same time as the cross fade, so the passenger reaches the step as the
        // stepping-up animation settles.
        transform.DOMove(targetPositionFinal, part3Duration).SetEase(Ease.Linear).OnComplete(FrontDoorAnimationComplete);
    }

    public void FrontDoorAnimationComplete()
    {
        gameplay.PassangerAnimationComplete();
    }

    public void GoToBackDoor()
    {
        GoToBackDoorPart1();
    }

    public void GoToBackDoorPart1()
    {

        // The back passenger always starts at route point 0 facing 90 degrees on Y, whatever its
        // earlier position.
        transform.position = backDoorRoutePoints[0].position;
        transform.localEulerAngles = new Vector3(0f, 90f, 0f);
        if (fastToKill)
        {
            // A fast-killed passenger is hidden and reports completion 1 s later instead of
            // walking.
            Invoke("BackDoorAnimationComplete", 1f);
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            animator = GetComponent<StartAnimation>();
            animator.AnimationRebind();
            animator.SetAnimationSpeed(1f);
            animator.PlayAnimation("idle", 0f);
            Invoke("GoToBackDoorPart2", 0.2f);
        }

    }

    public void GoToBackDoorPart2()
    {
        var part2Duration = 0.35f;

        var transformPosition = transform.position;
        var targetPositionMiddle = backDoorRoutePoints[1].position;

        // The height of the aim point is flattened to the passenger's own height, so LookAt only
        // turns the passenger around Y.
        transform.LookAt(new Vector3(targetPositionMiddle.x, transformPosition.y, targetPositionMiddle.z));
        transform.DOMove(targetPositionMiddle, part2Duration).SetEase(Ease.Linear);
        animator.PlayAnimation("stepping down", 0f);
        // This call and the DOMove above share part2Duration, so part 3 begins when the step down
        // ends.
        Invoke("GoToBackDoorPart3", part2Duration);

    }

    public void GoToBackDoorPart3()
    {

        var transformPosition = transform.position;
        var targetPositionMiddle = backDoorRoutePoints[2].position;
        var distance = Vector3.Distance(targetPositionMiddle, transformPosition);
        var extTime = Mathf.FloorToInt(distance / 1.5f) + 0.45f;

        var part3Duration = 0.66665f * extTime;

        transform.LookAt(new Vector3(targetPositionMiddle.x, transformPosition.y, targetPositionMiddle.z));
        transform.DOMove(targetPositionMiddle, part3Duration).SetEase(Ease.Linear).OnComplete(GoToBackDoorPart4);
        animator.AnimationRebind();
        animator.SetAnimationSpeed(1f);
        // The walk animation starts at normalized time 0.28, not 0, to carry on from the step
        // down.
        animator.PlayAnimation("walk", 0.28f);

    }

    public void GoToBackDoorPart4()
    {
        var transformPosition = transform.position;
        var targetPositionFinal = backDoorRoutePoints[3].position;
        var distance = Vector3.Distance(targetPositionFinal, transformPosition);
        // This uses the same stepped duration formula as GoToFrontDoorPart1, and the walk stops at
        // route point 3.
        var extTime = Mathf.FloorToInt(distance / 1.5f) + 0.45f;
        var part4Duration = 0.66665f * extTime;

        transform.LookAt(new Vector3(targetPositionFinal.x, transformPosition.y, targetPositionFinal.z));
        transform.DOMove(targetPositionFinal, part4Duration).SetEase(Ease.Linear).OnComplete(GoToBackDoorPart5);
        animator.AnimationRebind();
        animator.SetAnimationSpeed(1f);
        animator.PlayAnimation("walk", 0.28f);

    }
    public void GoToBackDoorPart5()
    {
        animator.SetAnimationSpeed(1f);
        animator.PlayAnimation("idle", 0f);
        BackDoorAnimationComplete();
    }

    public void SetBackClientTargetPosition(Vector3 position)
    {
        var lastPoint = backDoorRoutePoints[backDoorRoutePoints.Length - 2];
        var endPoint = backDoorRoutePoints[backDoorRoutePoints.Length - 1];
        // This moves the second-to-last route point, which GoToBackDoorPart3 walks to; the last
        // point is then placed relative to it.
        lastPoint.position = position;
        endPoint.parent = lastPoint;
        // Parenting the end point to the moved point briefly puts it 3 units below that point
        // along the point's own local Y, taking the point's rotation and scale into account. The
        // end point is then moved to the same parent as that point.
        endPoint.localPosition = new Vector3(0f, -3f, 0f);
        endPoint.parent = lastPoint.parent;
    }

    public void BackDoorAnimationComplete()
    {
        gameplay.PassangerAnimationComplete();
    }

    public void FastKillMe()
    {
        fastToKill = true;
        // The passenger is hidden at once, but later calls to GoToFrontDoor or GoToBackDoor still
        // report completion.
        gameObject.SetActive(false);
    }

    public bool IsFastToKill()
    {
        return this.fastToKill;
    }
    public void TurnOnBusTracking()
    {
        this.trackingIsOn = true;
    }

    public void TurnOffBusTracking()
    {
        this.trackingIsOn = false;
    }

}
