/*
 * Plays the guide phone's Animator states by name hash, with one public method per pose used by
 * the calibration window. The hashes are computed once per instance from the state names. SetIdle
 * switches at once, while every pose method cross-fades.
 */
using UnityEngine;

public class PhoneAnimScript : MonoBehaviour
{
    Animator anim;
    int idleHash = Animator.StringToHash("PhoneIdle");
    int faceUp0Hash = Animator.StringToHash("PhoneFaceUp0");
    int faceUp180Hash = Animator.StringToHash("PhoneFaceUp180");

    int landscapeLeft0Hash = Animator.StringToHash("PhoneLandscapeLeft0");
    int landscapeLeft180Hash = Animator.StringToHash("PhoneLandscapeLeft180");
    int landscapeRight0Hash = Animator.StringToHash("PhoneLandscapeRight0");
    int landscapeRight180Hash = Animator.StringToHash("PhoneLandscapeRight180");

    int portraitUp0Hash = Animator.StringToHash("PhonePortraitUp0");
    int portraitUp180Hash = Animator.StringToHash("PhonePortraitUp180");

    int portraitDown0Hash = Animator.StringToHash("PhonePortraitDown0");
    int portraitDown180Hash = Animator.StringToHash("PhonePortraitDown180");

    void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void SetIdle()
    {
        // A transition duration of zero makes the switch immediate.
        anim.CrossFade(idleHash, 0);
    }

    public void SetFaceUp0()
    {
        // Animator.CrossFade takes a normalized duration, so 1.2 means 1.2 times the current
        // state's length rather than seconds.
        anim.CrossFade(faceUp0Hash, 1.2f);
    }

    public void SetFaceUp180()
    {
        anim.CrossFade(faceUp180Hash, 1.2f);
    }

    public void SetLandscapeLeft0()
    {
        anim.CrossFade(landscapeLeft0Hash, 1.2f);
    }

    public void SetLandscapeLeft180()
    {
        anim.CrossFade(landscapeLeft180Hash, 1.2f);
    }

    public void SetLandscapeRight0()
    {
        anim.CrossFade(landscapeRight0Hash, 1.2f);
    }

    public void SetLandscapeRight180()
    {
        anim.CrossFade(landscapeRight180Hash, 1.2f);
    }


    public void SetPortraitUp0()
    {
        anim.CrossFade(portraitUp0Hash, 1.2f);
    }

    public void SetPortraitUp180()
    {
        anim.CrossFade(portraitUp180Hash, 1.2f);
    }

    public void SetPortraitDown0()
    {
        anim.CrossFade(portraitDown0Hash, 1.2f);
    }

    public void SetPortraitDown180()
    {
        anim.CrossFade(portraitDown180Hash, 1.2f);
    }
}
