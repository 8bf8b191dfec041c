/*
 * Spawns bonuses at road detectors. It picks fuel when fuel is low, repair when condition is low,
 * and money otherwise, with one shared 10-second cooldown between spawns. Static methods forward
 * to the single instance registered in Start, so CreateBonus needs that Start to have run. It
 * keeps a count of live bonuses, which items lower through DestroyBonus when they go away.
 */
using UnityEngine;

public class City2017BonusMenager : MonoBehaviour {
	static private Vector3 lastBonusPosition = Vector3.zero;

	[SerializeField]
	private Transform[] bonusObjects;

	[SerializeField]
	private GameObject car;

	private float[] twoLinePosition = new float[] { -1.25f, -3.75f};

	private float[] fourLinePosition = new float[] {  3.75f, 1.25f, -1.25f, -3.75f};

	private float lastTime;

	/// <summary>
	/// Drawn uniformly: 9 of the 18 entries are 100, 6 are 250 and 3 are 1000. That gives chances
	/// of one half, one third and one sixth.
	/// </summary>
	static private float[] bonusMoneyValue = new float[] { 100f, 100f, 100f, 250f, 250f, 1000f, 100f, 100f, 100f, 250f, 250f, 1000f, 100f, 100f, 100f, 250f, 250f, 1000f };

	static private int bonusCount = 0;

	static private City2017BonusMenager INSTANCE;

	private void Start() {
		INSTANCE = this;
		lastTime = Time.time;
	}

	static public GameObject CreateBonus(GameObject detector) {
		if(City2017CarRespawn.IsLocked()) {
			return null;
		}
		// The count is raised only for a bonus that was created, not when the cooldown or a remote
		// switch gives null.
		GameObject newBonus = INSTANCE.CreateBonusObject(detector);
		if(newBonus != null) {
			bonusCount++;
		}
		return newBonus;
	}

	static public void DestroyBonus() {
		bonusCount--;
		if(bonusCount < 0) {
			bonusCount = 0;
		}
	}



	private GameObject CreateBonusObject(GameObject detector) {
		bool isFourLineRoad = detector.GetComponentInParent<City2017TrafficLineGenerator>().isFourLine;

		GameObject newBonus;
		// Low fuel, from 0.1 up to but not including 0.4, takes priority over low condition. The
		// Random.Range check passes for 999 of 1000 draws.
		if(City2017CarSettings.FuelPercent() < 0.4f && City2017CarSettings.FuelPercent() >= 0.1f && Random.Range(0, 1000) > 0) {
			if(Time.time - lastTime < 10f) {
				return null;
			}
			// The cooldown restarts before the remote switch is checked, so a disabled bonus type
			// still blocks every spawn for the next 10 seconds.
			lastTime = Time.time;
			if(City2017RemoteSettings.ShowBonusFuel) {
				newBonus = Instantiate(bonusObjects[0].gameObject);
			} else {
				return null;
			}

		} else if(City2017CarSettings.ConditionPercent() < 0.5f && City2017CarSettings.ConditionPercent() >= 0.1f && Random.Range(0, 1000) > 0) {
			if(Time.time - lastTime < 10f) {
				return null;
			}
			lastTime = Time.time;
			if(City2017RemoteSettings.ShowBonusHealt) {
				newBonus = Instantiate(bonusObjects[2].gameObject);
			} else {
				return null;
			}
		} else {
			if(Time.time - lastTime < 10f) {
				return null;
			}
			lastTime = Time.time;
			if(City2017RemoteSettings.ShowBonusMoney) {
				newBonus = Instantiate(bonusObjects[1].gameObject);	
			} else {
				return null;
			}

		}
		// The bonus is parented to the detector, so the lane offsets below are in the detector's
		// local space.
		newBonus.transform.parent = detector.transform;
		if(isFourLineRoad) {
			newBonus.transform.localPosition = new Vector3(fourLinePosition[Random.Range(0, 4)], 0.8f, 0f);
		} else {
			newBonus.transform.localPosition = new Vector3(twoLinePosition[Random.Range(0, 2)], 1f, 0f);
		}
		lastBonusPosition = newBonus.transform.position;
		newBonus.SetActive(true);
		return newBonus;
	}




	static public int GetCount() {
		return bonusCount;
	}

	static public float GetRandomMoney() {
		return bonusMoneyValue[Random.Range(0, bonusMoneyValue.Length)];
	}

	/// <summary>
	/// Resets the count and destroys the bonus items found under this manager's own game object. It
	/// returns at once when the count is already zero.
	/// </summary>
	static public void DestroyAllBonus() {
		if(bonusCount == 0) {
			return;
		}
		bonusCount = 0;
		City2017BonusItem[] items = INSTANCE.gameObject.GetComponentsInChildren<City2017BonusItem>();
		foreach(City2017BonusItem item in items) {
			Destroy(item.gameObject);
		}

	}
}
