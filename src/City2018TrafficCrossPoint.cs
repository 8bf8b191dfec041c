/*
 * A waypoint in a traffic network. Its nextPoints list holds the points a car may drive to next,
 * and its flags record whether a point is reserved (isBlock) or exempt from reservation
 * (isCollisionFree). Cars use it to pick their next point, to test whether the way ahead is free,
 * and to block or unblock successors. The static helpers decide whether a segment is diagonal,
 * which counts as a curve, and give positions along a quarter-circle arc between two points.
 */
using UnityEngine;

public class City2018TrafficCrossPoint : MonoBehaviour {
    
    [SerializeField]
    public City2018TrafficCrossPoint[] nextPoints;

    /// <summary>
    /// Set by cars that reserve this point and cleared when they release it.
    /// </summary>
    [SerializeField]
    public bool isBlock = false;
    /// <summary>
    /// Collision-free points are never blocked by BlockAllPoint, and they are the route chosen when
    /// a sibling point is blocked.
    /// </summary>
    [SerializeField]
    public bool isCollisionFree = false;
    /// <summary>
    /// Runs this point's curves in mirrored direction: the arc is built from the end point back and
    /// walked in reverse.
    /// </summary>
    [SerializeField]
    public bool isLeft;

    [SerializeField]
    private City2018TrafficCrossPoint[] tempNextPoints;


    /// <summary>
    /// Compacts the successor array before any car queries it.
    /// </summary>
    void Start () {
        ClearNextPoint();
    }
	
    void OnDrawGizmos () {
        
	}
    void OnDrawGizmosSelected()
    {
    }

    /// <summary>
    /// Draws the arc as four arrows, one per quarter, in gizmo view. With isLeft the endpoints are
    /// swapped and the quarters drawn from 1 down to 0, so the arrows still run from the original
    /// start to the original end.
    /// </summary>
    private bool DrawCourve(Transform transformFrom, Transform transformTo)
    {

        if (isLeft) {
            Transform t = transformFrom;
            transformFrom = transformTo;
            transformTo = t;
        }

        if (!CheckIsCourve(transformFrom, transformTo))
        {
            Gizmos.color = Color.cyan;
            return false;
        }

        if (isLeft)
        {
            DrawArrow.ForGizmo(GetCourveProgress(transformFrom, transformTo, 1.0f), GetCourveProgress(transformFrom, transformTo, 0.75f) - GetCourveProgress(transformFrom, transformTo, 1.0f), 3f, 20f, 0.5f);
            DrawArrow.ForGizmo(GetCourveProgress(transformFrom, transformTo, 0.75f), GetCourveProgress(transformFrom, transformTo, 0.50f) - GetCourveProgress(transformFrom, transformTo, 0.75f), 3f, 20f, 0.5f);
            DrawArrow.ForGizmo(GetCourveProgress(transformFrom, transformTo, 0.50f), GetCourveProgress(transformFrom, transformTo, 0.25f) - GetCourveProgress(transformFrom, transformTo, 0.5f), 3f, 20f, 0.5f);
            DrawArrow.ForGizmo(GetCourveProgress(transformFrom, transformTo, 0.25f), GetCourveProgress(transformFrom, transformTo, 0f) - GetCourveProgress(transformFrom, transformTo, 0.25f) , 3f, 20f, 0.5f);
        }
        else
        {
            DrawArrow.ForGizmo(GetCourveProgress(transformFrom, transformTo, 0.0f),GetCourveProgress(transformFrom, transformTo, 0.25f) - GetCourveProgress(transformFrom, transformTo, 0.0f), 3f, 20f, 0.5f);
            DrawArrow.ForGizmo(GetCourveProgress(transformFrom, transformTo, 0.25f),GetCourveProgress(transformFrom, transformTo, 0.5f) - GetCourveProgress(transformFrom, transformTo, 0.25f), 3f, 20f, 0.5f);
            DrawArrow.ForGizmo(GetCourveProgress(transformFrom, transformTo, 0.50f),GetCourveProgress(transformFrom, transformTo, 0.75f) - GetCourveProgress(transformFrom, transformTo, 0.5f), 3f, 20f, 0.5f);
            DrawArrow.ForGizmo(GetCourveProgress(transformFrom, transformTo, 0.75f),GetCourveProgress(transformFrom, transformTo, 1.0f) - GetCourveProgress(transformFrom, transformTo, 0.75f), 3f, 20f, 0.5f);

        }

        return true;
    }

    /// <summary>
    /// A segment counts as a curve when its direction is not within 0.1 degree of a multiple of 90
    /// degrees. For example, a direction of 45 degrees gives a remainder of 45, so it is a curve,
    /// while 90 degrees gives 0 and 89.99 gives 89.99, so both are straight.
    /// </summary>
    public static bool CheckIsCourve(Transform transformFrom, Transform transformTo) {
        float angle;
        Vector3 deltaPositionDirection = (transformFrom.position - transformTo.position).normalized;
        // Adding 180 degrees both puts the angle in the 0 to 360 range and turns from-minus-to
        // into the direction from the start point to the end point.
        angle = Mathf.Atan2(deltaPositionDirection.z, deltaPositionDirection.x) * 180 / Mathf.PI + 180;
        float remainder = angle - Mathf.FloorToInt(angle / 90f) * 90;
        bool isCourve = (remainder > 0.1f && remainder < 89.9f) ? true : false;

        if (!isCourve)
        {
            return false;

        }


        return true;
    }

    /// <summary>
    /// Returns the point at fraction prop along a 90-degree arc from transformFrom to transformTo,
    /// which reaches transformFrom at 0 and transformTo at 1. With left set, the endpoints are
    /// swapped and prop is reversed, so the mirrored arc is walked from the same start.
    /// </summary>
    public static Vector3 GetCourveProgress(Transform transformFrom, Transform transformTo, float prop, bool left = false) {
        if (left) {
            Transform t = transformFrom;
            transformFrom = transformTo;
            transformTo = t;
            prop = 1 - prop;
        }

        
        float angle;
        Vector3 deltaPositionDirection = (transformFrom.position - transformTo.position).normalized;
        angle = Mathf.Atan2(deltaPositionDirection.z, deltaPositionDirection.x) * 180 / Mathf.PI + 180 ;

        float distance = Vector3.Distance(transformTo.position, transformFrom.position);
        float radians = angle * Mathf.Deg2Rad;
        
        // pc is the midpoint of the chord, and pp is the arc centre, set half the chord length off
        // to the right of pc. The radius is the chord length divided by the square root of 2.
        Vector3 pc = new Vector3(transformFrom.position.x + Mathf.Cos(radians) * distance / 2, transformFrom.position.y, transformFrom.position.z + Mathf.Sin(radians) * distance / 2);

        Vector3 pp = new Vector3(pc.x + Mathf.Cos(radians - Mathf.PI / 2) * distance / 2, pc.y, pc.z + Mathf.Sin(radians - Mathf.PI / 2) * distance / 2);
        float radius = Vector3.Distance(pp, transformFrom.position);

        // For example, from (0,0,0) to (10,0,10) gives an angle of 45 degrees, a centre at
        // (10,0,0) and a radius of 10. Prop 0 gives 180 degrees, which is (0,0,0); prop 1 gives 90
        // degrees, which is (10,0,10); prop 0.5 gives 135 degrees, about (2.93,0,7.07). Y is kept
        // from transformFrom.
        radians = (angle + 90 + 45 - 90 * prop) * Mathf.Deg2Rad;
        Vector3 pNext = new Vector3(pp.x + Mathf.Cos(radians) * radius, pp.y, pp.z + Mathf.Sin(radians) * radius);
        return pNext;
    }

    /// <summary>
    /// If any successor is blocked, the first collision-free successor is returned. If none exists,
    /// or none is blocked, a successor is picked at random with equal chances. Callers check
    /// GetNextPointCount first.
    /// </summary>
    public City2018TrafficCrossPoint GetNextPoint() {
        bool isFreeRoad = true;
        for (int i = 0; i < nextPoints.Length; i++)
        {
            if (nextPoints[i].isBlock)
            {
                isFreeRoad = false;
                break;
            }
        }

        if (!isFreeRoad)
        {


            for (int i = 0; i < nextPoints.Length; i++)
            {
                if (nextPoints[i].isCollisionFree)
                {
                    return nextPoints[i];
                }
            }
        }
        int freeWay = Random.Range(0, nextPoints.Length );

        
        
        return nextPoints[freeWay];
    }
    /// <summary>
    /// Returns false only when some successor is blocked and none is collision-free, and a single
    /// straight successor always counts as free. An empty list returns true.
    /// </summary>
    public bool CheckAllNextPoint() {
        bool isFreeRoad = true;
        
       
        for (int i = 0; i < nextPoints.Length; i++)
        {
            if (nextPoints[i] == null) {
                Debug.Log("Test " + transform.parent.gameObject.name + "  " + gameObject.name) ;
            }
            if (nextPoints[i].isBlock)
            {
                isFreeRoad = false;
                break;
            }
        }

        
        for (int i = 0; i < nextPoints.Length; i++)
        {
            if (nextPoints[i].isCollisionFree && !isFreeRoad) {
                isFreeRoad = true;
                break;
            }
        }

        if (nextPoints.Length == 1) {
            if (!CheckIsCourve(this.transform, nextPoints[0].transform)) {
                isFreeRoad = true;
            }
        }

        return isFreeRoad;
    }

    public int GetNextPointCount() {
   

        return nextPoints.Length;
    }

    /// <summary>
    /// Reserves the successors in place, skipping null entries and collision-free ones.
    /// </summary>
    public void BlockAllPoint() {
        if (nextPoints.Length > 0)
        {
            for (int i = 0; i < nextPoints.Length; i++)
            {
                if (nextPoints[i] && !nextPoints[i].isCollisionFree)
                {
                    nextPoints[i].isBlock = true;
                }
            }
        }
    }
    /// <summary>
    /// Clears the reservation on every non-null successor, including any set directly by a car.
    /// </summary>
    public void UnlockAllPoint()
    {
        if (nextPoints.Length > 0)
        {
            for (int i = 0; i < nextPoints.Length; i++)
            {
                if (nextPoints[i] )
                {
                    nextPoints[i].isBlock = false;
                }
            }
        }
    }
    /// <summary>
    /// Clears reservations only on the successors reached by a curve from this point.
    /// </summary>
    public void UnlockCourve()
    {
        if (nextPoints.Length > 0)
        {
            for (int i = 0; i < nextPoints.Length; i++)
            {
                if (nextPoints[i] && CheckIsCourve(this.transform, nextPoints[i].transform))
                {
                    nextPoints[i].isBlock = false;
                }
            }
        }
    }

    /// <summary>
    /// An empty array is left as it is. Otherwise the non-null entries are counted first so the new
    /// array has exactly that size.
    /// </summary>
    public void ClearNextPoint() {
        int count = 0;
        if (nextPoints.Length > 0)
        {
            for (int i = 0; i < nextPoints.Length; i++)
            {
                if (nextPoints[i] != null) {
                    count++;
                }
            }
            // Compacts the non-null entries into a new array of size count, keeping their order.
            tempNextPoints = new City2018TrafficCrossPoint[count];
            int index = 0;

            for (int i = 0; i < nextPoints.Length; i++)
            {
                if (nextPoints[i] != null)
                {
                    tempNextPoints[index] = nextPoints[i];
                    index++;
                    
                }
            }

            nextPoints = new City2018TrafficCrossPoint[count];

            for (int i = 0; i < tempNextPoints.Length; i++)
            {
                nextPoints[i] = tempNextPoints[i];
            }

        }

    }
}
