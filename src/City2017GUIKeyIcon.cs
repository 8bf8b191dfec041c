/*
 * Shows a row of key-piece images over background slots and fades them with DOTween. Start caches
 * the element count and background color, then makes every piece and slot transparent and disables
 * the pieces. Show fades in all slots and the first activeElements pieces. After
 * newElementShowDelay, ShowNewElement takes the piece at index activeElements, puts it at a fixed
 * screen point at double scale, and tweens it back to its laid-out position and scale. Hide fades
 * the slots and the pieces up to and including that index, and the led image is toggled on its
 * own.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class City2017GUIKeyIcon: MonoBehaviour {

	#region INSPECTOR_FIELDS
    
    [SerializeField]
	private	Image[]	elements;
    [SerializeField]
    private Image[] backElements;
    [SerializeField]
    private Image   led;

    /// <summary>
    /// Copied from elements.Length in Start, and every loop uses it for backElements too, so
    /// backElements needs at least this many entries.
    /// </summary>
    private int     elementCount;

    [SerializeField]
    private Color   backColor;
    [SerializeField]
    private Color   transparentColor;

    /// <summary>
    /// Count of pieces already shown, and also the index of the piece ShowNewElement animates, so
    /// it must stay below elements.Length.
    /// </summary>
    private int _activeElements;

    [SerializeField]
    private float   fadeTime = 1f;
    [SerializeField]
    private float fadeHideTime = 1f;

    [SerializeField]
    private float newElementMoveTime;
    [SerializeField]
    private float newElementShowDelay;

    #endregion

    void Start () {
        elementCount = elements.Length;

        // The inspector value is overwritten by the first slot's color before Reset clears it, and
        // Show fades slots back to this alpha.
        backColor = backElements[0].color;
        // Always white with alpha 0, whatever the inspector held.
        transparentColor = new Color(1, 1, 1, 0);

        Reset();
	}

    public void Show(int activeElements)
    {
        _activeElements = activeElements;

        for(int i = 0; i < elementCount; i++)
        {
            backElements[i].DOFade(backColor.a, fadeTime);
        }
        
        for(int i = 0; i < _activeElements; i++)
        {
            elements[i].enabled = true;
            elements[i].DOFade(1, fadeTime);
        }
        
        // The method is found by its name string, so renaming ShowNewElement breaks this call
        // silently.
        Invoke("ShowNewElement", newElementShowDelay);
        
    }

    public void Hide()
    {
        for (int i = 0; i < elementCount; i++)
        {
            backElements[i].DOFade(0, fadeTime);
        }

        // Uses <= so the piece added by ShowNewElement, at index _activeElements, fades out too.
        for (int i = 0; i <= _activeElements; i++)
        {
            elements[i].DOFade(0, fadeTime);
        }

    }

    public void Reset()
    {
        SetAllTransparent();
    }

    private void SetAllTransparent()
    {
        for (int i = 0; i < elementCount; i++)
        {
            backElements[i].color = transparentColor;
            elements[i].enabled = false;
            elements[i].color = transparentColor;
        }

    }

    private void ShowNewElement()
    {
        // Position and scale are read before being overwritten, so the tweens below return the
        // piece to its layout.
        Image   image = elements[_activeElements];
        Vector3	position = image.rectTransform.position;
        Vector3 scale = image.rectTransform.localScale;

        switch (_activeElements)
        {
            case 0:
                // Start points are fractions of the screen; on 1920x1080 this gives (1440, 270).
                // Cases 0, 3, 4 and default share this point.
                image.rectTransform.position = new Vector3(Screen.width * 0.75f, Screen.height * 0.25f, 0);
                
                break;
            case 1:
                image.rectTransform.position = new Vector3(Screen.width * 0.25f, Screen.height * 0.25f, 0);
                
                break;
            case 2:
                image.rectTransform.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.25f, 0);
                
                break;
            case 3:
                image.rectTransform.position = new Vector3(Screen.width * 0.75f, Screen.height * 0.25f, 0);
                
                break;
            case 4:
                image.rectTransform.position = new Vector3(Screen.width * 0.75f, Screen.height * 0.25f, 0);
                
                break;
            default:
                image.rectTransform.position = new Vector3(Screen.width * 0.75f, Screen.height * 0.25f, 0);
                
                break;
        }


        image.rectTransform.localScale = new Vector3(2,2,1);

        image.rectTransform.DOMove(position, newElementMoveTime);
        image.rectTransform.DOScale(scale, newElementMoveTime);

        image.enabled = true;
        // The new piece appears fully opaque at once, because Reset left it transparent and no
        // fade is applied here.
        image.color = new Color(1,1,1,1);

    }

    public void ShowLed()
    {
        led.enabled = true;
    }

    public void HideLed()
    {
        led.enabled = false;
    }
}
