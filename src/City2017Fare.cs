/*
 * Keeps one fare's state in static fields shared by every caller. SetDistance derives the time
 * limit and maximum tip from the route length, Reset clears the price and rewinds the clock, and
 * StartCounter/StopCounter gate the clock. While engine V2 is on and the car runs, Update advances
 * time and price, decays the tip, and reports a time failure to the game core. FixedUpdate turns
 * the remaining time into a client mood, which GetTip uses.
 */
using UnityEngine;

public class City2017Fare : MonoBehaviour {

    private static float distance;
    private static float minPrice = 5f;
    public static float satisfaction = 100f;
    private static float kmPrice = 100f;
    private static float kmBonusPrice = 50f;
    private static float maxPrice;
    private static float maxTip;
    private static float tip;
    private static float price;

    private static float counterTime;
    private static float counterMaxTime;

    private static ClientStatus satisfactionLevel;
    private static bool counterIsActive;
    // Use this for initialization
    void Start() {

    }

    public static void SetDistance(float dis) {
        Debug.Log("SetDistance " + dis);
        distance = dis;
        // Example: 1800 m gives a limit of 1800 / 18 * 3 = 300 seconds and a maximum tip of 1800 /
        // 1000 * 50 = 90.
        counterMaxTime = distance / 18f * 3f;
        maxPrice = 100f;
        maxTip = distance / 1000f * kmBonusPrice;
        tip = maxTip;
    }

    // Update is called once per frame
    void Update() {

        if (!City2017GameSwitch.GameIsEngineV2()) {
            return;
        }

        if (counterIsActive && City2017CarSettings.GetCarStatus() == CarStatus.Run) {
            counterTime += Time.deltaTime;
            // Price grows by one unit per counted second. GetPrice floors it and lifts anything
            // below minPrice up to 5.
            price += Time.deltaTime * 1f;
            float localTime = counterTime;
            if (localTime < 0) {
                localTime = 0f;
            }
            // The tip reaches zero halfway through the limit. With maxTip 90 and a 300 s limit, 75
            // s leaves 45, and 150 s or more leaves 0. A negative counterTime is treated as 0, so
            // the tip holds at its maximum.
            tip = maxTip * (1 - (localTime / (counterMaxTime / 2f)));
            if (tip < 0) {
                tip = 0f;
            }

            if (GetCounterTime() >= GetCounterMaxTime()) {
                City2017GameCore.ClientFail(City2017FailType.Time);
            }
        }
    }

    void FixedUpdate() {

        if (!City2017GameSwitch.GameIsEngineV2()) {
            return;
        }

        // Above half the time left the client is Happy, from a quarter to half Normal, and below a
        // quarter Angry. The stricter checks come later, so they win.
        float satisfactionRange = 1 - GetCounterTime() / GetCounterMaxTime();
        if (satisfactionRange >= 0.5f) {
            satisfactionLevel = ClientStatus.Happy;
        }
        if (satisfactionRange < 0.5f) {
            satisfactionLevel = ClientStatus.Normal;
        }
        if (satisfactionRange < 0.25f) {
            satisfactionLevel = ClientStatus.Angry;
        }

    }

    public static float GetMaxTime() {
        return counterMaxTime;
    }

    public static float GetPrice() {
        if (price < minPrice) {
            return minPrice;
        }
        return Mathf.Floor(price);
    }

    public static float GetTip() {
        if (satisfactionLevel == ClientStatus.Happy) {
            return Mathf.Floor(tip);
        } else {
            return 0f;
        }
    }

    public static float GetTimeBonus() {
        return Mathf.Floor(counterMaxTime / 2 * (1 - (counterTime / counterMaxTime)));
    }


    public static void Reset() {
        price = 0;
        // Starting at -2 gives two seconds before the clock counts toward the limit and before the
        // tip starts to fall.
        counterTime = -2f;
        satisfactionLevel = ClientStatus.Happy;
    }

    public static void SetTime(float t) {
        counterMaxTime = t;
    }



    public static void StartCounter() {
        counterIsActive = true;
    }

    public static void StopCounter() {
        counterIsActive = false;
    }

    public static float GetCounterTime() {
        return counterTime;
    }


    public static float GetCounterMaxTime() {
        return counterMaxTime;
    }

    public static ClientStatus GetClientStatus() {
        return satisfactionLevel;
    }

    public static void CollisionPenelity(CollisionPenelityType type) {
        // Collisions add 10%, 5% or 2.5% of the limit, but only while at most 65% of it has
        // passed. The clock is then capped at the limit.
        if (counterTime <= counterMaxTime * 0.65f) {
            if (type == CollisionPenelityType.Big) {
                counterTime += counterMaxTime * 0.1f;
            } else if (type == CollisionPenelityType.Normal) {
                counterTime += counterMaxTime * 0.05f;
            } else if (type == CollisionPenelityType.Low) {
                counterTime += counterMaxTime * 0.025f;
            }

            if (counterTime >= counterMaxTime) {
                counterTime = counterMaxTime;
            }
        }
    }






}
