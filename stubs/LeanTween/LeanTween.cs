// Stand-in for LeanTween: the static tween API, driven by a hidden runner on the engine's clock.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeanTween : MonoBehaviour
{
    private static readonly List<LTDescr> s_tweens = new List<LTDescr>();
    private static LeanTween s_runner;
    private static int s_nextId = 1;

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        return Add(new LTDescr { kind = LTDescr.Kind.Move, target = gameObject, hasTarget = true, to = to, time = time });
    }

    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
    {
        return Add(new LTDescr { kind = LTDescr.Kind.MoveRect, target = rectTrans.gameObject, rectTarget = rectTrans, hasTarget = true, to = to, time = time });
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return Add(new LTDescr { kind = LTDescr.Kind.Scale, target = gameObject, hasTarget = true, to = to, time = time });
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return Add(new LTDescr { kind = LTDescr.Kind.Value, target = gameObject, hasTarget = true, from = new Vector3(from, 0f, 0f), to = new Vector3(to, 0f, 0f), time = time });
    }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        return Add(new LTDescr { kind = LTDescr.Kind.Delay, time = delayTime }).setOnComplete(callback);
    }

    public static LTDescr descr(int uniqueId)
    {
        return s_tweens.Find(t => t.id == uniqueId);
    }

    public static void cancel(int uniqueId)
    {
        s_tweens.RemoveAll(t => t.id == uniqueId);
    }

    public static void cancel(GameObject gameObject, int uniqueId)
    {
        s_tweens.RemoveAll(t => t.id == uniqueId && t.target == gameObject);
    }

    public static void cancelAll()
    {
        s_tweens.Clear();
    }

    private static LTDescr Add(LTDescr tween)
    {
        if (s_runner == null)
        {
            GameObject go = new GameObject("~LeanTween");
            DontDestroyOnLoad(go);
            s_runner = go.AddComponent<LeanTween>();
        }
        // Ids count up from 1 and are never reused; LeanTween packs a pool slot and a reuse
        // counter into each id.
        tween.id = s_nextId++;
        s_tweens.Add(tween);
        return tween;
    }

    private void Update()
    {
        float dt = Time.deltaTime;
        foreach (LTDescr tween in s_tweens.ToArray())
        {
            if (tween.paused || !s_tweens.Contains(tween))
            {
                continue;
            }
            if (tween.Step(dt))
            {
                bool targetGone = tween.hasTarget && tween.target == null;
                s_tweens.Remove(tween);
                if (!targetGone)
                {
                    tween.Complete();
                }
            }
        }
    }
}
