using UnityEngine;

/// <summary>
/// Turns a collision strength into condition loss and a matching fare penalty.
/// </summary>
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
		// Each loss is a fraction of max condition from remote settings: above 25 it uses the mid
		// loss, above 55 the max loss, otherwise the min loss.
		float num = City2017CarSettings.GetMaxCondition() * City2017RemoteSettings.CarDestroyMin;
		float num2 = City2017CarSettings.GetMaxCondition() * City2017RemoteSettings.CarDestroyMid;
		float num3 = City2017CarSettings.GetMaxCondition() * City2017RemoteSettings.CarDestroyMax;
		float num4 = num;
		if (power > 25f)
		{
			num4 = num2;
		}
		if (power > 55f)
		{
			num4 = num3;
		}
		City2017CarSettings.SetCondition(City2017CarSettings.GetCondition() - num4);
		// The tier is found by comparing values, so if two remote fractions are equal, the lower
		// penalty is the one charged.
		if (num4 == num)
		{
			City2017Fare.CollisionPenelity(CollisionPenelityType.Low);
		}
		else if (num4 == num2)
		{
			City2017Fare.CollisionPenelity(CollisionPenelityType.Normal);
		}
		else if (num4 == num3)
		{
			City2017Fare.CollisionPenelity(CollisionPenelityType.Big);
		}
	}
}
