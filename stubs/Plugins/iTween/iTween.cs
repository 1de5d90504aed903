// Stand-in for the iTween plug-in: MoveTo along a path of nodes over a time, then the oncomplete message, and iTweenPath.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum LoopType { none }

    public enum EaseType { linear }

    Vector3[] path;
    float[] lengths;
    float totalLength;
    float time = 1f;
    float elapsed;
    bool orientToPath;
    float lookTime;
    string onComplete;
    GameObject onCompleteTarget;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    /// <summary>Moves the object through the "path" points over "time" seconds (linear ease, no loop).</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.path = (Vector3[])args["path"];
        if (args.ContainsKey("time")) tween.time = System.Convert.ToSingle(args["time"]);
        if (args.ContainsKey("orienttopath")) tween.orientToPath = (bool)args["orienttopath"];
        if (args.ContainsKey("looktime")) tween.lookTime = System.Convert.ToSingle(args["looktime"]);
        tween.onComplete = args["oncomplete"] as string;
        tween.onCompleteTarget = (args["oncompletetarget"] as GameObject) ?? target;
        tween.Measure();
    }

    void Measure()
    {
        lengths = new float[path.Length];
        for (int i = 1; i < path.Length; i++)
        {
            totalLength += Vector3.Distance(path[i - 1], path[i]);
            lengths[i] = totalLength;
        }
        // Jumps to the first node, where iTween by default (movetopath) curves there from the
        // current position.
        if (path.Length > 0) transform.position = path[0];
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        Vector3 before = transform.position;
        transform.position = PointAt(t * totalLength);
        Vector3 direction = transform.position - before;
        if (orientToPath && direction.sqrMagnitude > 1e-8f)
        {
            Quaternion look = Quaternion.LookRotation(direction);
            transform.rotation = lookTime > 0f ? Quaternion.Lerp(transform.rotation, look, Time.deltaTime / lookTime) : look;
        }
        if (t >= 1f)
        {
            Destroy(this);
            if (!string.IsNullOrEmpty(onComplete) && onCompleteTarget != null)
                onCompleteTarget.SendMessage(onComplete, null, SendMessageOptions.DontRequireReceiver);
        }
    }

    Vector3 PointAt(float distance)
    {
        if (path.Length == 0) return transform.position;
        for (int i = 1; i < path.Length; i++)
        {
            if (distance <= lengths[i])
            {
                float segment = lengths[i] - lengths[i - 1];
                // Straight segments at constant speed: iTween instead runs a Catmull-Rom curve
                // through the nodes, eased by easeOutExpo unless easetype says otherwise, which
                // this stub never reads.
                return segment > 0f ? Vector3.Lerp(path[i - 1], path[i], (distance - lengths[i - 1]) / segment) : path[i];
            }
        }
        return path[path.Length - 1];
    }
}

public class iTweenPath : MonoBehaviour
{
    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    public void AddToPath() { }
}
