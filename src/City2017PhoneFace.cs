/*
 * Shows exactly one of three face objects for the client's mood after hiding all three; a status
 * other than Happy, Normal or Angry leaves all three hidden.
 */
using UnityEngine;

public class City2017PhoneFace : MonoBehaviour
{
    [SerializeField]
    private GameObject happyFace;
    [SerializeField]
    private GameObject normalFace;
    [SerializeField]
    private GameObject angryFace;

	void Start ()
    {
		
	}
	
	void Update ()
    {
		
	}

    public void SetClientStatus(ClientStatus status)
    {
        happyFace.SetActive(false);
        normalFace.SetActive(false);
        angryFace.SetActive(false);
        switch (status)
        {
            case ClientStatus.Happy:
                happyFace.SetActive(true);
                break;
            case ClientStatus.Normal:
                normalFace.SetActive(true);
                break;
            case ClientStatus.Angry:
                angryFace.SetActive(true);
                break;
            default:
                break;
        }
    }
}
