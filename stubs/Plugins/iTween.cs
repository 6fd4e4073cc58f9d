// Stand-in for the iTween plug-in: MoveTo/ScaleTo add a tween component to the target that moves its
// world position (or scales its local scale) towards the target value over "time" seconds, with an
// ease and an optional loop ("pingPong" goes back and forth).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum LoopType
    {
        none,
        pingPong
    }

    public enum EaseType
    {
        linear,
        easeOutExpo
    }

    public string type;
    public float time = 1f;
    public LoopType loopType = LoopType.none;
    public EaseType easeType = EaseType.easeOutExpo;
    public Vector3 to;
    private Vector3 from;
    private float elapsed;
    private bool running;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", "position", args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", "scale", args); }

    /// <summary>
    /// In this stub only the target value and the time, looptype and easetype keys are read; other
    /// keys that iTween honours, such as delay, oncomplete or islocal, are ignored.
    /// </summary>
    private static void Launch(GameObject target, string type, string key, Hashtable args)
    {
        foreach (iTween old in target.GetComponents<iTween>())
        {
            if (old.type == type) old.Finish();
        }
        iTween tw = target.AddComponent<iTween>();
        tw.type = type;
        tw.to = args[key] is Transform tr ? (type == "move" ? tr.position : tr.localScale) : (Vector3)args[key];
        if (args.ContainsKey("time")) tw.time = Convert.ToSingle(args["time"]);
        if (args.ContainsKey("looptype")) tw.loopType = Parse<LoopType>(args["looptype"]);
        if (args.ContainsKey("easetype")) tw.easeType = Parse<EaseType>(args["easetype"]);
    }

    /// <summary>
    /// A name outside the two enums here throws, such as a looptype of "loop" or an ease like
    /// "easeInOutSine", which iTween accepts.
    /// </summary>
    private static T Parse<T>(object v) where T : struct
    {
        return v is T t ? t : (T)Enum.Parse(typeof(T), v.ToString(), true);
    }

    private Vector3 Current
    {
        get { return type == "move" ? transform.position : transform.localScale; }
        set
        {
            if (type == "move") transform.position = value;
            else transform.localScale = value;
        }
    }

    private void Finish()
    {
        running = false;
        enabled = false;
        Destroy(this);
    }

    private void Update()
    {
        if (!running)
        {
            running = true;
            from = Current;
        }
        elapsed += Time.deltaTime;
        float p = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        Current = Vector3.LerpUnclamped(from, to, Ease(p));
        if (p < 1f) return;
        switch (loopType)
        {
            case LoopType.none:
                Finish();
                break;
            case LoopType.pingPong:
                Vector3 t = from;
                from = to;
                to = t;
                elapsed = 0f;
                break;
        }
    }

    private float Ease(float p)
    {
        switch (easeType)
        {
            case EaseType.linear: return p;
            default: return p >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * p);
        }
    }
}
