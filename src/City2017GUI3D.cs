/*
 * Slides the 3D phone and clock objects in and out with DOTween. Each move takes half a second
 * with linear easing and an optional delay. The phone's hidden y is the screen height plus 155
 * scaled by height / 540, keeping it above the top edge at any resolution. The clocks move between
 * two fixed local y values, and Start puts both objects in their hidden places.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class City2017GUI3D : MonoBehaviour {

    [SerializeField]
    private GameObject phone;
    [SerializeField]
    private GameObject clocks;
    // Use this for initialization
    void Start() {
        phone.transform.position = new Vector3(0, Screen.height + 155f * Screen.height / 540f, 0);
        clocks.transform.localPosition = new Vector3(0f, -0.23f, 0.286f);
    }

    // Update is called once per frame
    void Update() {

    }

    public void ShowGUI() {
        ShowClocks();
        ShowPhone();
    }

    public void ShowPhone(float delay = 0f) {
        Debug.Log("Phone" + phone.transform.position);
        phone.transform.DOMove(new Vector3(0, Screen.height, 0), 0.5f).SetEase(Ease.Linear).SetDelay(delay);
    }

    public void ShowClocks(float delay = 0f) {
        clocks.transform.DOLocalMove(new Vector3(0f, -0.148f, 0.286f), 0.5f).SetEase(Ease.Linear).SetDelay(delay);
    }

    public void HideGUI() {
        HideClocks();
        HidePhone();
    }

    public void HidePhone(float delay = 0) {
        phone.transform.DOMove(new Vector3(0, Screen.height + 155f * Screen.height / 540f, 0), 0.5f).SetEase(Ease.Linear).SetDelay(delay);
    }

    public void HideClocks(float delay = 0f) {
        clocks.transform.DOLocalMove(new Vector3(0f, -0.23f, 0.286f), 0.5f).SetEase(Ease.Linear).SetDelay(delay);
    }


}
