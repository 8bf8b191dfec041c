/*
 * Shows a number on three digit objects: digits[0] gets the ones, digits[1] the tens and digits[2]
 * the hundreds.
 */
using UnityEngine;

public class City2017HUDDigitDisplay : MonoBehaviour
{
    [SerializeField]
    private City2017HUDDigit[] digits;

    [SerializeField]
    private int count;

    private int testValue;

    // Use this for initialization
    private void Start()
    {
        SetValue(0);
    }

    public void SetValue(int val)
    {
        // Only three places are shown, so 1234 shows 234.
        digits[0].ShowDigit(digit(val, 1));
        digits[1].ShowDigit(digit(val, 2));
        digits[2].ShowDigit(digit(val, 3));
    }

    private int digit(int val, int digit)
    {
        // Divides by 10^(digit-1), truncates and keeps the last digit. Example: 472 with digit 2
        // gives 47.2, then 47, then 7.
        var value = val / Mathf.Pow(10, digit - 1);
        var intValue = (int)value;
        return intValue % 10;
    }
}
