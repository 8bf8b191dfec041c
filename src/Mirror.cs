/*
 * Each frame, in edit mode too, sets the mirror camera's local rotation to this object's Euler
 * angles minus those of the direction toward the player camera; it does nothing until both cameras
 * are set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Mirror : MonoBehaviour
{
    public Transform mirrorCam;
    public Transform playerCam;
    
    private void Update()
    {
        CalculateRotation();
    }

    public void CalculateRotation()
    {
        if (mirrorCam && playerCam)
        {
            Vector3 v = (playerCam.position - transform.position).normalized;
            Quaternion q = Quaternion.LookRotation(v);

            q.eulerAngles = transform.eulerAngles - q.eulerAngles;
            mirrorCam.localRotation = q;
        }
    }
}
