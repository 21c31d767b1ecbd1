// Small replacement for the third-party iTween tweening library (MoveTo, RotateTo, Hash).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutElastic }
    public enum LoopType { none, loop, pingPong }

    static List<iTween> running = new List<iTween>();

    bool rotate, local, stopped, back;
    float time, elapsed;
    Vector3 from, to;
    EaseType ease;
    LoopType loop;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        // An odd argument count silently drops the last value, where the real iTween logs an error
        // and returns null.
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>Moves the "x" and/or "y" given (of localPosition with "islocal") over "time" seconds.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween t = Begin(target, args, false);
        t.from = t.local ? target.transform.localPosition : target.transform.position;
        // Only x and y are read; z and iTween's other keys, such as speed, delay and callbacks,
        // are ignored.
        t.to = new Vector3(Get(args, "x", t.from.x), Get(args, "y", t.from.y), t.from.z);
        Debug.Log($"[iTween] MoveTo {target.name}{Part(args, "x")}{Part(args, "y")} time={t.time}");
    }

    /// <summary>Turns the z angle to "z" over "time" seconds.</summary>
    public static void RotateTo(GameObject target, Hashtable args)
    {
        iTween t = Begin(target, args, true);
        t.from = new Vector3(0, 0, target.transform.rotation.eulerAngles.z);
        // Only z turns, unlike the real RotateTo, which also accepts x and y angles.
        t.to = new Vector3(0, 0, Get(args, "z", t.from.z));
        Debug.Log($"[iTween] RotateTo {target.name}{Part(args, "z")} time={t.time}");
    }

    static iTween Begin(GameObject target, Hashtable args, bool rotate)
    {
        running.RemoveAll(r => r == null || r.stopped);
        foreach (iTween old in running.FindAll(r => r.gameObject == target && r.rotate == rotate))
        {
            old.stopped = true;
            Destroy(old);
        }
        iTween t = target.AddComponent<iTween>();
        t.rotate = rotate;
        t.local = args["islocal"] != null && Convert.ToBoolean(args["islocal"]);
        t.time = Get(args, "time", 1f);
        t.ease = args["easetype"] is EaseType e ? e : EaseType.linear;
        t.loop = args["looptype"] is LoopType l ? l : LoopType.none;
        running.Add(t);
        return t;
    }

    static float Get(Hashtable args, string key, float fallback) =>
        args[key] != null ? Convert.ToSingle(args[key]) : fallback;

    static string Part(Hashtable args, string key) => args[key] != null ? $" {key}={Get(args, key, 0)}" : "";

    void Update()
    {
        if (stopped) return;
        elapsed += Time.deltaTime;
        if (time <= 0 || elapsed >= time)
        {
            if (loop == LoopType.none)
            {
                Apply(1f);
                stopped = true;
                Destroy(this);
                return;
            }
            elapsed = time > 0 ? elapsed % time : 0;
            if (loop == LoopType.pingPong) back = !back;
        }
        float p = time > 0 ? elapsed / time : 1f;
        Apply(back ? 1f - p : p);
    }

    void Apply(float p)
    {
        float k = Ease(p);
        Vector3 v = from + (to - from) * k;
        if (rotate) transform.rotation = Quaternion.Euler(0, 0, v.z);
        else if (local) transform.localPosition = v;
        else transform.position = v;
    }

    float Ease(float p)
    {
        if (ease == EaseType.linear || p <= 0f || p >= 1f) return Mathf.Clamp01(p);
        const double period = 0.3;
        return (float)(1 + Math.Pow(2, -10 * p) * Math.Sin((p - period / 4) * (2 * Math.PI) / period));
    }

    void OnDestroy() => stopped = true;
}
