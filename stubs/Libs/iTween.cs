// Stand-in for iTween: ValueTo runs a float from→to over time after delay on the tween loop and
// sends the onupdate/oncomplete messages by name; called members only.
using System;
using System.Collections;
using UnityEngine;
using DG.Tweening;

public static class iTween
{
    public enum EaseType { linear }

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        var a = new Hashtable(StringComparer.OrdinalIgnoreCase);
        foreach (DictionaryEntry e in args) a[e.Key.ToString()] = e.Value;
        float from = Convert.ToSingle(a["from"]), to = Convert.ToSingle(a["to"]);
        float time = a.ContainsKey("time") ? Convert.ToSingle(a["time"]) : 1f;
        float delay = a.ContainsKey("delay") ? Convert.ToSingle(a["delay"]) : 0f;
        string onUpdate = a["onupdate"] as string, onComplete = a["oncomplete"] as string;
        var updateTarget = (a["onupdatetarget"] as GameObject) ?? target;
        var completeTarget = (a["oncompletetarget"] as GameObject) ?? target;
        // Only the linear ease is used by the scripts.
        new Tweener(target, time, () => p =>
        {
            if (onUpdate != null) updateTarget.SendMessage(onUpdate, from + (to - from) * p, SendMessageOptions.DontRequireReceiver);
        }).SetEase(Ease.Linear).SetDelay(delay).OnComplete(() =>
        {
            if (onComplete != null) completeTarget.SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
        });
    }
}
