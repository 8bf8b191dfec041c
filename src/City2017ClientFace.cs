/*
 * Animates a pop-up with DOTween. It grows from zero over 0.8 s while rising to local y 3.4 over
 * 1.5 s, then shrinks away after 1.875 s and destroys itself.
 */
using UnityEngine;
using DG.Tweening;

public class City2017ClientFace : MonoBehaviour
{
    private float time = 1.5f;

    // Start is called before the first frame update
    void Start()
    {
        transform.localScale = new Vector3(0f, 0f, 1f);
        transform.DOLocalMoveY(3.4f, time);
        transform.DOScale(new Vector3(1f, 1f, 1f), 0.8f);
        transform.DOScale(new Vector3(0f, 0f, 1f), 0.2f).SetDelay(time * 1.25f).OnComplete(DestroyMe);
    }

    public void DestroyMe()
    {
        Destroy(gameObject);
    }
}
