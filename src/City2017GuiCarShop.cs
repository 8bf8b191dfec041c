using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Car shop screen: shows one car's price and stats, browses the list, and buys or selects the
/// car. The buttons stay locked until the display car has loaded and StartShowAnimation has run.
/// </summary>
public class City2017GuiCarShop : MonoBehaviour
{
    [SerializeField]
    private City2017CarManager carManager;

    [SerializeField]
    private Rigidbody carRigidbody;

    [SerializeField]
    private GameObject infoPanel;

    [SerializeField]
    private Text nameText;

    [SerializeField]
    private Text priceText;

    [SerializeField]
    private Text speedText;

    [SerializeField]
    private Text fuelText;

    [SerializeField]
    private Text conditionText;

    [SerializeField]
    private Text changeText;

    [SerializeField]
    private Text walletText;

    private float price;
    private string carName;
    private bool isBought;
    private bool isLocked = true;

    public void Show(float carPrice, string carCodeName, float speed, float fuel, float condition, bool showingOtherCar = false)
    {
        isLocked = true;
        price = carPrice;
        carName = carCodeName;
        isBought = PlayerPrefsX.GetBool("Car_" + carName + "_is_bought", false);
        Debug.Log("CarShop Show " + carName + " price: " + price + " bought: " + isBought);
        if (!showingOtherCar)
        {
            City2017Stats.SendNewEvent("Screen - CarShop - Show");
        }

        nameText.text = carName;
        priceText.text = isBought ? "OWNED" : "$ " + price.ToString("#,###0");
        speedText.text = speed.ToString();
        fuelText.text = fuel.ToString();
        conditionText.text = condition.ToString();
        changeText.text = isBought ? "SELECT" : "BUY";
        walletText.text = "$ " + City2017DataStore.GetWallet().ToString("#,###0");

        // The stats wait for the display car, which StartShowAnimation brings in.
        infoPanel.SetActive(false);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Invoked by the car manager a second after the display car has loaded.
    /// </summary>
    public void StartShowAnimation()
    {
        infoPanel.SetActive(true);
        infoPanel.transform.localScale = Vector3.zero;
        infoPanel.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
        UnlockChange();
    }

    public void UnlockChange()
    {
        isLocked = false;
    }

    public void NextCarClick()
    {
        if (isLocked) return;
        City2017SoundManager.PlayButtonSound1();
        City2017CarManager.ShowNextCar();
    }

    public void PrevCarClick()
    {
        if (isLocked) return;
        City2017SoundManager.PlayButtonSound1();
        City2017CarManager.ShowPrevCar();
    }

    /// <summary>
    /// Buys the car when it is not owned yet (the price leaves the wallet) and makes it the
    /// player's car; without the money nothing happens.
    /// </summary>
    public void ChangeClick()
    {
        if (isLocked) return;
        City2017SoundManager.PlayButtonSound1();
        if (!isBought)
        {
            if (City2017DataStore.GetWallet() < price)
            {
                Debug.Log("CarShop not enough money for " + carName);
                City2017Stats.SendNewEvent("Screen - CarShop - NoMoney - " + carName);
                return;
            }
            City2017DataStore.SpendMoney(price);
            City2017Stats.SendNewEvent("Screen - CarShop - Buy - " + carName);
        }
        carManager.ChangeCar();
        Close();
    }

    public void ExitClick()
    {
        if (isLocked) return;
        City2017SoundManager.PlayButtonSound1();
        Close();
    }

    private void Close()
    {
        isLocked = true;
        carManager.HideShop();
        // The shop spot froze the car while the screen was open.
        carRigidbody.isKinematic = false;
        gameObject.SetActive(false);
    }
}
