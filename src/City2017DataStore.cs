/*
 * Caches wallet, fuel and condition in static fields loaded once from PlayerPrefs. Money changes
 * are written straight away; fuel and condition are saved from City2017CarSettings' live values,
 * not from these cached copies.
 */
using UnityEngine;

public class City2017DataStore : MonoBehaviour
{
    private static bool dataIsLoaded = false;
    private static float WALLET;
    private static float FUEL;
    private static float CONDITION;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public static void LoadData()
    {
        Debug.Log("City2017GameStore LoadData");
        // Later calls return at once, so stored values never replace the cache after the first
        // load.
        if (dataIsLoaded) return;
        dataIsLoaded = true;
        // Missing keys give 1000 money, 80 fuel and 100 condition.
        WALLET = PlayerPrefs.GetFloat("Wallet_", 1000f);
        FUEL = PlayerPrefs.GetFloat("FUEL_", 80f);
        CONDITION = PlayerPrefs.GetFloat("CONDITION_", 100f);

        // Loaded values have floors: a saved fuel of 10 loads as 40, and any condition below 33.1
        // loads as 33.1.
        if (FUEL < 40f)
        {
            FUEL = 40f;
        }
        if (CONDITION < 33.1f)
        {
            CONDITION = 33.1f;
        }
    }

    public static float GetWallet()
    {
        return WALLET;
    }

    public static float GetFuel()
    {
        return FUEL;
    }

    public static float GetCondition()
    {
        return CONDITION;
    }

    public static void SaveMoney()
    {
        PlayerPrefs.SetFloat("Wallet_", WALLET);
    }

    public static void SaveFuel()
    {
        PlayerPrefs.SetFloat("FUEL_", City2017CarSettings.GetFuel());
    }

    public static void SaveCondition()
    {
        PlayerPrefs.SetFloat("CONDITION_", City2017CarSettings.GetCondition());
    }

    public static void AddMoney(float cash)
    {
        WALLET += cash;
        PlayerPrefs.SetFloat("Wallet_", WALLET);
    }

    public static void SpendMoney(float cash)
    {
        WALLET -= cash;
        PlayerPrefs.SetFloat("Wallet_", WALLET);
    }

    public static void ResetMoney()
    {
        WALLET = 0f;
        PlayerPrefs.SetFloat("Wallet_", WALLET);
    }
}
