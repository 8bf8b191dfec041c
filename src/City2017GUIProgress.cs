/*
 * Thin wrapper over a City2017GUIKeyBackground: Show and Reset forward directly, and Reset runs at
 * Start.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class City2017GUIProgress : MonoBehaviour {
    #region INSPECTOR_FIELDS

    [SerializeField]
    private City2017GUIKeyBackground back;
    
    [SerializeField]
    private float backHideDelay;

    #endregion

    void Start()
    {
        Reset();
    }

    public void Show()
    {
        back.Show();
    }

    public void Hide()
    {        
        // Invoke runs Hide on the background component by name after backHideDelay seconds.
        back.Invoke("Hide", backHideDelay);
    }

    public void Reset()
    {
        back.Reset();
    }

}
