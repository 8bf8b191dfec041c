using UnityEngine;

public class City2017SleepDetector : MonoBehaviour
{
    [SerializeField] Rigidbody rBody;
    [SerializeField] GameObject icon;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The icon is shown each frame that the physics body is asleep.
        if(rBody.IsSleeping())
        {
            icon.SetActive(true);
        } else
        {
            icon.SetActive(false);
        }
    }
}
