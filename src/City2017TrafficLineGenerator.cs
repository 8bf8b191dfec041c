using UnityEngine;

/// <summary>
/// A street of the v2 city. Its detectors read the lane layout from here: four lanes or two.
/// </summary>
public class City2017TrafficLineGenerator : MonoBehaviour
{
    [SerializeField]
    public bool isFourLine;
}
