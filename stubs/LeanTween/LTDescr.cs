// Stand-in for LeanTween: LTDescr, one running tween and its settings.
using System;
using UnityEngine;

public class LTDescr
{
    internal enum Kind { Move, MoveRect, Scale, Value, Delay }

    internal Kind kind;
    internal GameObject target;
    internal RectTransform rectTarget;
    internal bool hasTarget;
    internal Vector3 from;
    internal Vector3 to;
    internal float time;
    internal float passed;
    internal bool started;
    internal bool paused;
    internal AnimationCurve curve;
    internal Action onComplete;
    internal Action<object> onCompleteObject;
    internal object onCompleteParam;
    internal Action<float> onUpdateFloat;
    internal Action<float, object> onUpdateFloatObject;
    internal object onUpdateParam;

    /// <summary>
    /// LeanTween's id packs a reuse counter above the tween's slot index, but in this stub it is
    /// only the value assigned internally.
    /// </summary>
    public int id { get; internal set; }

    public LTDescr setEase(AnimationCurve easeCurve)
    {
        curve = easeCurve;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setOnComplete(Action<object> onComplete)
    {
        onCompleteObject = onComplete;
        return this;
    }

    public LTDescr setOnCompleteParam(object onCompleteParam)
    {
        this.onCompleteParam = onCompleteParam;
        return this;
    }

    public LTDescr setOnUpdate(Action<float, object> onUpdate)
    {
        onUpdateFloatObject = onUpdate;
        return this;
    }

    public LTDescr setOnUpdateParam(object onUpdateParam)
    {
        this.onUpdateParam = onUpdateParam;
        return this;
    }

    public LTDescr pause()
    {
        paused = true;
        return this;
    }

    public LTDescr resume()
    {
        paused = false;
        return this;
    }

    // Advances by dt seconds; answers true when the tween has ended.
    internal bool Step(float dt)
    {
        if (hasTarget && (target == null || (kind == Kind.MoveRect && rectTarget == null)))
        {
            return true;
        }
        if (!started)
        {
            started = true;
            if (kind == Kind.Move) from = target.transform.position;
            else if (kind == Kind.MoveRect) from = rectTarget.anchoredPosition3D;
            else if (kind == Kind.Scale) from = target.transform.localScale;
        }
        passed += dt;
        float t = time <= 0f ? 1f : Mathf.Clamp01(passed / time);
        float eased = curve != null ? curve.Evaluate(t) : t;
        Vector3 value = from + (to - from) * eased;
        switch (kind)
        {
            case Kind.Move: target.transform.position = value; break;
            case Kind.MoveRect: rectTarget.anchoredPosition3D = value; break;
            case Kind.Scale: target.transform.localScale = value; break;
        }
        if (kind != Kind.Delay)
        {
            if (onUpdateFloat != null) onUpdateFloat(value.x);
            if (onUpdateFloatObject != null) onUpdateFloatObject(value.x, onUpdateParam);
        }
        return t >= 1f;
    }

    internal void Complete()
    {
        if (onComplete != null) onComplete();
        if (onCompleteObject != null) onCompleteObject(onCompleteParam);
    }
}
