// Stand-in for Simple Waypoint System paths: a path is its waypoint transforms; a Bezier path is
// sampled as straight pieces between the waypoints, 10 * pathDetail points a piece; called members only.
using System;
using UnityEngine;

namespace SWS
{
    public class PathManager : MonoBehaviour
    {
        public Transform[] waypoints = new Transform[0];

        protected Vector3 Point(int i, bool local) => local ? waypoints[i].localPosition : waypoints[i].position;

        public virtual Vector3[] GetPathPoints(bool local = false)
        {
            var r = new Vector3[waypoints.Length];
            for (int i = 0; i < r.Length; i++) r[i] = Point(i, local);
            return r;
        }
    }

    public class BezierPathManager : PathManager
    {
        public float pathDetail = 1f;

        public override Vector3[] GetPathPoints(bool local = false)
        {
            if (waypoints.Length < 2) return base.GetPathPoints(local);
            int n = Math.Max(1, (int)Math.Round(10f * pathDetail));
            var r = new Vector3[(waypoints.Length - 1) * n + 1];
            for (int i = 0; i < waypoints.Length - 1; i++)
            {
                Vector3 a = Point(i, local), b = Point(i + 1, local);
                for (int k = 0; k < n; k++) r[i * n + k] = a + (b - a) * ((float)k / n);
            }
            r[r.Length - 1] = Point(waypoints.Length - 1, local);
            return r;
        }
    }
}
