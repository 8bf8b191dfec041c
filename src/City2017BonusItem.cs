/*
 * A collectible on the road that spins and turns its glow toward the active camera. On any trigger
 * contact it logs the pickup, grants fuel, money or repair, and removes itself; it also removes
 * itself once the car is more than 160 units away. For money, the amount is drawn once in Start
 * from the manager, so the icon size and the amount paid always match. Every removal goes through
 * Destroy, which lowers the manager's live count at most once.
 */
using UnityEngine;

public class City2017BonusItem : MonoBehaviour {

	[SerializeField]
	private GameObject icon;
	[SerializeField]
	private GameObject glow;
	[SerializeField]
	private GameObject glowImage;
	[SerializeField]
	private GameObject miniIcon;
	[SerializeField]
	private GameObject normalIcon;
	[SerializeField]
	private GameObject bigIcon;


	[SerializeField]
	private City2017BonusItemType type;


	[SerializeField]
	private City2017Phone phone;

	/// <summary>
	/// Percent amounts for fuel and repair bonuses. The pick in OnTriggerEnter draws index 0 to 2,
	/// because Random.Range with ints excludes its upper bound.
	/// </summary>
	private float[] randomValue = new float[] {10f, 25f, 50f};

	private float money;

	private bool isDestroyed;

	public GameObject car;

	private void Start() {
		if(type == City2017BonusItemType.Money) {
			City2017Stats.SendNewEvent("Bonus - Create - Money");
		} else if(type == City2017BonusItemType.Fuel) {
			City2017Stats.SendNewEvent("Bonus - Create - Fuel");
		} else if(type == City2017BonusItemType.Healt) {
			City2017Stats.SendNewEvent("Bonus - Create - Healt");
		}

		if(type == City2017BonusItemType.Money) {
			money = City2017BonusMenager.GetRandomMoney();
			// Exact comparisons work because the manager's table holds only 100, 250 and 1000.
			// 1000 gets the big icon, 250 the normal one, and anything else the mini one.
			if(money == 1000f) {
				bigIcon.SetActive(true);
			} else if(money == 250f) {
				normalIcon.SetActive(true);
			} else {
				miniIcon.SetActive(true);
			}
		}
		icon.transform.Rotate(0f, Random.Range(0f, 360f), 0f, Space.Self);

	}
	private void Update() {
		icon.transform.Rotate(0f, Time.deltaTime * 30f, 0f, Space.Self);
		glowImage.transform.Rotate(0f, 0f, Time.deltaTime * -10f, Space.Self);
		glow.transform.LookAt(glow.transform.position + City2017GameCoreObjects.GetActiveCamera().transform.rotation * Vector3.forward, City2017GameCoreObjects.GetActiveCamera().transform.rotation * Vector3.up);
	}

	private void FixedUpdate() {
		float distance = Vector3.Distance(transform.position, car.transform.position);
		if(distance > 160f) {
			Destroy();
		}
	}

	private void OnTriggerEnter(Collider other) {
		float randomVal = randomValue[Random.Range(0, 3)];
		if(type == City2017BonusItemType.Fuel) {

			City2017Stats.SendNewEvent("Bonus - Grab - Fuel");
			phone.ShowPowerUp(randomVal, City2017PowerUpType.Fuel);
			// Example: a draw of 25 raises the fuel fraction by 0.25.
			City2017CarSettings.SetFuelPercent( City2017CarSettings.FuelPercent() + (randomVal / 100f)  );
			City2017SoundManager.PlayFuelSound();
		} else if(type == City2017BonusItemType.Money) {
			City2017Stats.SendNewEvent("Bonus - Grab - Money");
			phone.ShowPowerUp(money, City2017PowerUpType.Money);
			City2017DataStore.AddMoney(money);
			City2017SoundManager.PlayCoinSound();
		} else if(type == City2017BonusItemType.Healt) {
			City2017Stats.SendNewEvent("Bonus - Grab - Healt");
			phone.ShowPowerUp(randomVal, City2017PowerUpType.Healt);
			City2017CarSettings.AddConditionPercent(randomVal / 100f);
			City2017SoundManager.PlayRepairSound();

		}
		Destroy();
	}

	public void Destroy() {
		// Guards against a second call, such as a pickup and the distance check in the same step,
		// which would lower the manager's count twice.
		if(isDestroyed) {
			return;
		}
		isDestroyed = true;
		Debug.Log("Destroy Bonus");
		City2017BonusMenager.DestroyBonus();
		Destroy(gameObject);

	}


}
