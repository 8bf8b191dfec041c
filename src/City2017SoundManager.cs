/*
 * Central audio player reached through static methods. Start stores this instance in INSTANCE, and
 * every static call goes through that field, so none may run before Start has. Most one-shot
 * sounds check isPlaying, so repeated calls let the current playback finish instead of restarting
 * it. The engine, start-engine, button and pump-stop calls have no such check. The city mixer's
 * exposed parameters set the overall city volume and the mute level.
 */
using UnityEngine;
using UnityEngine.Audio;

public class City2017SoundManager : MonoBehaviour
{
    [SerializeField] AudioMixer cityMixer;
    [SerializeField] AudioMixer hudMixer;
    [SerializeField] AudioMixer carMixer;
    [SerializeField] AudioSource startEngine;
    [SerializeField] AudioSource carEngine;
    [SerializeField] AudioSource carHorn;
    [SerializeField] AudioSource carEngineFailure;
    [SerializeField] AudioSource carLockBeep;
    [SerializeField] AudioSource buttonSound1;
    [SerializeField] AudioSource pickupCoinSound;
    [SerializeField] AudioSource pickupFuelSound;
    [SerializeField] AudioSource pickupRepairSound;
    [SerializeField] AudioSource fuelPompSound;
    [SerializeField] AudioSource fuelPompEndSound;
    [SerializeField] AudioSource garageDoor;
    [SerializeField] AudioSource garageRepair;
    [SerializeField] AudioSource exhaustShoot;
    [SerializeField] AudioSource summaryComponentComplete;
    [SerializeField] AudioSource newCar;
    [SerializeField] AudioSource coinSingle;

    /// <summary>
    /// Holds the instance whose Start ran last; a second manager in the scene would replace the
    /// first.
    /// </summary>
    static City2017SoundManager INSTANCE;

    // Use this for initialization
    void Start()
    {
        INSTANCE = this;
        SetCityVolume(4.0f);
    }

    public static void PlayStartCarEngine(float delay = 0)
    {
        // PlayDelayed waits delay seconds before starting; the default 0 starts at once.
        INSTANCE.startEngine.PlayDelayed(delay);
    }

    public static void PlayCarEngine(float delay = 0)
    {
        INSTANCE.carEngine.PlayDelayed(delay);
        // UnPause after PlayDelayed resumes the source in case PauseCarEngine had paused it
        // earlier.
        INSTANCE.carEngine.UnPause();
    }

    public static void PauseCarEngine()
    {
        INSTANCE.carEngine.Pause();
    }

    public static void UnPauseCarEngine()
    {
        INSTANCE.carEngine.UnPause();
    }

    public static void PlayButtonSound1()
    {
        // Not guarded, so each rapid button press restarts the click from the beginning.
        INSTANCE.buttonSound1.Play();
    }

    public static void PlayCoinSound()
    {
        // Skips while the pickup sound is still playing, so a burst of pickups lets one playback
        // finish instead of restarting it on each pickup.
        if(INSTANCE.pickupCoinSound.isPlaying == false)
            INSTANCE.pickupCoinSound.Play();
    }

    public static void PlayFuelSound()
    {
        if (INSTANCE.pickupFuelSound.isPlaying == false) 
            INSTANCE.pickupFuelSound.Play();
    }

    public static void PlayFuelEndSound()
    {
        if (INSTANCE.fuelPompEndSound.isPlaying == false) 
            INSTANCE.fuelPompEndSound.Play();
    }

    public static void PlayRepairSound()
    {
        if (INSTANCE.pickupRepairSound.isPlaying == false) 
            INSTANCE.pickupRepairSound.Play();
    }

    public static void PlayFuelPompSound()
    {
        if (INSTANCE.fuelPompSound.isPlaying == false) 
            INSTANCE.fuelPompSound.Play();
    }

    public static void StopFuelPompSound()
    {
        // Stop resets playback, so the next PlayFuelPompSound starts the clip from the beginning.
        INSTANCE.fuelPompSound.Stop();
    }

    public static void PlayCarHorn()
    {
        if (INSTANCE.carHorn.isPlaying == false) 
            INSTANCE.carHorn.Play();
    }

    public static void PlayGarageDoor()
    {
        if (INSTANCE.garageDoor.isPlaying == false) 
            INSTANCE.garageDoor.Play();
    }

    public static void PlayGarageRepair()
    {
        if (INSTANCE.garageRepair.isPlaying == false) 
            INSTANCE.garageRepair.Play();
    }

    public static void PlayCarEngineFailure()
    {
        if(INSTANCE.carEngineFailure.isPlaying == false)
            INSTANCE.carEngineFailure.Play();
    }

    public static void PlayCarLockBeep()
    {
        if (INSTANCE.carLockBeep.isPlaying == false) 
            INSTANCE.carLockBeep.Play();
    }
    
    public static void PlayExhaustShoot()
    {
        if (INSTANCE.exhaustShoot.isPlaying == false) 
            INSTANCE.exhaustShoot.Play();
    }

    public static void PlaySummaryComponentComplete()
    {
        if (INSTANCE.summaryComponentComplete.isPlaying == false) 
            INSTANCE.summaryComponentComplete.Play();
    }

    public static void PlayNewCar()
    {
        if (INSTANCE.newCar.isPlaying == false) 
            INSTANCE.newCar.Play();
    }

    public static void PlayCoinSingle()
    {
        if (INSTANCE.coinSingle.isPlaying == false) 
            INSTANCE.coinSingle.Play();
    }

    public static void SetCityVolume(float volume)
    {
        // Writes the exposed mixer parameter MasterVolume. AudioMixer.SetFloat returns false and
        // changes nothing when no parameter of that name is exposed.
        INSTANCE.cityMixer.SetFloat("MasterVolume", volume);
    }
    public static void MuteCity()
    {
        // -80 dB is the mixer's silence floor; UnmuteCity sets the same parameter back to 1 dB.
        INSTANCE.cityMixer.SetFloat("vol", -80.0f);
    }

    public static void UnmuteCity()
    {
        INSTANCE.cityMixer.SetFloat("vol", 1.0f);
    }
}
