/*
 * Toggles the game's pause state. TurnOnPause shows the pause screen, hides the HUD, phone and 3D
 * clock, stops game time with a timeScale of 0, and drops two mixers' "vol" parameter to -80.
 * TurnOffPause reverses each step and restores the volumes Start sets. CheckPause chooses between
 * the two from the pause flag.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class City2017Pause : MonoBehaviour
{
    [SerializeField]
    private City2017GUIPause pauseGUI;
    [SerializeField]
    private GameObject hudGUI;
    [SerializeField]
    private GameObject phoneGUI;
    [SerializeField]
    private GameObject clock3d;
    /// <summary>
    /// Records which of the two methods ran last; CheckPause reads it.
    /// </summary>
    bool pause;

    public UnityEngine.Audio.AudioMixer mixer1;
    public UnityEngine.Audio.AudioMixer mixer2;
    public UnityEngine.Audio.AudioMixer mixer3;


    void Start()
    {
        mixer1.SetFloat("vol", 1);
        mixer2.SetFloat("vol", 5);
        mixer3.SetFloat("vol", 0);
    }

    public void TurnOnPause()
    {
        City2017SoundManager.PlayButtonSound1();
        Debug.Log("TurnOnPause");
        pauseGUI.Show();
        hudGUI.SetActive(false);
        phoneGUI.SetActive(false);
        clock3d.SetActive(false);
        pause = true;
        // With timeScale at 0, FixedUpdate stops being called and scaled time stands still until
        // TurnOffPause sets it back to 1.
        Time.timeScale = 0;

        mixer1.SetFloat("vol", -80);
        mixer2.SetFloat("vol", -80);
        // mixer3 keeps 0 in both states.
        mixer3.SetFloat("vol", 0);
    }

    public void TurnOffPause()
    {
        City2017SoundManager.PlayButtonSound1();
        Debug.Log("TurnOffPause");
        pauseGUI.Hide();
        hudGUI.SetActive(true);
        // The phone is shown again only under engine V2; otherwise it stays hidden after
        // unpausing.
        if (City2017GameSwitch.GameIsEngineV2())
        {
            phoneGUI.SetActive(true);
        }
        clock3d.SetActive(true);
        pause = false;
        Time.timeScale = 1;

        mixer1.SetFloat("vol", 1);
        mixer2.SetFloat("vol", 5);
        mixer3.SetFloat("vol", 0);
    }

    public void CheckPause()
    {
        Debug.Log("CheckPause");
        if (!pause)
        {
            TurnOnPause();
        }
        else
        {
            TurnOffPause();
        }
    }
}
