/*
 * Shows this object on Show and deactivates it again two seconds later; Start hides it at launch.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class City2017GUIGo : MonoBehaviour
{
    float time = 2f;
    
    void Start()
    {
        Hide();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        Invoke("Hide", time);
    }

    void Hide()
    {
        gameObject.SetActive(false);
    }
}
