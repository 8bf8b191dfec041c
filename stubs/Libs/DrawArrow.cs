// Stand-in for the DrawArrow editor-gizmo helper: there is no editor here, so it draws nothing.
using UnityEngine;

public static class DrawArrow
{
    public static void ForGizmo(Vector3 pos, Vector3 direction, float arrowHeadLength, float arrowHeadAngle, float arrowPosition) { }
}
