/*
 * Plays a wipe over the phone panel: the image fills from one side to full, holds briefly, then
 * empties toward the other side. City2017Phone starts it through ShowFade, and the Y key starts it
 * too.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class City2017PhoneCurtain : MonoBehaviour
{
    public Image image;

    // Use this for initialization
    void Start ()
    {
        
    }
	
	void Update ()
    {
        
        if (Input.GetKeyDown("y"))
        {
            StartCoroutine("Fade");
        }
    }

    IEnumerator Fade()
    {
        // Origin 0 fills from one edge in steps of 0.05. The origin then switches to 1, so the
        // emptying runs toward the opposite edge.
        image.fillOrigin = 0;
        for (float f = 0; f <= 1; f += 0.05f)
        {
            image.fillAmount = f;
            yield return new WaitForSeconds(0.005f);
        }
        // Forces exact end values, since the float loops can stop just short of 1 or just above 0.
        image.fillAmount = 1;
        yield return new WaitForSeconds(0.03f);
        image.fillOrigin = 1;
        for (float f = 1; f >= 0; f -= 0.05f)
        {
            image.fillAmount = f;
            yield return new WaitForSeconds(0.005f);
        }
        image.fillAmount = 0;
    }

    public void ShowFade()
    {
        StartCoroutine("Fade");
    }
}
