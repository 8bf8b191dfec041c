/*
 * Animates a two-line caption with DOTween, using a background scaled along X and two Text lines
 * faded in and out. Show writes the part text, grows the background and fades both lines in. After
 * changePartCaption_Delay it fades the second line out, raises the shown number by one while the
 * line is invisible, and fades it back in. ShowNewCar uses the same fade-out and fade-in on both
 * lines and swaps in the unlock message between the two fades. activePartId is the state shared by
 * SetPartId and that delayed swap, and Reset (run from Start) returns to zero width and
 * transparent text.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class City2017GUIKeyCaption : MonoBehaviour
{
    /// <summary>
    /// Part number from the last SetPartId call; ShowChangePartNumber displays this value plus one
    /// and never writes it back.
    /// </summary>
    private int activePartId;

    #region INSPECTOR_FIELDS

    [SerializeField]
    private Color caption1TextColor;
    [SerializeField]
    private Color caption1TextColorTransparent;

    [SerializeField]
    private Color caption2TextColor;
    [SerializeField]
    private Color caption2TextColorTransparent;

    [SerializeField]
    private RectTransform back;
    [SerializeField]
    private RectTransform caption1;
    [SerializeField]
    private RectTransform caption2;

    [SerializeField]
    private Text caption1Text;
    [SerializeField]
    private Text caption2Text;

    [SerializeField]
    private float backScaleX_Time;

    [SerializeField]
    private float captionAlpha_Time;
    [SerializeField]
    private float captionAlpha_Delay;

    [SerializeField]
    private float   changePartCaption_Delay;
    [SerializeField]
    private float   changePartCaption_Time;

    [SerializeField]
    private float backScaleX_Hide_Time;
    [SerializeField]
    private float backScaleX_Hide_Delay;

    [SerializeField]
    private float captionAlpha_Hide_Time;
    [SerializeField]
    private float captionAlpha_Hide_Delay;

    [SerializeField]
    private float newCar_captionAlpha_Delay;
    [SerializeField]
    private float newCar_captionAlpha_Time;
    [SerializeField]
    private float newCar_captionAlpha_ShowDelay;

    #endregion

    void Start()
    {
        Reset();
    }

    public void Reset()
    {
        ChangePartNumber(0);

        // Only X is zeroed, so Show's DOScaleX(1) grows the background sideways while Y and Z keep
        // their layout values.
        back.localScale = new Vector3(0, back.localScale.y, back.localScale.z);
        caption1Text.color = caption1TextColorTransparent;
        caption2Text.color = caption2TextColorTransparent;
    }

    public void Show(int partId)
    {
        SetPartId(partId);

        back.DOScaleX(1, backScaleX_Time);
        caption1Text.DOFade(1, captionAlpha_Time).SetDelay(captionAlpha_Delay);
        caption2Text.DOFade(1, captionAlpha_Time).SetDelay(captionAlpha_Delay);

        // Invoke finds the method by its name string, so renaming ShowChangePartNumber stops this
        // call without a compile error.
        Invoke("ShowChangePartNumber", changePartCaption_Delay);
    }

    public void Hide()
    {      
        caption1Text.DOFade(0, captionAlpha_Hide_Time).SetDelay(captionAlpha_Hide_Delay);
        caption2Text.DOFade(0, captionAlpha_Hide_Time).SetDelay(captionAlpha_Hide_Delay);
        back.DOScaleX(0, backScaleX_Hide_Time).SetDelay(backScaleX_Hide_Delay);
    }

    public void ShowNewCar()
    {
        caption1Text.DOFade(0, newCar_captionAlpha_Time).SetDelay(newCar_captionAlpha_Delay);
        // The fade-in waits for the fade-out plus a pause: with delay 0.5, time 0.3 and showDelay
        // 0.2, it starts at 1.0 s.
        caption1Text.DOFade(1, newCar_captionAlpha_Time).SetDelay(newCar_captionAlpha_Delay + newCar_captionAlpha_Time + newCar_captionAlpha_ShowDelay);

        // Both fade-outs share the same delay and time, so the text is swapped in OnComplete when
        // both lines are transparent.
        caption2Text.DOFade(0, newCar_captionAlpha_Time).SetDelay(newCar_captionAlpha_Delay).OnComplete(delegate
        {
            ChangeCaptionToNewCar();
        });
        caption2Text.DOFade(1, newCar_captionAlpha_Time).SetDelay(newCar_captionAlpha_Delay + newCar_captionAlpha_Time + newCar_captionAlpha_ShowDelay);
    }

    public void SetPartId(int partId)
    {
        activePartId = partId;
        ChangePartNumber(activePartId);
    }

    private void ShowChangePartNumber()
    {
        // The fade-in delay is captionAlpha_Delay plus captionAlpha_Time, so it starts just as the
        // fade-out ends. After SetPartId(2), for example, the line reads "part 2 of 5", fades,
        // then returns as "part 3 of 5".
        caption2Text.DOFade(0, captionAlpha_Time).SetDelay(captionAlpha_Delay).OnComplete(delegate
        {
            ChangePartNumber(activePartId + 1);
        });
        caption2Text.DOFade(1, captionAlpha_Time).SetDelay(captionAlpha_Delay + captionAlpha_Time);
    }

    private void ChangeCaptionToNewCar()
    {
        caption1Text.text = "Congratulations!";
        caption2Text.text = "New car unlocked";
    }

    private void ChangePartNumber(int partId)
    {
        caption1Text.text = "Key to your new car";
        // The total is fixed at 5 and partId is not range-checked, so Reset shows "part 0 of 5".
        caption2Text.text = "part " + partId + " of 5";
    }

}
