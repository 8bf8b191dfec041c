/*
 * Plays the key-collection sequence. Show reads the stored key part id and schedules the caption
 * and icon with it. An id of 4 adds the new-car sequence: dark backdrop, unlock, LED blink, engine
 * sound and screenshot. In both cases gameplay's ClientComplete runs clientCompleteDelay after the
 * hide. The stored id then advances and wraps after 4. When every car is unlocked, only
 * ClientComplete runs, after its own delay.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class City2017GUIKey : MonoBehaviour
{
    [SerializeField]
    City2017Key key = null;
    [SerializeField]
    City2017CarManager carManager = null;
    [SerializeField]
    City2017TaxiV1Gameplay gameplay = null;
    [SerializeField]
    City2017GUIKeyCaption caption = null;
    [SerializeField]
    City2017GUIKeyIcon icon = null;
    [SerializeField]
    City2017GUIKeyBackground back = null;
    [SerializeField]
    GameObject captionObject = null;
    [SerializeField]
    GameObject iconObject = null;

    [SerializeField]
    float captionShowDelay;
    [SerializeField]
    float iconShowDelay;

    [SerializeField]
    float newCarShowDelay;

    [SerializeField]
    float blinkLedDelay;

    [SerializeField]
    float showCarDelay;
    [SerializeField]
    float backHideDelay;

    [SerializeField]
    float unlockNextCarDelay;

    [SerializeField]
    float allCarsUnlockedDelay;

    [SerializeField]
    int activeElements;
    [SerializeField]
    int showElements;
    [SerializeField]
    float hideNewKeyDelay;
    [SerializeField]
    float hideNewCarDelay;
    [SerializeField]
    float clientCompleteDelay;
    [SerializeField]
    Image carScreenshot = null;
    [SerializeField]
    Texture2D test = null;

    void Start()
    {
        Reset();
    }
    
    public void Show()
    {
        if (key.IsAllCarUnlocked())
        {
            Invoke("ClientComplete", allCarsUnlockedDelay);
            return;
        }
        activeElements = key.GetKeyPartId();
        
        Reset();
        Invoke("ShowcaptionDelay", captionShowDelay);
        Invoke("ShowIconDelay", iconShowDelay);
        // Keeps the id from before the increment for the delayed caption and icon calls.
        showElements = activeElements;

        if (activeElements == 4)
        {
            Invoke("ShowNewCar", newCarShowDelay);
            Invoke("UnlockNextCar", unlockNextCarDelay);
            Invoke("BlinkLed", blinkLedDelay);
            Invoke("ShowCar", showCarDelay);
            Invoke("Hide", hideNewCarDelay);
            Invoke("ClientComplete", hideNewCarDelay + clientCompleteDelay);
        }
        else
        {
            Invoke("Hide", hideNewKeyDelay);
            Invoke("ClientComplete", hideNewKeyDelay + clientCompleteDelay);
        }

        // Advances the stored id: 2 is shown and 3 stored, while 4 shows the new car and 0 is
        // stored.
        activeElements++;

        if (activeElements == 5) activeElements = 0;
        key.SetKeyPartId(activeElements);
    }
    
    public void ShowNewCar()
    {
        back.Show();
        caption.ShowNewCar();
        
    }

    public void UnlockNextCar()
    {
        key.UnlockNextCar();
    }

    public void Hide()
    {
        caption.Hide();
        icon.Hide();
        // The backdrop hides backHideDelay after the caption and icon.
        back.Invoke("Hide", backHideDelay);

    }
    
    void ShowcaptionDelay()
    {
        caption.Show(showElements);
    }

    void ShowIconDelay()
    {
        icon.Show(showElements);
    }

    void BlinkLed()
    {
        City2017SoundManager.PlayCarLockBeep();
        // Three LED flashes, each 0.15 s on and 0.15 s off, with the last one turning off at 0.75
        // s; the engine sound follows at 1 s.
        icon.Invoke("ShowLed", 0f);
        icon.Invoke("HideLed", 0.15f);
        icon.Invoke("ShowLed", 0.3f);
        icon.Invoke("HideLed", 0.45f);
        icon.Invoke("ShowLed", 0.6f);
        icon.Invoke("HideLed", 0.75f);

        Invoke("PlayEngineStart", 1f);
    }

    public void PlayEngineStart()
    {
        City2017SoundManager.PlayStartCarEngine();
    }

    public void Reset()
    {
        caption.Reset();
        icon.Reset();
        back.Reset();
    }

    void ClientComplete()
    {
        gameplay.ClientComplete();
    }

    void ShowCar()
    {
        // Cuts a 512 by 512 region from the texture's bottom-left corner with a centred pivot, so
        // the screenshot must be at least that size.
        carScreenshot.sprite = Sprite.Create(carManager.GetCarScreenshot(), new Rect(0.0f, 0.0f, 512f, 512f), new Vector2(0.5f, 0.5f));
        Vector3 scale = carScreenshot.rectTransform.localScale;
        carScreenshot.rectTransform.localScale = Vector3.zero;
        // Alpha returns to 1 because the previous run faded it to 0. The image scales in from zero
        // over 1 s, fades out after 4 s, and is disabled at the end of the fade.
        carScreenshot.color = new Color(1, 1, 1, 1);
        carScreenshot.enabled = true;
        carScreenshot.rectTransform.DOScale(scale, 1f).SetEase(Ease.OutBack);
        carScreenshot.DOFade(0f, 1f).SetDelay(4f).SetEase(Ease.OutQuart).OnComplete(HideCar);
    }

    void HideCar()
    {
        carScreenshot.enabled = false;
    }
}
