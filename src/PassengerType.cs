using UnityEngine;

/// <summary>
/// Look of one client: gender, model type (0 or 1), outfit (0 to 7) and its texture sheet offset.
/// </summary>
public class PassengerType
{
    public PassengerGender gender;
    public int type;
    public int outfit;
    public Vector2 textureOffset;
}
