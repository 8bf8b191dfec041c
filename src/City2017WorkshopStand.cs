/*
 * Swings the screw back and forth endlessly: each one-second tween toward left or right starts the
 * opposite one when it finishes, after 0.2 and 0.5 second delays.
 */
using UnityEngine;
using DG.Tweening;

public class City2017WorkshopStand : MonoBehaviour {

	[SerializeField] private GameObject screw;
	[SerializeField] private Vector3 left;
	[SerializeField] private Vector3 right;

	void Start () {
		StartAnimate ();
	}

	private void StartAnimate() {
		AnimateToLeft ();
	}

	public void AnimateToLeft() {
		screw.transform.DOLocalRotate (left, 1.0f)
			.OnComplete (AnimateToRight)
			.SetDelay(0.2f)
			.SetEase (Ease.OutQuad);
	}

	public void AnimateToRight() {
		screw.transform.DOLocalRotate (right, 1.0f).
			OnComplete (AnimateToLeft).
			SetDelay(0.5f);
	}
}
