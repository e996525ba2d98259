// Stand-in for NGUI: the widgets, slider, event delegates and tweens the game scripts call.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public float alpha = 1f;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
}

public class UITexture : UIWidget
{
}

public class UIButton : MonoBehaviour
{
    public Color defaultColor = Color.white;
}

public class EventDelegate
{
    readonly Action action;

    public EventDelegate(Action action) => this.action = action;

    public void Execute() => action?.Invoke();

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray()) d?.Execute();
    }

    public static void Add(List<EventDelegate> list, Action action) => list.Add(new EventDelegate(action));
}

public class UISlider : MonoBehaviour
{
    /// <summary>
    /// This is a plain field here, so setting value from code runs no onChange handlers; in NGUI
    /// the value setter notifies onChange when the value changes.
    /// </summary>
    public float value;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    public void ForceUpdate()
    {
    }

    // Host call: the user drags the thumb to v; the change handlers run.
    public void Drag(float v)
    {
        value = Mathf.Clamp01(v);
        EventDelegate.Execute(onChange);
    }
}

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float duration = 1f;
    public float tweenFactor;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    bool reversed;

    public void PlayForward()
    {
        reversed = false;
        enabled = true;
    }

    public void PlayReverse()
    {
        reversed = true;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        tweenFactor = reversed ? 1f : 0f;
        OnUpdate(tweenFactor);
    }

    protected void Update()
    {
        // Steps by Time.deltaTime, so a tween stops while timeScale is 0, unlike NGUI, whose
        // tweens ignore timeScale by default.
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        float f = tweenFactor + (reversed ? -step : step);
        if (style == Style.Loop)
        {
            f -= (float)Math.Floor(f);
        }
        else if (style == Style.PingPong && (f > 1f || f < 0f))
        {
            f = f > 1f ? 2f - f : -f;
            reversed = !reversed;
        }
        else if (style == Style.Once && (reversed ? f <= 0f : f >= 1f))
        {
            tweenFactor = reversed ? 0f : 1f;
            OnUpdate(tweenFactor);
            enabled = false;
            EventDelegate.Execute(onFinished);
            return;
        }
        tweenFactor = Mathf.Clamp01(f);
        OnUpdate(tweenFactor);
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void OnUpdate(float factor) => transform.localPosition = Vector3.Lerp(from, to, factor);
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;

    protected override void OnUpdate(float factor)
    {
        transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor));
    }
}

public class TweenTransform : UITweener
{
    public Transform from, to;

    protected override void OnUpdate(float factor)
    {
        if (from == null || to == null) return;
        transform.position = Vector3.Lerp(from.position, to.position, factor);
        transform.rotation = Quaternion.Lerp(from.rotation, to.rotation, factor);
    }
}
