/*
 * Shows a fine ticket with a price and a message on its own canvas, then hides it on a fixed
 * timeline. ShowTicket only works while isFree is true, so calls made while a ticket is on screen
 * are dropped, not queued. The steps are: wait 1 s, widen the ticket from zero width, fade the
 * texts in after 0.75 s, start fading everything after 2.5 s, and disable the canvas and set
 * isFree again 1.75 s after that.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class City2017GUITicket : MonoBehaviour
{
    [SerializeField]
    private Image bonusBackImage;

    [SerializeField]
    private Image bonusButtonImage;

    [SerializeField]
    private Text ticketText;

    [SerializeField]
    private Text priceText;

    /// <summary>
    /// Cleared for the whole show-and-hide cycle and set again only in HideComplete.
    /// </summary>
    private bool isFree = true;

    private void Start()
    {
        GetComponent<Canvas>().enabled = false;
    }

    private void Update()
    {
    }

    public void ShowTicket(float price, string text)
    {
        if (!isFree)
        {
            return;
        }
        isFree = false;
        StartCoroutine(ShowTextDelay(price, text));
    }

    private IEnumerator ShowTextDelay(float price, string text)
    {
        yield return new WaitForSeconds(1);
        priceText.text = "-$" + price;
        ticketText.text = text;
        GetComponent<Canvas>().enabled = true;
        // The texts start transparent and ShowText fades them in once the scale animation is under
        // way.
        ticketText.CrossFadeAlpha(0f, 0, false);
        priceText.CrossFadeAlpha(0f, 0, false);
        // Zero width with full height, so the ticket opens horizontally.
        transform.localScale = new Vector3(0, 1, 1);
        transform.DOScale(new Vector3(1, 1, 1), 0.4f).SetDelay(0.5f).SetEase(Ease.OutQuint);

        bonusBackImage.CrossFadeAlpha(1f, 0, false);
        bonusButtonImage.CrossFadeAlpha(1f, 0, false);
        bonusButtonImage.rectTransform.sizeDelta = new Vector2(0f, 0f);
        bonusButtonImage.rectTransform.DOSizeDelta(new Vector2(77.8f, 80.1f), 0.5f).SetDelay(0.75f).SetEase(Ease.OutQuint);
        StartCoroutine("ShowText");
        // ShowText and Hide both start at this moment, so Hide's 2.5 s is counted from the same
        // point as ShowText's 0.75 s.
        StartCoroutine("Hide");
    }

    private IEnumerator ShowText()
    {
        yield return new WaitForSeconds(0.75f);
        ticketText.CrossFadeAlpha(1f, 0.25f, false);
        priceText.CrossFadeAlpha(1f, 0.25f, false);
    }

    private IEnumerator Hide()
    {
        yield return new WaitForSeconds(2.5f);
        ticketText.CrossFadeAlpha(0f, 0.25f, false);
        priceText.CrossFadeAlpha(0f, 0.25f, false);
        bonusButtonImage.CrossFadeAlpha(0f, 0.25f, false);
        bonusBackImage.CrossFadeAlpha(0f, 0.25f, false);
        StartCoroutine("HideComplete");
    }

    private IEnumerator HideComplete()
    {
        // Waits past the 0.25 s fades before the canvas is disabled.
        yield return new WaitForSeconds(1.75f);
        GetComponent<Canvas>().enabled = false;
        isFree = true;
    }
}
