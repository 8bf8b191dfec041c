/*
 * Opens GUI screens from the numeric keypad through the assigned controller, keys 1 to 4, so each
 * screen can be triggered by hand.
 */
using UnityEngine;

public class City2017GUITest : MonoBehaviour
{
    [SerializeField]
    private City2017GUIController guiController;

    private void Start()
    {
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Keypad1))
        {
            guiController.ShowSummary(true);
        }

        if (Input.GetKeyDown(KeyCode.Keypad2))
        {
            guiController.ShowFuel(true);
        }
        if (Input.GetKeyDown(KeyCode.Keypad3))
        {
            guiController.ShowAssistance();
        }
        if (Input.GetKeyDown(KeyCode.Keypad4))
        {
            guiController.ShowFailTicket(City2017FailType.Damaged);
        }
    }
}
