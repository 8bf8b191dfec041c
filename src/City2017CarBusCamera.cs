/*
 * Moves the bus camera rig between its start, stop and normal views by moving a position transform
 * and a look target transform to preset anchor points. The two transforms are found by name on the
 * grandparent of this object. Every move except the snap at start is a 1 s linear DOTween move in
 * world space.
 */
using DG.Tweening;
using UnityEngine;

public class City2017CarBusCamera : MonoBehaviour
{
    [SerializeField]
    private Transform cameraPosition;
    [SerializeField]
    private Transform cameraTarget;
    [SerializeField]
    private Transform cameraNormalPoint;
    [SerializeField]
    private Transform cameraNormalTargetPoint;
    [SerializeField]
    private Transform cameraStartPosition;
    [SerializeField]
    private Transform cameraStartTarget;
    [SerializeField]
    private Transform cameraStopPosition;
    [SerializeField]
    private Transform cameraStopTarget;

    // Start is called before the first frame update
    void Start()
    {
        // Find returns null when no child has this exact name, and every later move on it then
        // fails.
        cameraPosition = transform.parent.parent.Find("Camera Position");
        cameraTarget = transform.parent.parent.Find("Camera Target");
        // The first placement snaps with no tween, so the camera does not glide in from wherever
        // it starts.
        SetCameraStartPosition(true);
    }

    public void SetCameraStartPosition(bool fast = false)
    {
        if (fast == true)
        {
            cameraPosition.position = cameraStartPosition.position;
            cameraTarget.position = cameraStartTarget.position;
        }
        else
        {
            cameraPosition.transform.DOMove(cameraStartPosition.position, 1f).SetEase(Ease.Linear);
            cameraTarget.transform.DOMove(cameraStartTarget.position, 1f).SetEase(Ease.Linear);
        }
    }

    public void SetCameraStopPosition()
    {
        cameraPosition.transform.DOMove(cameraStopPosition.position, 1f).SetEase(Ease.Linear);
        cameraTarget.transform.DOMove(cameraStopTarget.position, 1f).SetEase(Ease.Linear);
    }

    public void SetCameraNormalPosition()
    {
        cameraPosition.transform.DOMove(cameraNormalPoint.transform.position, 1f).SetEase(Ease.Linear);
        cameraTarget.transform.DOMove(cameraNormalTargetPoint.transform.position, 1f).SetEase(Ease.Linear);
    }

    public void SetCameraGamePlayPosition()
    {
        // This uses the same anchors as SetCameraNormalPosition, so both calls produce the same
        // move.
        cameraPosition.transform.DOMove(cameraNormalPoint.transform.position, 1f).SetEase(Ease.Linear);
        cameraTarget.transform.DOMove(cameraNormalTargetPoint.transform.position, 1f).SetEase(Ease.Linear);
    }

}
