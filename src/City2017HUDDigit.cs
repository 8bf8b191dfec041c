/*
 * Shows a single digit by enabling one child object out of the digits array.
 */
using UnityEngine;

public class City2017HUDDigit : MonoBehaviour
{
    [SerializeField]
    private GameObject[] digits;

    public City2017HUDDigit()
    {
    }

    // Use this for initialization
    private void Start()
    {
    }

    public void ShowDigit(int id)
    {
        foreach (var item in digits)
        {
            item.SetActive(false);
        }

        // id must be a valid index into digits; every other entry stays disabled.
        digits[id].SetActive(true);
    }
}
