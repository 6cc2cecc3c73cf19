// Small working replacement for the LeanTween library: the calls that src/ makes, run linearly on
// the stand-in's frame loop by a behaviour on a hidden GameObject.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeanTween : MonoBehaviour
{
    private static LeanTween runner;
    private readonly List<LTDescr> tweens = new List<LTDescr>();

    private static LTDescr Add(GameObject gameObject, float time, Action<float> update)
    {
        if (!runner) runner = new GameObject("~LeanTween").AddComponent<LeanTween>();
        var tween = new LTDescr { gameObject = gameObject, time = time, update = update };
        runner.tweens.Add(tween);
        return tween;
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time) =>
        Add(gameObject, time, ratio => callOnUpdate(from + (to - from) * ratio));

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        var transform = gameObject.transform;
        var from = transform.localScale;
        return Add(gameObject, time, ratio => transform.localScale = new Vector3(
            from.x + (to.x - from.x) * ratio, from.y + (to.y - from.y) * ratio, from.z + (to.z - from.z) * ratio));
    }

    /// <summary>Drops the tweens of gameObject without calling their onComplete.</summary>
    public static void cancel(GameObject gameObject)
    {
        if (runner) runner.tweens.RemoveAll(tween => tween.gameObject == gameObject);
    }

    private void Update()
    {
        foreach (var tween in tweens.ToArray())
        {
            if (!tween.gameObject) tweens.Remove(tween);
            else if (tweens.Contains(tween) && tween.Advance(Time.deltaTime)) tweens.Remove(tween);
        }
    }
}

public class LTDescr
{
    internal GameObject gameObject;
    internal float time, delay, elapsed;
    internal Action<float> update;
    private Action onComplete;
    private int loops;
    private bool back;

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    /// <summary>Goes back and forth; a negative count loops for ever.</summary>
    public LTDescr setLoopPingPong(int loops)
    {
        this.loops = loops < 0 ? -1 : loops * 2;
        return this;
    }

    /// <summary>Moves the tween on by deltaTime; true once it has ended.</summary>
    internal bool Advance(float deltaTime)
    {
        if (delay > 0)
        {
            delay -= deltaTime;
            return false;
        }
        elapsed += deltaTime;
        float ratio = time > 0 ? Math.Min(elapsed / time, 1) : 1;
        update(back ? 1 - ratio : ratio);
        if (ratio < 1) return false;
        if (loops != 0)
        {
            if (loops > 0) loops--;
            back = !back;
            elapsed = 0;
            return false;
        }
        onComplete?.Invoke();
        return true;
    }
}
