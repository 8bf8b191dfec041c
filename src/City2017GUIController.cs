using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen hub of engine v2: opens the fuel, service and assistance screens, starts the fare on the
/// phone, shows the fail ticket, and shows the fare summary, which pays the fare into the wallet.
/// With delayed set, a screen opens a second later, once the phone and clocks have slid away.
/// </summary>
public class City2017GUIController : MonoBehaviour
{
    [SerializeField]
    private City2017GameCore gameCore;

    [SerializeField]
    private City2017Phone phone;

    [SerializeField]
    private City2017GUIFuel guiFuel;

    [SerializeField]
    private City2017GUIService guiService;

    [SerializeField]
    private City2017GUIAssistance guiAssistance;

    [SerializeField]
    private City2017GUIFailTicket failTicket;

    [SerializeField]
    private GameObject summary;

    [SerializeField]
    private Text summaryPrice;

    [SerializeField]
    private Text summaryTip;

    [SerializeField]
    private Text summaryTimeBonus;

    [SerializeField]
    private Text summaryTotal;

    // The fee that City2017GameCore.RefuelCar and RepairCar charge.
    private const float ASSISTANCE_PRICE = 1000f;
    private const float SCREEN_DELAY = 1f;

    private bool summaryIsVisible;

    public void ShowFuel(bool delayed)
    {
        if (delayed) Invoke("OpenFuel", SCREEN_DELAY); else OpenFuel();
    }

    public void ShowService(bool delayed)
    {
        if (delayed) Invoke("OpenService", SCREEN_DELAY); else OpenService();
    }

    public void ShowAssistance()
    {
        guiAssistance.gameObject.SetActive(true);
        guiAssistance.Show(ASSISTANCE_PRICE);
    }

    public void StartFare(float maxTime, float maxPrice, float maxTip)
    {
        phone.StartFare(maxTime, maxPrice, maxTip);
        phone.ShowFare();
        City2017GameCore.Show3dPhone();
    }

    public void ShowFailTicket(City2017FailType type)
    {
        failTicket.ShowTicket(type);
    }

    public void ShowSummary(bool delayed)
    {
        if (delayed) Invoke("OpenSummary", SCREEN_DELAY); else OpenSummary();
    }

    /// <summary>
    /// Closes the summary (if open) and turns the phone back from the fare to its normal panel.
    /// </summary>
    public void HideSummary()
    {
        CancelInvoke("OpenSummary");
        summaryIsVisible = false;
        summary.SetActive(false);
        if (phone.gameObject.activeInHierarchy)
        {
            phone.ShowNormal();
        }
    }

    /// <summary>
    /// The summary's continue button.
    /// </summary>
    public void ContinueClick()
    {
        City2017SoundManager.PlayButtonSound1();
        gameCore.ClientComplete();
    }

    private void OpenFuel()
    {
        guiFuel.gameObject.SetActive(true);
        guiFuel.Show();
    }

    private void OpenService()
    {
        guiService.gameObject.SetActive(true);
        guiService.Show();
    }

    /// <summary>
    /// Pays the fare once per summary: the price, the tip (only a Happy client tips) and the bonus
    /// for the time left.
    /// </summary>
    private void OpenSummary()
    {
        if (summaryIsVisible) return;
        summaryIsVisible = true;
        float price = City2017Fare.GetPrice();
        float tip = City2017Fare.GetTip();
        // A fare without a route has no time limit, and so no time bonus.
        float timeBonus = City2017Fare.GetMaxTime() > 0f ? City2017Fare.GetTimeBonus() : 0f;
        float total = price + tip + timeBonus;
        City2017DataStore.AddMoney(total);
        Debug.Log("ShowSummary price: " + price + " tip: " + tip + " time bonus: " + timeBonus + " total: " + total);
        City2017Stats.SendNewCustomEvent("Screen - FareSummary - Show", "Total", total);

        summaryPrice.text = "$ " + price.ToString("F0");
        summaryTip.text = "$ " + tip.ToString("F0");
        summaryTimeBonus.text = "$ " + timeBonus.ToString("F0");
        summaryTotal.text = "$ " + total.ToString("F0");
        summary.SetActive(true);
    }
}
