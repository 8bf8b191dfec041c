/*
 * Drives the brake, reverse and third lights by switching paired ON and OFF objects, with a CRASH
 * object shown once a light is broken. Update reads VehicleControl every frame to choose brake and
 * reverse states. City2017CarLight triggers call BrokeLight, which plays the glass sound and marks
 * one light broken. A broken light is then skipped by the on and off switches, so it keeps showing
 * its crash object. The trunk brake, third and top lights are optional and checked for null.
 */
using UnityEngine;

public class City2017CarLights : MonoBehaviour
{
	[SerializeField]
	private bool tailLightBrakeL_is_broken;

	[SerializeField]
	private bool tailLightBrakeR_is_broken;

	[SerializeField]
	private bool trunkLightBrakeL_is_broken;

	[SerializeField]
	private bool trunkLightBrakeR_is_broken;

	[SerializeField]
	private bool trunkLightRevL_is_broken;

	[SerializeField]
	private bool trunkLightRevR_is_broken;

	[SerializeField]
	public GameObject tailLightBrakeL_CRASH;

	[SerializeField]
	public GameObject tailLightBrakeL_OFF;

	[SerializeField]
	public GameObject tailLightBrakeL_ON;

	[SerializeField]
	public GameObject tailLightBrakeR_CRASH;

	[SerializeField]
	public GameObject tailLightBrakeR_OFF;

	[SerializeField]
	public GameObject tailLightBrakeR_ON;

	[SerializeField]
	public GameObject trunkLightBrakeL_CRASH;

	[SerializeField]
	public GameObject trunkLightBrakeL_OFF;

	[SerializeField]
	public GameObject trunkLightBrakeL_ON;

	[SerializeField]
	public GameObject trunkLightBrakeR_CRASH;

	[SerializeField]
	public GameObject trunkLightBrakeR_OFF;

	[SerializeField]
	public GameObject trunkLightBrakeR_ON;

	[SerializeField]
	public GameObject trunkLightRevL_CRASH;

	[SerializeField]
	public GameObject trunkLightRevL_OFF;

	[SerializeField]
	public GameObject trunkLightRevL_ON;

	[SerializeField]
	public GameObject trunkLightRevR_CRASH;

	[SerializeField]
	public GameObject trunkLightRevR_OFF;

	[SerializeField]
	public GameObject trunkLightRevR_ON;

	[SerializeField]
	public GameObject topLightON;

	[SerializeField]
	public GameObject topLightOFF;

	[SerializeField]
	public GameObject thirdLightON;

	[SerializeField]
	public GameObject thirdLightOFF;

	[SerializeField]
	private VehicleControl car;

	[SerializeField]
	private AudioSource crashGlassAudio;

	/// <summary>
	/// Starts with all brake and reverse lights showing their OFF objects.
	/// </summary>
	private void Start()
	{
		this.BreakOFF();
		this.BackOFF();
	}

	private void Update()
	{
		// Brake lights come on when the brake flag is set, or when accel is negative at speed 1 or
		// more; accel -0.5 at speed 0.5 leaves them off.
		if (this.car.brake)
		{
			this.BreakOn();
		}
		else if (this.car.accel < 0f && this.car.speed >= 1f)
		{
			this.BreakOn();
		}
		else
		{
			this.BreakOFF();
		}
		// BreakOFF above also switches reverse lights off, so this later call decides their final
		// state each frame. Gear 0 at speed 5 or more turns them on.
		if (this.car.speed >= 5f && this.car.currentGear == 0)
		{
			this.BackON();
		}
		else
		{
			this.BackOFF();
		}
	}

	public void BreakOn()
	{
		if (!this.tailLightBrakeL_is_broken)
		{
			this.tailLightBrakeL_OFF.SetActive(false);
			this.tailLightBrakeL_ON.SetActive(true);
		}
		if (!this.tailLightBrakeR_is_broken)
		{
			this.tailLightBrakeR_OFF.SetActive(false);
			this.tailLightBrakeR_ON.SetActive(true);
		}
		// The trunk brake pair is used only when trunkLightBrakeL_OFF is assigned, and then both
		// sides are switched.
		if (this.trunkLightBrakeL_OFF)
		{
			if (!this.trunkLightBrakeL_is_broken)
			{
				this.trunkLightBrakeL_OFF.SetActive(false);
				this.trunkLightBrakeL_ON.SetActive(true);
			}
			if (!this.trunkLightBrakeR_is_broken)
			{
				this.trunkLightBrakeR_OFF.SetActive(false);
				this.trunkLightBrakeR_ON.SetActive(true);
			}
		}
		if (this.thirdLightOFF)
		{
			this.thirdLightOFF.SetActive(false);
			this.thirdLightON.SetActive(true);
		}
	}

	public void BreakOFF()
	{
		if (!this.tailLightBrakeL_is_broken)
		{
			this.tailLightBrakeL_ON.SetActive(false);
			this.tailLightBrakeL_OFF.SetActive(true);
		}
		else
		{
			// A broken light keeps its CRASH object active on every call.
			this.tailLightBrakeL_CRASH.SetActive(true);
		}
		if (!this.tailLightBrakeR_is_broken)
		{
			this.tailLightBrakeR_ON.SetActive(false);
			this.tailLightBrakeR_OFF.SetActive(true);
		}
		else
		{
			this.tailLightBrakeR_CRASH.SetActive(true);
		}
		// Here the trunk pair is gated on trunkLightBrakeL_CRASH rather than the OFF object used
		// in BreakOn.
		if (this.trunkLightBrakeL_CRASH)
		{
			if (!this.trunkLightBrakeL_is_broken)
			{
				this.trunkLightBrakeL_ON.SetActive(false);
				this.trunkLightBrakeL_OFF.SetActive(true);
			}
			else
			{
				this.trunkLightBrakeL_CRASH.SetActive(true);
			}
			if (!this.trunkLightBrakeR_is_broken)
			{
				this.trunkLightBrakeR_ON.SetActive(false);
				this.trunkLightBrakeR_OFF.SetActive(true);
			}
			else
			{
				this.trunkLightBrakeR_CRASH.SetActive(true);
			}
		}
		// Reverse lights are switched off here as well as in BackOFF.
		if (!this.trunkLightRevL_is_broken)
		{
			this.trunkLightRevL_ON.SetActive(false);
			this.trunkLightRevL_OFF.SetActive(true);
		}
		else
		{
			this.trunkLightRevL_CRASH.SetActive(true);
		}
		if (!this.trunkLightRevR_is_broken)
		{
			this.trunkLightRevR_ON.SetActive(false);
			this.trunkLightRevR_OFF.SetActive(true);
		}
		else
		{
			this.trunkLightRevR_CRASH.SetActive(true);
		}
		// The third light follows the brake state only when its OFF object is assigned.
		if (this.thirdLightOFF)
		{
			this.thirdLightOFF.SetActive(true);
			this.thirdLightON.SetActive(false);
		}
	}

	public void BackON()
	{
		// Each side lights only while it is unbroken, so one broken side leaves the other working.
		if (!this.trunkLightRevL_is_broken)
		{
			this.trunkLightRevL_OFF.SetActive(false);
			this.trunkLightRevL_ON.SetActive(true);
		}
		if (!this.trunkLightRevR_is_broken)
		{
			this.trunkLightRevR_OFF.SetActive(false);
			this.trunkLightRevR_ON.SetActive(true);
		}
	}

	public void BackOFF()
	{
		if (!this.trunkLightRevL_is_broken)
		{
			this.trunkLightRevL_OFF.SetActive(true);
			this.trunkLightRevL_ON.SetActive(false);
		}
		if (!this.trunkLightRevR_is_broken)
		{
			this.trunkLightRevR_OFF.SetActive(true);
			this.trunkLightRevR_ON.SetActive(false);
		}
	}

	public void BrokeLight(CarLightType type)
	{
		// The glass sound is not restarted while playing, so two lights breaking close together
		// play it once.
		if (!this.crashGlassAudio.isPlaying)
		{
			this.crashGlassAudio.Play();
		}
		switch (type)
		{
		case CarLightType.TailLightBrakeL:
			this.BrokeTailLighL();
			break;
		case CarLightType.TailLightBrakeR:
			this.BrokeTailLighR();
			break;
		case CarLightType.TrunkLightBrakeL:
			this.BrokeTrunkLighL();
			break;
		case CarLightType.TrunkLightBrakeR:
			this.BrokeTrunkLighR();
			break;
		case CarLightType.TrunkLightRevL:
			this.BrokeTrunkRevLighL();
			break;
		case CarLightType.TrunkLightRevR:
			this.BrokeTrunkRevLighR();
			break;
		// Other light types only play the glass sound.
		default:
			break;
		}
	}

	public void TopLightOn()
	{
		// Only topLightON is checked, so topLightOFF must be assigned whenever topLightON is.
		if (this.topLightON == null)
		{
			return;
		}
		this.topLightON.SetActive(true);
		this.topLightOFF.SetActive(false);
	}

	public void TopLightOff()
	{
		if (this.topLightON == null)
		{
			return;
		}
		this.topLightON.SetActive(false);
		this.topLightOFF.SetActive(true);
	}

	/// <summary>
	/// Sets the broken flag first so later brake and reverse switches leave this light alone;
	/// nothing in this class clears it, and its ON and OFF objects are hidden for good.
	/// </summary>
	private void BrokeTailLighL()
	{
		this.tailLightBrakeL_is_broken = true;
		this.tailLightBrakeL_CRASH.SetActive(true);
		this.tailLightBrakeL_OFF.SetActive(false);
		this.tailLightBrakeL_ON.SetActive(false);
	}

	private void BrokeTailLighR()
	{
		this.tailLightBrakeR_is_broken = true;
		this.tailLightBrakeR_CRASH.SetActive(true);
		this.tailLightBrakeR_OFF.SetActive(false);
		this.tailLightBrakeR_ON.SetActive(false);
	}

	private void BrokeTrunkLighL()
	{
		this.trunkLightBrakeL_is_broken = true;
		this.trunkLightBrakeL_CRASH.SetActive(true);
		this.trunkLightBrakeL_OFF.SetActive(false);
		this.trunkLightBrakeL_ON.SetActive(false);
	}

	private void BrokeTrunkLighR()
	{
		this.trunkLightBrakeR_is_broken = true;
		this.trunkLightBrakeR_CRASH.SetActive(true);
		this.trunkLightBrakeR_OFF.SetActive(false);
		this.trunkLightBrakeR_ON.SetActive(false);
	}

	private void BrokeTrunkRevLighL()
	{
		this.trunkLightRevL_is_broken = true;
		this.trunkLightRevL_CRASH.SetActive(true);
		this.trunkLightRevL_OFF.SetActive(false);
		this.trunkLightRevL_ON.SetActive(false);
	}

	private void BrokeTrunkRevLighR()
	{
		this.trunkLightRevR_is_broken = true;
		this.trunkLightRevR_CRASH.SetActive(true);
		this.trunkLightRevR_OFF.SetActive(false);
		this.trunkLightRevR_ON.SetActive(false);
	}
}
