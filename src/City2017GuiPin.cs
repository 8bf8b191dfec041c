/*
 * Each frame, places this UI element at the screen point of a world transform, projecting through
 * the inside or outside camera depending on which City2017CameraMenager reports.
 */
using UnityEngine;
using UnityEngine.UI;

public class City2017GuiPin : MonoBehaviour {

    [SerializeField]
    private Camera outCamera;
    [SerializeField]
    private Camera inCamera;
    [SerializeField]
    private Transform objectTransform;

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {

        if (City2017CameraMenager.CameraInside())
        {
            GetComponent<RectTransform>().position = inCamera.WorldToScreenPoint(objectTransform.position);
        }
        else
        {
            GetComponent<RectTransform>().position = outCamera.WorldToScreenPoint(objectTransform.position);
        }

	}	

}
