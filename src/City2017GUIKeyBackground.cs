/*
 * Fades a black backdrop in and out. Start replaces the inspector colours with opaque black and
 * transparent black, then deactivates the object. Show activates it and fades in, Hide fades it
 * out and then deactivates it, and Reset makes the image transparent at once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class City2017GUIKeyBackground : MonoBehaviour
{
    [SerializeField]
    Image backImage = null;
    [SerializeField]
    Color backColor;
    [SerializeField]
    Color transparentColor;
    [SerializeField]
    float fadeTime = 1f;
    [SerializeField]
    float fadeHideTime = 1f;

    void Start()
    {
        backColor = Color.black;
        transparentColor = new Color(backColor.r, backColor.g, backColor.b, 0);
        Deactive();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        // Only the alpha of the stored colours drives the fades; the image's RGB stays as it is.
        backImage.DOFade(backColor.a, fadeTime);
    }

    public void Hide()
    {
        backImage.DOFade(transparentColor.a, fadeTime).OnComplete(Deactive);
    }

    public void Reset()
    {
        backImage.color = transparentColor;
    }

    public void Deactive()
    {
        gameObject.SetActive(false);
    }
}
