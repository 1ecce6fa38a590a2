// Stand-in for iTween (global): a small working replacement. Each tween is a component on its target
// that moves or scales it linearly over frames (Time.deltaTime), then sends its "oncomplete" message
// to "oncompletetarget" or the target. Keys: time, delay, position, path, islocal, scale, oncomplete,
// oncompletetarget; "easetype" is accepted and the motion stays linear.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear
    }

    public enum LoopType
    {
        none
    }

    Vector3[] path;
    bool isScale;
    bool isLocal;
    float time = 1f;
    float delay;
    float elapsed;
    string oncomplete;
    GameObject oncompletetarget;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        var tween = Launch(target, args);
        tween.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
        var start = tween.isLocal ? target.transform.localPosition : target.transform.position;
        if (args.ContainsKey("path"))
        {
            var points = (Vector3[])args["path"];
            tween.path = new Vector3[points.Length + 1];
            tween.path[0] = start;
            points.CopyTo(tween.path, 1);
        }
        else
        {
            tween.path = new Vector3[] { start, (Vector3)args["position"] };
        }
    }

    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        var tween = Launch(target, args);
        tween.isScale = true;
        tween.path = new Vector3[] { (Vector3)args["scale"], target.transform.localScale };
        target.transform.localScale = tween.path[0];
    }

    static iTween Launch(GameObject target, Hashtable args)
    {
        // Each call adds another component, and earlier tweens on the target keep running
        // alongside it. Real iTween stops an older tween of the same kind on that target.
        var tween = target.AddComponent<iTween>();
        if (args.ContainsKey("time"))
        {
            tween.time = Convert.ToSingle(args["time"]);
        }
        if (args.ContainsKey("delay"))
        {
            tween.delay = Convert.ToSingle(args["delay"]);
        }
        tween.oncomplete = args["oncomplete"] as string;
        tween.oncompletetarget = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : target;
        return tween;
    }

    void Update()
    {
        if (delay > 0f)
        {
            delay -= Time.deltaTime;
            return;
        }
        elapsed += Time.deltaTime;
        float t = time > 0f ? Mathf.Clamp(elapsed / time, 0f, 1f) : 1f;
        Apply(PointAt(t));
        if (t >= 1f)
        {
            Destroy(this);
            if (!string.IsNullOrEmpty(oncomplete))
            {
                oncompletetarget.SendMessage(oncomplete);
            }
        }
    }

    // The point a fraction t along the path, by length.
    Vector3 PointAt(float t)
    {
        float total = 0f;
        for (int i = 1; i < path.Length; i++)
        {
            total += Vector3.Distance(path[i - 1], path[i]);
        }
        float left = t * total;
        for (int i = 1; i < path.Length; i++)
        {
            float segment = Vector3.Distance(path[i - 1], path[i]);
            if (left <= segment && segment > 0f)
            {
                // The motion follows straight lines between the points. Real iTween runs a path
                // through its points as a curved Catmull-Rom spline.
                return Vector3.Lerp(path[i - 1], path[i], left / segment);
            }
            left -= segment;
        }
        return path[path.Length - 1];
    }

    void Apply(Vector3 value)
    {
        if (isScale)
        {
            transform.localScale = value;
        }
        else if (isLocal)
        {
            transform.localPosition = value;
        }
        else
        {
            transform.position = value;
        }
    }
}
