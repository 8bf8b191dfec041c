/*
 * Moves a traffic car along a chain of City2018TrafficCrossPoint waypoints, one segment at a time,
 * either straight or on a quarter-circle curve. It reserves the points ahead by setting their
 * isBlock flags and releases them when it moves on. Start places the car halfway along its first
 * segment. FixedUpdate then advances it by speed times elapsed time, and at each segment end asks
 * the point whether the way ahead is free before picking the next segment. Bumpers call
 * TriggerEnter and TriggerExit to pause it, and DamagedTheCar stops it for good and hands it to
 * physics.
 */
using UnityEngine;
using UnityEngine.UI;


public class City2018TrafficCar : MonoBehaviour {

    [SerializeField]
    public City2018TrafficCrossPoint startPoint;
    [SerializeField]
    private City2018TrafficCrossPoint metaPoint;
    private Vector3 startPosition;
    private Vector3 metaPosition;
    private bool isActive = false;
    public float journeyDistance;
    private float startTime;
    public bool isPause;
    public bool isBroken;

    [SerializeField]
    public float realSpeed = 0f;
    [SerializeField]
    private float targetSpeed = 0f;
    [SerializeField]
    private float speedTime = 0f;
    [SerializeField]
    private GameObject leftLights;
    [SerializeField]
    private GameObject rightLights;
    [SerializeField]
    private float fracJourney;
    [SerializeField]
    private float distanceCovered;
    [SerializeField]
    private City2018TrafficCrossPoint tempPoint;
    [SerializeField]
    private float tempDistance;
    [SerializeField]
    private float angle;
    [SerializeField]
    private bool roadIsFreeOnStart = true;
    [SerializeField]
    private Rigidbody rigidbody;
    [SerializeField]
    private GameObject carBodyCollider;
    // Colliders now inside the bumpers; the car goes on only when the last one has left.
    private int triggerCount = 0;



    [SerializeField]
    public float maxSpeed = 1.0f;

    /// <summary>
    /// The car starts at full target speed, with its body collider and both light groups switched
    /// off.
    /// </summary>
    void Start () {
        targetSpeed = maxSpeed;
        carBodyCollider.SetActive(false);
        leftLights.SetActive(false);
        rightLights.SetActive(false);
        SetRunTire();

        startPosition = startPoint.transform.position;

        // A spawn point must lead to exactly one next point; otherwise the car removes itself.
        if (startPoint.GetNextPointCount() == 0 || startPoint.GetNextPointCount() > 1)
        {
            GameObject.Destroy(gameObject);
            return;
        }
        metaPoint = startPoint.GetNextPoint();

        // The first segment must be straight, because the car is placed by straight interpolation
        // below; a curved first segment removes the car.
        if (startPoint && metaPoint && City2018TrafficCrossPoint.CheckIsCourve( startPoint.transform, metaPoint.transform)) {
            GameObject.Destroy( gameObject);
            return;
        }

        
        // Recomputes metaPosition and journeyDistance and reserves the points ahead. With one
        // successor, GetNextPoint returns the same point again.
        CalculationRoute();
        this.startPoint.BlockAllPoint();

       
        gameObject.transform.LookAt(metaPosition);
        // The car starts at the midpoint, so distanceCovered is set to half the journey.
        // fracJourney therefore begins at 0.5 rather than 0.
        gameObject.transform.position = Vector3.Lerp(startPosition, metaPosition, 0.5f);
        distanceCovered = journeyDistance / 2;
        gameObject.transform.LookAt(metaPosition);
    }

    /// <summary>
    /// Paused or broken cars freeze. Before the first step isActive is false, so StartJourney runs
    /// once and sets the clock that movement is measured against.
    /// </summary>
    void FixedUpdate()
    {
        if (isPause || isBroken) return;
        if (isActive) {
            // speedTime is the Lerp weight toward targetSpeed. While it is zero or below, it
            // climbs at one unit per second, and Mathf.Lerp clamps negative weights to 0, so speed
            // stays at 0. After that it climbs at only 0.015 per second, giving a slow,
            // compounding acceleration.
            if (speedTime <= 0)
            {
                speedTime += Time.deltaTime;
            }
            else {
                speedTime += Time.deltaTime * 0.015f;
            }
            
            if (speedTime >= 1.0f) {
                speedTime = 1.0f;
            }

            realSpeed = Mathf.Lerp(realSpeed, targetSpeed, speedTime);

            // startTime works as the timestamp of the previous step. Each step adds elapsed time
            // times speed, then moves the timestamp forward.
            distanceCovered += (Time.time - startTime) * realSpeed;
            startTime = Time.time;
            fracJourney = distanceCovered / journeyDistance;

            Vector3 targetPosition;
            // Curves are followed with the arc helper, and straight segments with linear
            // interpolation. The right lights act as a turn signal only on curves out of a point
            // with more than one successor.
            if (City2018TrafficCrossPoint.CheckIsCourve( startPoint.transform, metaPoint.transform)) {
                if (startPoint.nextPoints.Length > 1 && !rightLights.activeSelf) {
                    rightLights.SetActive(true);
                }
                targetPosition = City2018TrafficCrossPoint.GetCourveProgress(startPoint.transform, metaPoint.transform, fracJourney, startPoint.isLeft);
            } else {
                if (rightLights.activeSelf) {
                    rightLights.SetActive(false);
                }
                targetPosition = Vector3.Lerp(startPosition, metaPosition, fracJourney);
            }

            gameObject.transform.LookAt(targetPosition);
            // The position is frozen once the fraction reaches 1, so a waiting car does not
            // overshoot its end point.
            if (fracJourney < 1.0f) {
                this.transform.position = targetPosition;
            }

            if (fracJourney >= 1.0f) {
                // Only the first step at the end moves on to metaPoint; while the car waits,
                // tempPoint keeps the point it came from, whose reservations it frees on leaving.
                if (roadIsFreeOnStart) {
                    tempPoint = startPoint;
                    startPoint = metaPoint;
                }

                // When the way is free, any overshoot past the end is dropped (distanceCovered
                // goes to 0), the points reserved from the previous point are released, and a new
                // segment is chosen from the new startPoint.
                if (CheckFreeRoute()) {
                    distanceCovered = 0;
                    roadIsFreeOnStart = true;
                    tempPoint.UnlockAllPoint();
                    targetSpeed = maxSpeed;

                    CalculationRoute();
                }
                else {
                    // When the way is blocked, speed and ramp are zeroed and roadIsFreeOnStart is
                    // cleared, so the next steps only retry CheckFreeRoute without shifting the
                    // points again.
                    speedTime = 0f;
                    realSpeed = 0f;
                    targetSpeed = 0f;
                    roadIsFreeOnStart = false;
                }
                
            }

            
        } else {
            if (roadIsFreeOnStart) StartJourney();
        }

    }
    /// <summary>
    /// Picks the next segment from startPoint. It destroys the car at a dead end with no
    /// successors; otherwise it sets metaPoint, metaPosition and journeyDistance and reserves the
    /// way ahead.
    /// </summary>
    private void CalculationRoute()
    {
        startPosition = startPoint.transform.position;
        if (startPoint.GetNextPointCount() == 0)
        {
            GameObject.Destroy(this.gameObject);
            return;
        }
        metaPoint = startPoint.GetNextPoint();
        metaPosition = metaPoint.transform.position;
        

        journeyDistance = Vector3.Distance(startPosition, metaPosition);

        // On a curve only the target point is blocked, unless it is collision-free. On a straight
        // segment every non-collision-free successor of startPoint is blocked.
        if ( City2018TrafficCrossPoint.CheckIsCourve( startPoint.transform, metaPoint.transform)) {
            if (!this.metaPoint.isCollisionFree) {
                this.metaPoint.isBlock = true;
            }
        }
        else {
            
            startPoint.BlockAllPoint();
        }
       
    }

    /// <summary>
    /// The decision rests on the point's successor flags; see CheckAllNextPoint.
    /// </summary>
    private bool CheckFreeRoute() {
        return startPoint.CheckAllNextPoint();
    }

   

    private void StartJourney()
    {
        isActive = true;
        startTime = Time.time;
       
    }

    /// <summary>
    /// Each overlapping obstacle adds to the count, and the car stops at once. Broken cars ignore
    /// triggers, so the count stops changing after damage.
    /// </summary>
    public void TriggerEnter(Collider other) {

        if (isBroken) return;
        triggerCount++;
        isPause = true;
        speedTime = 0f;
        realSpeed = 0f;
        targetSpeed = 0f;
    }
    /// <summary>
    /// The car resumes only when the count returns to zero.
    /// </summary>
    public void TriggerExit(Collider other)
    {
        if (isBroken) return;
        triggerCount--;
        if (triggerCount > 0) return;
        isPause = false;
        // Resetting the timestamp keeps the paused time from being counted as travel. A ramp of -3
        // gives about three seconds at speed 0 before the car accelerates again.
        startTime = Time.time;
        speedTime = -3f;
        realSpeed = 0f;
        targetSpeed = maxSpeed;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
    }

    /// <summary>
    /// Setting isBroken makes FixedUpdate return early, so scripted movement ends here. Gravity,
    /// the body collider and an upward impulse of 100000 then let physics take over, and hazard
    /// lights and tires are switched to their stopped state.
    /// </summary>
    public void DamagedTheCar()
    {
        isBroken = true;
        rigidbody.useGravity = true;
        carBodyCollider.SetActive(true);
        rigidbody.AddForce(transform.up * 100000);
        TurnOnEmergencyLights();
        SetStopTire();
    }

    private void TurnOnEmergencyLights() {
        leftLights.SetActive(true);
        rightLights.SetActive(true);
        // Resets every blinker under the car so both sides blink from the same state.
        ResetEmergencyLights();

    }
    private void ResetEmergencyLights() {
        City2017LightBlink[] bl =  GetComponentsInChildren<City2017LightBlink>();
        foreach (City2017LightBlink lb in bl) {
            lb.Reset();
        }
    }

    private void SetRunTire() {
    }

    private void SetStopTire()
    {
        City2017FakeTire[] tires = GetComponentsInChildren<City2017FakeTire>();
        foreach (City2017FakeTire tire in tires)
        {
            tire.KillMe();
        }
    }

    /// <summary>
    /// Clears the blocks on both current points and on all of their successors, freeing the road
    /// this car had reserved.
    /// </summary>
    public void UnlockStreet()
    {
        Debug.Log("UnlockStreet");
        if (startPoint) {
            startPoint.isBlock = false;
            startPoint.UnlockAllPoint();
        }

        if (metaPoint)
        {
            metaPoint.isBlock = false;
            metaPoint.UnlockAllPoint();
        }
    }
}
