/*
 * Fades a UISprite's alpha up to 1 or down to 0 over totalDuration seconds, one direction at a
 * time. When each end is reached it calls an optional callback, one per direction. Fades start
 * through the public start methods, or through OnEnable when toggleOnEnable is set, which picks
 * the direction from the current alpha.
 */
using UnityEngine;

public class SpriteAlphaController : MonoBehaviour
{
    public delegate void finishDelegate();

    private finishDelegate OnFinishIncrease;

    private finishDelegate OnFinishDecrease;

    [SerializeField]
    private bool toggleOnEnable;

    [SerializeField]
    private UISprite sprite;

    [SerializeField]
    private float totalDuration;

    private bool increasing;

    private bool decreasing;

    private void OnEnable()
    {
        if (toggleOnEnable)
        {
            // Below 0.5 the sprite fades in, otherwise it fades out; an alpha of 0.3 starts an
            // increase, for example.
            if (sprite.alpha < 0.5f)
            {
                startIncrease();
            }
            else
            {
                startDecrease();
            }
        }
        else
        {
            stop();
        }
    }

    public void callOnFinishDecrease(finishDelegate _function)
    {
        // This replaces the previous callback rather than adding to it, and passing null removes
        // it.
        OnFinishDecrease = _function;
    }

    public void callOnFinishIncrease(finishDelegate _function)
    {
        OnFinishIncrease = _function;
    }

    private void Update()
    {
        // Alpha changes only when exactly one direction flag is set; with both set, nothing
        // happens.
        if (increasing != decreasing)
        {
            if (totalDuration <= 0f)
            {
                totalDuration = 0.1f;
            }
            // Alpha moves by this frame's share of totalDuration, so a fade from 0 to 1 takes
            // totalDuration seconds. A non-positive value is replaced above for the division.
            float step = Time.deltaTime / totalDuration;
            // With totalDuration 0.5 and a 0.02 second frame, the step is 0.04, so a full fade
            // takes 25 frames.
            if (increasing)
            {
                sprite.alpha += step;
                if (sprite.alpha >= 1f)
                {
                    sprite.alpha = 1f;
                    // The callback runs with alpha already at exactly 1 and before the flag is
                    // cleared. If it calls startDecrease, only decreasing remains set afterwards,
                    // so the fade-out starts on the next frame.
                    if (OnFinishIncrease != null)
                    {
                        OnFinishIncrease();
                    }
                    stopIncrease();
                }
            }
            else
            {
                sprite.alpha -= step;
                if (sprite.alpha <= 0f)
                {
                    sprite.alpha = 0f;
                    if (OnFinishDecrease != null)
                    {
                        OnFinishDecrease();
                    }
                    stopDecrease();
                }
            }
        }
    }

    public void startDecrease()
    {
        // Nothing happens when alpha is already 0, so the decrease callback does not fire for a
        // sprite that is already transparent.
        if (sprite.alpha > 0f)
        {
            decreasing = true;
        }
    }

    public void stopDecrease()
    {
        decreasing = false;
    }

    public void startIncrease()
    {
        if (sprite.alpha < 1f)
        {
            increasing = true;
        }
    }

    public void stopIncrease()
    {
        increasing = false;
    }

    public void stop()
    {
        increasing = false;
        decreasing = false;
    }

    public void setAlpha(float _alpha)
    {
        sprite.alpha = _alpha;
    }
}
