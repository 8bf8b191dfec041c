using UnityEngine;

/// <summary>
/// A blinking lamp, such as the hazard lights of a broken traffic car: switches its lamp object on
/// and off every interval.
/// </summary>
public class City2017LightBlink : MonoBehaviour
{
    [SerializeField]
    private GameObject lamp;
    [SerializeField]
    private float interval = 0.5f;

    private float timer;

    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= interval)
        {
            timer -= interval;
            lamp.SetActive(!lamp.activeSelf);
        }
    }

    /// <summary>
    /// Starts the blink over from lit, so lamps switched on together blink together.
    /// </summary>
    public void Reset()
    {
        timer = 0f;
        lamp.SetActive(true);
    }
}
