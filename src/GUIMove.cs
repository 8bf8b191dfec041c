using DG.Tweening;
using UnityEngine;

/// <summary>
/// Slides a UI panel from one screen point to another after a delay; with smooth it eases out,
/// otherwise it moves at an even pace.
/// </summary>
public class GUIMove : MonoBehaviour
{
    public void SetData(Vector2 from, Vector2 to, float time, float delay, bool smooth = false)
    {
        // A new move replaces the one still running, so a hide can follow a show at once.
        transform.DOKill();
        transform.position = new Vector3(from.x, from.y, transform.position.z);
        transform.DOMove(new Vector3(to.x, to.y, transform.position.z), time).SetDelay(delay).SetEase(smooth ? Ease.OutQuint : Ease.Linear);
    }
}
