/*
 * While active, each physics step turns helperObject toward targetPosition and reads its local
 * yaw. When that yaw is strictly between 135 and 215 degrees and the target is at least 10 units
 * away, it shows the Image and plays the "Wrong Way" animator state. Otherwise both the Image and
 * the animator are switched off.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class City2017TaxiV1Arrow : MonoBehaviour {
	[SerializeField]
	//При вызове активной стрелки, задается позиция цели
	public Vector3 targetPosition;
	//объект активная ли стрелка
	[SerializeField]
	private bool isActive;
	//Невидимый объект был выбран для создания стрелки
	[SerializeField]
	private GameObject helperObject;
	//объект картинки
	private Image sign;
	//все углы
	[SerializeField]
	private float angle;
	//расстояние до цели
	[SerializeField]
	private float distance;
	//картинка стрелки
	[SerializeField]
	private Animator signAnimator;

	[SerializeField]
	private GameObject goIcon;
	
	private void Start()
	{
		sign = GetComponent<Image>();
		signAnimator = GetComponent<Animator>();
		signAnimator.enabled = false;
		// signAnimator must be assigned before this, because Deactive disables it and runs LookAt
		// once.
		Deactive();
	}

	private void FixedUpdate()
	{
		if (isActive)
		{
			LookAt(targetPosition);
		}
	}

	private void LookAt(Vector3 target)
	{
		helperObject.transform.LookAt(target);
		distance = Vector3.Distance(helperObject.transform.position, target);
		angle = helperObject.transform.localEulerAngles.y;
		if (angle > 135 && angle < 215 && distance >= 10f)
		{
			// While goIcon is showing, a target behind leaves the current sign state unchanged
			// instead of enabling it.
			if (!goIcon.activeSelf)
			{
				signAnimator.enabled = true;
				signAnimator.Play("Wrong Way");
				sign.enabled = true;
			}
			
		}
		else
		{
			signAnimator.enabled = false;
			sign.enabled = false;
		}

	}

	public void SetTargetPosition(Vector3 target)
	{
		targetPosition = target;
	}

	public void Active()
	{
		isActive = true;
		gameObject.SetActive(true);
	}

	public void Deactive()
	{
		signAnimator.enabled = false;
		isActive = false;
		LookAt(targetPosition);
		gameObject.SetActive(false);
	}
}
