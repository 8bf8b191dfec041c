/*
 * Plays a named Animator state on a target object, its own GameObject by default, when the
 * component wakes and again at Start. Public wrappers play, cross-fade, change speed or rebind
 * that Animator.
 */
using UnityEngine;

public class StartAnimation : MonoBehaviour
{
    public GameObject animationObject;
    /// <summary>
    /// Leaving this empty skips the automatic play.
    /// </summary>
    public string animationName = string.Empty;

    void Start()
    {
        if(animationObject == null)
        {
            animationObject = gameObject;
        }

        if(animationName.Length > 0)
        {
            animationObject.GetComponent<Animator>().Play(animationName);
        }
    }

    /// <summary>
    /// Awake runs before Start, so the target is set here first and Start then plays the same state
    /// again.
    /// </summary>
    void Awake()
    {
        if (animationObject == null)
        {
            animationObject = gameObject;
        }

        if (animationName.Length > 0)
        {
            animationObject.GetComponent<Animator>().Play(animationName);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void PlayAnimation(string animation, float time = 0.0f)
    {
        // Layer -1 plays the state on whichever layer has it; time is a normalized offset, so 0.5
        // starts halfway.
        animationObject.GetComponent<Animator>().Play(animation, -1, time);
    }

    public void PlayInFixedTime(string animation, float time = 0.0f)
    {
        // Here time is an offset in seconds rather than normalized.
        animationObject.GetComponent<Animator>().PlayInFixedTime(animation, -1, time);
    }

    public void CrossFadeAnimation(string animation, float duration = 0.3f, float time = 0.0f)
    {
        animationObject.GetComponent<Animator>().CrossFade(animation, duration, -1, time);
    }

    public void SetAnimationSpeed(float speed)
    {
        animationObject.GetComponent<Animator>().speed = speed;
    }

    public void AnimationRebind()
    {
        animationObject.GetComponent<Animator>().Rebind();
    }
}
