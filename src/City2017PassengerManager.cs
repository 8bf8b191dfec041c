/*
 * Picks random passenger looks and avoids repeating the gender and type of the last two picks.
 * GetPassenger draws from GetRandomPassenger and rerolls while CheckNewPassenger finds a match in
 * the shared static history. It then records the result and trims the history to two entries. Each
 * pick also carries a texture offset that selects its outfit cell.
 */
using System.Collections.Generic;
using UnityEngine;

public class City2017PassengerManager : MonoBehaviour
{   
    /// <summary>
    /// Static history shared by every caller; it holds at most two entries after each GetPassenger.
    /// </summary>
    public static List<PassengerType> lastPassengers = new List<PassengerType>();
    static int outF = 0;
    // Use this for initialization
	void Start ()
    {
    }

    public static PassengerType GetPassenger()
    {
        PassengerType type = GetRandomPassenger();
        int f = 0;
        // At most ten rerolls; if every draw still matches, the last one is used even though it
        // repeats.
        while(!CheckNewPassenger(type) && f < 10)
        {
            type = GetRandomPassenger();
            f = f + 1;
            if(f == 15)
            {
                Debug.LogError("F");
            }
        }
        lastPassengers.Add(type);
        if (lastPassengers.Count > 2)
        {
            lastPassengers.RemoveAt(0);
        }
        return type;
    }

    public static bool CheckNewPassenger(PassengerType newPassenger)
    {
        PassengerType _type;
        for (int i = 0; i < lastPassengers.Count; i++)
        {
            _type = lastPassengers.GetRange(i, 1)[0];
            // Outfit is not compared, so two passengers that differ only in outfit still count as
            // a repeat.
            if(_type.gender == newPassenger.gender && _type.type == newPassenger.type)
            {
                return false;
            }
        }
        return true;
    }

    static PassengerType GetRandomPassenger()
    {        
        PassengerType _type = new PassengerType();        
        // Random.Range with int bounds excludes the upper bound, so gender and type are 0 or 1 and
        // outfit is 0 to 7.
        int value = Random.Range(0, 2);
        int type = Random.Range(0, 2);
        if (value == 0)
        {
            _type.gender = PassengerGender.MALE;
        }
        else
        {
            _type.gender = PassengerGender.FAMALE;
        }
        _type.type = type;
        _type.outfit = Random.Range(0, 8);
        // Outfit mod 4 picks the column, and outfit / 4 picks the row within the type's half. For
        // example, type 1 with outfit 6 gives column 2, xoffset 0.5 and yoffset 0.5 + 0.25 = 0.75.
        float x = _type.outfit - 4 * Mathf.Floor((_type.outfit) / 4f);
        float xoffset = x * 0.25f;
        float yoffset = (_type.type * 0.5f) + Mathf.FloorToInt(_type.outfit / 4f) * 0.25f;
        _type.textureOffset = new Vector2(xoffset, yoffset);
        return _type;
    }

    public void Test()
    {
        GetPassenger();
    }
}
