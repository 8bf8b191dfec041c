using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Daily bonus: the first time the world loads on a calendar day, the bonus goes to the wallet
/// and a notice shows for a few seconds. The last bonus day is kept in PlayerPrefs.
/// </summary>
public class City2017GUIDailyBonus : MonoBehaviour
{
    [SerializeField]
    private float bonus;

    [SerializeField]
    private float showTime = 3f;

    [SerializeField]
    private Text bonusText;

    public void CheckBonus()
    {
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        if (PlayerPrefs.GetString("Daily_Bonus_Day", string.Empty) == today)
        {
            return;
        }
        PlayerPrefs.SetString("Daily_Bonus_Day", today);
        // The wallet is read before the bonus is added, so the bonus is not written over it.
        City2017DataStore.LoadData();
        City2017DataStore.AddMoney(bonus);
        Debug.Log("DailyBonus " + bonus + " day: " + today);
        City2017Stats.SendNewEvent("Screen - DailyBonus - Show");
        bonusText.text = "+$ " + bonus.ToString("#,###0");
        gameObject.SetActive(true);
        Invoke("Hide", showTime);
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }
}
