// Stand-ins for two tween plug-ins: iTween's iTweenEvent, which here moves nothing and only keeps
// whether it plays, and LeanTween.value, which really moves a value over game time on the engine's
// frames.
using System;
using UnityEngine;

public class iTweenEvent : MonoBehaviour
{
    public bool playing { get; private set; }

    public void Play() { playing = true; }

    public void Stop() { playing = false; }
}

public static class LeanTween
{
    /// <summary>Moves from `from` to `to` over `time` seconds; ends early when gameObject goes.</summary>
    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        LTDescr tween = new LTDescr();
        float elapsed = 0f;
        Engine.tweens.Add(() =>
        {
            if (!gameObject) return false;
            elapsed += Engine.FrameSeconds * Time.timeScale;
            float done = time > 0 ? Math.Min(1f, elapsed / time) : 1f;
            if (tween.onUpdate != null) tween.onUpdate(from + (to - from) * done);
            if (done < 1f) return true;
            if (tween.onComplete != null) tween.onComplete();
            return false;
        });
        return tween;
    }
}

public class LTDescr
{
    internal Action<float> onUpdate;
    internal Action onComplete;

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        this.onUpdate = onUpdate;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }
}
