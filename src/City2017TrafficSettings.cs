using UnityEngine;

/// <summary>
/// Road layout numbers: the far-side place of a waiting client, mirroring the near-side places
/// (0.75 on two lanes, 5.67 on four) in City2017ClientMenager.CreateClientObject.
/// </summary>
public static class City2017TrafficSettings
{
    public static readonly Vector3 TARGET_LEFT_POSITION_2 = new Vector3(-0.75f, 0.11f, 0f);
    public static readonly Vector3 TARGET_LEFT_POSITION_4 = new Vector3(-5.67f, 0.11f, 0f);
}
