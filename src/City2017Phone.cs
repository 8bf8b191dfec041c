/*
 * Drives the in-car phone screen: wallet, fare price, tip, client mood, the swap between the
 * normal and fare panels, and pop-up power-up icons. FixedUpdate polls City2017DataStore and
 * City2017Fare every step and rewrites a label only when its cached value differs. The labels
 * therefore follow those static stores without events. ShowNormal and ShowFare run the curtain
 * wipe and swap the left panels partway through it. ShowPowerUp creates the matching icon under
 * the phone and places it by panel or camera state; the icon's own animation removes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class City2017Phone : MonoBehaviour
{
    [SerializeField]
    private City2017PhoneFace face;
    [SerializeField]
    private City2017PhoneClock clock;
    [SerializeField]
    private GameObject leftNormal;
    [SerializeField]
    private GameObject leftFare;
    [SerializeField]
    private Text farePrice;
    [SerializeField]
    private Text fareTip;
    [SerializeField]
    private Text fareTotal;
    [SerializeField]
    private Text wallet;
    [SerializeField]
    private City2017PhoneCurtain leftCurtain;
    [SerializeField]
    private GameObject powerUp100;
    [SerializeField]
    private GameObject powerUp250;
    [SerializeField]
    private GameObject powerUp1000;
    [SerializeField]
    private GameObject powerUpFuel10;
    [SerializeField]
    private GameObject powerUpFuel25;
    [SerializeField]
    private GameObject powerUpFuel50;
    [SerializeField]
    private GameObject powerUpHealt10;
    [SerializeField]
    private GameObject powerUpHealt25;
    [SerializeField]
    private GameObject powerUpHealt50;

    /// <summary>
    /// Last values written to the labels. They start at zero, so the first FixedUpdate rewrites any
    /// label whose source is not zero.
    /// </summary>
    private float walletCache;
    private float tipCache;
    private float priceCache;
    private ClientStatus clientStatusCache;

    // Use this for initialization
    void Start()
    {
        // Data is loaded first so the wallet reads below return the stored amount.
        City2017DataStore.LoadData();
        SetClientStatus(ClientStatus.Happy);
        // "#,###0" groups thousands. For example, 12345 becomes "$ 12,345" where the culture's
        // separator is a comma, and 0 shows as "$ 0".
        fareTotal.text = "$ " + City2017DataStore.GetWallet().ToString("#,###0");
        wallet.text = "$ " + City2017DataStore.GetWallet().ToString("#,###0");
    }

    void FixedUpdate()
    {
        if(walletCache != City2017DataStore.GetWallet())
        {
            walletCache = City2017DataStore.GetWallet();
            wallet.text = "$ " + walletCache.ToString("#,###0");
            fareTotal.text = "$ " + walletCache.ToString("#,###0");
        }
        if(priceCache != City2017Fare.GetPrice())
        {
            priceCache = City2017Fare.GetPrice();
            farePrice.text = priceCache.ToString("F0");
        }
        // The tip shows only while the client is Happy. Any other mood shows 0 and clears the
        // cache, so the real tip is written again when Happy returns.
        if (City2017Fare.GetClientStatus() == ClientStatus.Happy)
        {
            if(tipCache != City2017Fare.GetTip())
            {
                tipCache = City2017Fare.GetTip();
                fareTip.text = tipCache.ToString("F0");                
            }
        }
        else
        {
            if (tipCache != 0)
            {
                tipCache = 0;
                fareTip.text = "0";
            }
        }
        // The face is refreshed only when the mood changes, not on every step.
        if (clientStatusCache != City2017Fare.GetClientStatus())
        {
            clientStatusCache = City2017Fare.GetClientStatus();
            SetClientStatus(City2017Fare.GetClientStatus());
        }
    }

    void SetClientStatus(ClientStatus status)
    {
        face.SetClientStatus(status);
    }

     public void StartFare(float maxTime, float maxPrice, float maxTip)
    {        
        fareTotal.GetComponent<Text>().text = "$ " + City2017DataStore.GetWallet().ToString("#,###0");
        wallet.GetComponent<Text>().text = "$ " + City2017DataStore.GetWallet().ToString("#,###0");
        // The fare time is set before Reset, and the face then goes back to happy.
        City2017Fare.SetTime(maxTime);
        City2017Fare.Reset();
        SetClientStatus(ClientStatus.Happy);
    }

    public void ShowNormal()
    {
        leftCurtain.ShowFade();
        StartCoroutine("ShowNormalDelay");
    }

    IEnumerator ShowNormalDelay()
    {
        // About twenty short waits, each lasting at least one frame. This roughly matches the
        // curtain's filling loop, so the panels swap while the curtain covers them.
        for (float f = 0; f <= 1; f += 0.05f)
        {
            yield return new WaitForSeconds(0.005f);
        }
        leftNormal.SetActive(true);
        leftFare.SetActive(false);
        fareTotal.GetComponent<Text>().text = "$ " + City2017DataStore.GetWallet().ToString("#,###0");
        wallet.GetComponent<Text>().text = "$ " + City2017DataStore.GetWallet().ToString("#,###0");
    }

    public void ShowFare()
    {
        leftCurtain.ShowFade();
        StartCoroutine("ShowFareDelay");
    }

    IEnumerator ShowFareDelay()
    {
        for (float f = 0; f <= 1; f += 0.05f)
        {
            yield return new WaitForSeconds(0.005f);
        }
        leftNormal.SetActive(false);
        leftFare.SetActive(true);
    }

    public void ShowPowerUp(float value, City2017PowerUpType type)
    {
        if(type == City2017PowerUpType.Money)
        {
            ShowMoneyPowerUp(value);
        }
        if (type == City2017PowerUpType.Fuel)
        {
            ShowFuelPowerUp(value);
        }
        if (type == City2017PowerUpType.Healt)
        {
            ShowHealtPowerUp(value);
        }
    }

    void ShowMoneyPowerUp(float value)
    {
        GameObject go;
        // The value is matched by its text, so only exactly 100, 250 or 1000 creates an icon; any
        // other value shows nothing.
        switch (value.ToString())
        {
            case "100":
                go = Instantiate(powerUp100);
                break;
            case "250":
                go = Instantiate(powerUp250);
                break;
            case "1000":
                go = Instantiate(powerUp1000);
                break;
            default:
                go = null;
                break;
        }
        if (go)
        {
            // The icon sits in the phone's local space, and its height depends on which left panel
            // is visible.
            go.transform.parent = transform;
            if (leftNormal.activeSelf)
            {
                go.GetComponent<RectTransform>().localPosition = new Vector3(-30, 165, 0);
            }
            else
            {
                go.GetComponent<RectTransform>().localPosition = new Vector3(-30, 206, 0);
            }
            // The position is set before StartAnimation, which uses it as the start of its upward
            // move.
            go.SetActive(true);
            go.GetComponent<City2017PowerUP>().StartAnimation();
        }
    }

    void ShowFuelPowerUp(float value)
    {
        GameObject go;
        switch (value.ToString())
        {
            case "10":
                go = Instantiate(powerUpFuel10);
                break;
            case "25":
                go = Instantiate(powerUpFuel25);
                break;
            case "50":
                go = Instantiate(powerUpFuel50);
                break;
            default:
                go = null;
                break;
        }
        if (go)
        {
            go.transform.parent = transform;
            // Fuel and health icons are placed by camera view rather than by panel.
            if (City2017CameraMenager.CameraInside())
            {
                go.GetComponent<RectTransform>().localPosition = new Vector3(90, -160, 0);
            }
            else
            {
                go.GetComponent<RectTransform>().localPosition = new Vector3(142, -207, 0);
            }
            go.SetActive(true);
            go.GetComponent<City2017PowerUP>().StartAnimation();
        }
    }

    void ShowHealtPowerUp(float value)
    {
        GameObject go;
        switch (value.ToString())
        {
            case "10":
                go = Instantiate(powerUpHealt10);
                break;
            case "25":
                go = Instantiate(powerUpHealt25);
                break;
            case "50":
                go = Instantiate(powerUpHealt50);
                break;
            default:
                go = null;
                break;
        }
        if (go)
        {
            go.transform.parent = transform;
            if (City2017CameraMenager.CameraInside())
            {
                go.GetComponent<RectTransform>().localPosition = new Vector3(-80, -160, 0);
            }
            else
            {
                go.GetComponent<RectTransform>().localPosition = new Vector3(-120, -207, 0);
            }
            go.SetActive(true);
            go.GetComponent<City2017PowerUP>().StartAnimation();
        }
    }

}
