using UnityEngine;

/// <summary>
/// Car keys of the v1 games: five key parts make a key, and each key unlocks the next car of the
/// list. The part id and the unlocked count are kept in PlayerPrefs; the first car is always open.
/// </summary>
public class City2017Key : MonoBehaviour
{
    [SerializeField]
    private string[] carNames;

    [SerializeField]
    private City2017CarManager carManager;

    public int GetKeyPartId()
    {
        return PlayerPrefs.GetInt("Key_Part_Id", 0);
    }

    public void SetKeyPartId(int id)
    {
        PlayerPrefs.SetInt("Key_Part_Id", id);
    }

    /// <summary>
    /// Opens the next locked car. With changeCar it also becomes the player's car and is loaded
    /// at once; the car select screen passes false because it loads the car itself.
    /// </summary>
    public void UnlockNextCar(bool changeCar = true)
    {
        if (IsAllCarUnlocked())
        {
            return;
        }
        int count = GetUnlockedCarCount() + 1;
        PlayerPrefs.SetInt("Key_Unlocked_Cars", count);
        string carName = carNames[count - 1];
        Debug.Log("UnlockNextCar " + carName + " unlocked: " + count);
        City2017Stats.SendNewEvent("Key - UnlockNextCar - " + carName);
        if (changeCar)
        {
            PlayerPrefs.SetString("Car_player_name", carName);
            carManager.UnlockAndChange(carName);
        }
    }

    public bool IsAllCarUnlocked()
    {
        return GetUnlockedCarCount() >= carNames.Length;
    }

    public int GetUnlockedCarCount()
    {
        int count = PlayerPrefs.GetInt("Key_Unlocked_Cars", 1);
        if (count > carNames.Length)
        {
            count = carNames.Length;
        }
        return count < 1 ? 1 : count;
    }

    /// <summary>
    /// Every car in unlock order; the first GetUnlockedCarCount of them are open.
    /// </summary>
    public string[] GetAvailableCars()
    {
        return carNames;
    }
}
