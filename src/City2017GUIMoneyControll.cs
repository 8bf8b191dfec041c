/*
 * Forwards money changes to City2017DataStore and shows or hides a buttons object, which starts
 * hidden.
 */
using UnityEngine;

public class City2017GUIMoneyControll : MonoBehaviour {
    [SerializeField]
    private GameObject buttons;

    // Use this for initialization
    void Start () {

        HideButtons();
    }

    public void AddMoney(float money)
    {
        City2017DataStore.AddMoney(money);
   }

    public void SpendMoney(float money)
    {
        City2017DataStore.SpendMoney(money);
    }

    public void ResetMoney()
    {
        City2017DataStore.ResetMoney();
    }

    public void ShowHideButtons()
    {
        // The toggle reads the object's own active flag, ignoring its parents.
        if (buttons.active)
        {
            HideButtons();
        }
        else
        {
            ShowButtons();
        }
    }

    public void ShowButtons()
    {
        buttons.active = true;
    }

    public void HideButtons()
    {
        buttons.active = false;
    }

}
