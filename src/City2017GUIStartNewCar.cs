/*
 * Slides two banners in from opposite off-screen sides to their layout positions, then slides them
 * out the far sides after a delay with a sound. Start records the layout positions and parks the
 * banners. Show parks them again first, so it can replay.
 */
using DG.Tweening;
using UnityEngine;

public class City2017GUIStartNewCar : MonoBehaviour
{    
    public float speed;
    public float delay;
    public Ease easeShow;
    public Ease easeHide;
    public GameObject top;
    public GameObject down;

    private Vector3 topStartPosition;
    private Vector3 downStartPosition;

    private void Start()
    {
        topStartPosition = top.GetComponent<RectTransform>().localPosition;
        downStartPosition = down.GetComponent<RectTransform>().localPosition;
        Reset();
    }
    public void Show()
    {
        Reset();
        // Hide is chained to the end of the down banner's tween, so exit starts only after entry
        // finishes.
        top.GetComponent<RectTransform>().DOLocalMoveX(topStartPosition.x, speed).SetEase(easeShow);
        down.GetComponent<RectTransform>().DOLocalMoveX(downStartPosition.x, speed).SetEase(easeShow)
            .OnComplete(Hide);
    }
    public void Hide()
    {
        City2017SoundManager.PlayNewCar();
        // Exits mirror Reset: top leaves right and down leaves left, each placed half a screen
        // plus half its own width from centre.
        top.GetComponent<RectTransform>().DOLocalMoveX(City2017Resoultion.GetScreenProjectWidth() / 2 + top.GetComponent<RectTransform>().rect.width / 2, speed).SetDelay(delay).SetEase(easeHide);
        down.GetComponent<RectTransform>().DOLocalMoveX(-City2017Resoultion.GetScreenProjectWidth() / 2 - down.GetComponent<RectTransform>().rect.width / 2, speed).SetDelay(delay).SetEase(easeHide);
    }

    public void Reset()
    {
        // Places each banner fully off-screen. With a screen width of 1920 and a banner width of
        // 600, top goes to x -1260 and down to +1260.
        top.GetComponent<RectTransform>().localPosition = new Vector3(-City2017Resoultion.GetScreenProjectWidth() / 2 - top.GetComponent<RectTransform>().rect.width / 2, top.GetComponent<RectTransform>().localPosition.y, 0);
        down.GetComponent<RectTransform>().localPosition = new Vector3(City2017Resoultion.GetScreenProjectWidth() / 2 + down.GetComponent<RectTransform>().rect.width / 2, down.GetComponent<RectTransform>().localPosition.y, 0);
    }

}
