/*
 * Turns a collision speed into condition loss, in engine V2 only. Each tier is a fraction of max
 * condition set in remote settings: min up to 25, mid above 25, max above 55. The loss is
 * subtracted from the condition, and the matching fare penalty is applied.
 */
using UnityEngine;

public class City2017CarDestroyDetector : MonoBehaviour
{
	private static City2017CarDestroyDetector INSTANCE;

	private void Start()
	{
		City2017CarDestroyDetector.INSTANCE = this;
	}

	private void Update()
	{
	}

	public static void Collision(float power)
	{
		if (!City2017GameSwitch.GameIsEngineV2())
		{
			return;
		}
		Debug.Log("City2017CarDestroyDetector Collision Power: " + power);
		float minLoss = City2017CarSettings.GetMaxCondition() * City2017RemoteSettings.CarDestroyMin;
		float midLoss = City2017CarSettings.GetMaxCondition() * City2017RemoteSettings.CarDestroyMid;
		float maxLoss = City2017CarSettings.GetMaxCondition() * City2017RemoteSettings.CarDestroyMax;
		float loss = minLoss;
		if (power > 25f)
		{
			loss = midLoss;
		}
		if (power > 55f)
		{
			loss = maxLoss;
		}
		City2017CarSettings.SetCondition(City2017CarSettings.GetCondition() - loss);
		// The penalty is chosen by comparing the loss with each tier in order, so if two tiers
		// compute the same value, the lower penalty wins.
		if (loss == minLoss)
		{
			City2017Fare.CollisionPenelity(CollisionPenelityType.Low);
		}
		else if (loss == midLoss)
		{
			City2017Fare.CollisionPenelity(CollisionPenelityType.Normal);
		}
		else if (loss == maxLoss)
		{
			City2017Fare.CollisionPenelity(CollisionPenelityType.Big);
		}
	}
}
