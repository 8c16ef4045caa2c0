// Stand-in for NGUI's UITweener / TweenAlpha / TweenPosition / TweenRotation: values animated over frames.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop }

    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    private bool _started;
    private float _delayLeft, _factor, _direction = 1f;

    // Advances by Time.deltaTime after the delay; Once stops (disables itself) at the end, Loop starts over.
    private void Update()
    {
        float delta = Time.deltaTime;
        if (!_started)
        {
            _started = true;
            _delayLeft = delay;
            delta = 0f;
        }
        if (_delayLeft > 0f)
        {
            _delayLeft -= delta;
            return;
        }
        // Progress is linear in Time.deltaTime here, while NGUI's UITweener also passes the factor
        // through its animationCurve, which eases by default, and by default ignores the time
        // scale.
        _factor += duration <= 0f ? _direction : _direction * delta / duration;
        if (style == Style.Loop && _factor > 1f)
        {
            _factor -= (float)Math.Floor(_factor);
        }
        if (style == Style.Once && (duration <= 0f || _factor > 1f || _factor < 0f))
        {
            _factor = Mathf.Clamp01(_factor);
            OnUpdate(_factor, true);
            // Nothing is told when the tween ends here, while NGUI's tweener runs its onFinished
            // delegates at that point.
            enabled = false;
        }
        else
        {
            OnUpdate(_factor, false);
        }
    }

    public void Play(bool forward = true)
    {
        _direction = forward ? 1f : -1f;
        if (!enabled)
        {
            enabled = true;
            _started = false;
        }
        Update();
    }

    public void PlayForward() { Play(true); }

    public void ResetToBeginning()
    {
        _started = false;
        _factor = _direction < 0f ? 1f : 0f;
        OnUpdate(_factor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}

// Fades the UIRect on this object (or the first one below it).
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        UIRect rect = GetComponent<UIRect>();
        if (rect == null)
        {
            rect = GetComponentInChildren<UIRect>();
        }
        if (rect != null)
        {
            rect.alpha = from + (to - from) * factor;
        }
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localPosition = from + (to - from) * factor;
    }
}

// Euler angles from zero, so 360 turns a full circle.
public class TweenRotation : UITweener
{
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localRotation = Quaternion.Euler(to * factor);
    }
}
