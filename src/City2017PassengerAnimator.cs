using UnityEngine;

/// <summary>
/// Marks the animated client model inside a car; callers only look it up and destroy it.
/// </summary>
public class City2017PassengerAnimator : MonoBehaviour
{
}
