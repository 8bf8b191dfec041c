/*
 * Animates a power-up icon once and then destroys it: over one second it doubles in size and rises
 * 25 units, then its image fades out over half a second and Kill removes the object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class City2017PowerUP : MonoBehaviour
{
    Vector3 localP;

    // Use this for initialization
    void Start ()
    {
    }

    void Update ()
    {
    }

    public void StartAnimation()
    {
        GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        // The target is taken from the current position, so the caller must place the icon before
        // calling.
        localP = new Vector3(GetComponent<RectTransform>().localPosition.x,
                                  GetComponent<RectTransform>().localPosition.y + 25,
                                  0);
        GetComponent<RectTransform>().DOScale(new Vector3(2, 2, 1), 1f);
        GetComponent<RectTransform>().DOLocalMove(localP, 1);
        // The one-second delay starts the fade when the move and scale end, and Kill runs when the
        // fade completes.
        GetComponent<Image>().DOFade(0, 0.5f).SetDelay(1f).OnComplete(Kill);
    }

    public void Kill()
    {
        Destroy(gameObject);
    }

}
