/*
 * Singleton screen fader that animates an image's alpha over time and runs a callback when done.
 * Static calls reach the instance registered in Start and set a start time, duration and state;
 * FaderUpdate then advances the elapsed time each frame until the fraction reaches one. Fade-in
 * lowers alpha to zero and hides the image, fade-out raises it to one, and Wait only delays the
 * callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Fader : MonoBehaviour
{
    public Image mFaderImg;
    private static Fader sInstance;
    private float mStartTime;
    private float mCurrentTime;
    private float mFadeDuration;
    private float mStartAlpha;
    private Action mActionWhenDone;
    private enum E_STATES
    {
        eIdle,
        eFadingIn,
        eFadingOut,
        eWait 
    }
    private E_STATES mFaderState = E_STATES.eIdle;
    void Start()
    {
        sInstance = this;
    }

    // Update is called once per frame
    void Update()
    {
        FaderUpdate();
    }

    private void FaderUpdate()
    {
        if (mFaderState != E_STATES.eIdle)
        {
            mCurrentTime += Time.deltaTime;
            // Elapsed fraction of the fade; e.g. a 0.5 s fade at 0.25 s elapsed gives 0.5, so
            // alpha is 0.5 whether fading in or out.
            float lPercentage = (mCurrentTime - mStartTime) / mFadeDuration;
            if (lPercentage >= 1f)
            {
                if (mFaderState != E_STATES.eWait)
                {
                    lPercentage = 1.0f;
                    if (mFaderState == E_STATES.eFadingIn)
                    {
                        mFaderImg.gameObject.SetActive(false);
                    }
                    else
                    {
                        SetAlpha(1f);
                    }
                }
                // The state goes idle before the callback runs, so a callback that starts a new
                // fade, as the chained screen transitions do, is not overwritten.
                mFaderState = E_STATES.eIdle;

                if (mActionWhenDone != null)
                {
                    mActionWhenDone.Invoke();
                }
            }
            else if (mFaderState != E_STATES.eWait)
            {
                SetAlpha(mFaderState == E_STATES.eFadingIn ? 1 - lPercentage : lPercentage);
            }
        }
    }

    private void SetAlpha(float newAlpha)
    {
        // The image object is switched on only when alpha becomes visible and off at exactly zero,
        // so a hidden fader reads as alpha 0 in GetCurrentAlpha.
        if (!mFaderImg.IsActive() && newAlpha > 0f)
        {
            mFaderImg.gameObject.SetActive(true);
        }
        else if (mFaderImg.IsActive() && newAlpha == 0f)
        {
            mFaderImg.gameObject.SetActive(false);
        }
        Color lColor = mFaderImg.color;
        lColor.a = newAlpha;
        mFaderImg.color = lColor;
    }
    private float GetCurrentAlpha()
    {
        if (!mFaderImg.IsActive())
        {
            return 0f;
        }
        return mFaderImg.color.a;
    }
    public static void FadeIn(float timeFade, Action actionWhenDone = null)
    {
        sInstance._FadeIn(timeFade, actionWhenDone);
    }
    public static void FadeOut(float timeFade, Action actionWhenDone = null)
    {
        sInstance._FadeOut(timeFade, actionWhenDone);
    }
    public static void Wait(float timeFade, Action actionWhenDone = null)
    {
        sInstance._Wait(timeFade, actionWhenDone);
    }
    public static void ForceBlack()
    {
        sInstance._ForceBlack();
    }
    private void _FadeIn(float timeFade, Action actionWhenDone = null)
    {
        // Backdates the start by the fraction already done so a fade resumes from the current
        // alpha; e.g. alpha 0.6 with a 1 s fade sets the start 0.4 s earlier, giving 1 - 0.4 = 0.6
        // at the first update.
        mStartTime = Time.time - ((1.0f-GetCurrentAlpha())*timeFade);
        mActionWhenDone = actionWhenDone;
        mCurrentTime = Time.time;
        mFadeDuration = timeFade;
        mFaderState = E_STATES.eFadingIn;
    }

    private void _FadeOut(float timeFade, Action actionWhenDone = null)
    {
        mStartTime = Time.time - (GetCurrentAlpha() * timeFade);
        mActionWhenDone = actionWhenDone;
        mCurrentTime = Time.time;
        mFadeDuration = timeFade;
        mFaderState = E_STATES.eFadingOut;
    }

    private void _Wait(float timeFade, Action actionWhenDone = null)
    {
        mStartTime = Time.time;
        mCurrentTime = Time.time;
        mActionWhenDone = actionWhenDone;
        mFadeDuration = timeFade;
        mFaderState = E_STATES.eWait;
    }

    private void _ForceBlack()
    {
        SetAlpha(1.0f);
    }

}
