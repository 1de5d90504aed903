// Stands in for NGUI's UICamera: the event camera that delivers the console player's touches to the frontmost collider.
// A touch lands on the middle of the named object's box; a box of the same panel nearer the camera there (an overlay)
// takes it, and a widget that is not drawn takes no touch.
using System.Collections.Generic;
using UnityEngine;
using UnityEngineInternal;

public class UICamera : MonoBehaviour
{
    /// <summary>
    /// NGUI's UICamera raycasts from the pointer; here the target comes by name. A plain name
    /// matches any object of that name, a leading '/' asks for the full path from a root, and any
    /// other path may match a tail, so 'Menu/Play' finds 'UI Root/Menu/Play'. Among matches that
    /// take touches, the highest panel depth wins, then the highest widget depth, with a tie going
    /// to the one found later in the depth-first walk.
    /// </summary>
    public static GameObject Find(string nameOrPath)
    {
        if (string.IsNullOrEmpty(nameOrPath)) return null;
        GameObject best = null;
        int bestPanel = 0, bestWidget = 0;
        var stack = new List<KeyValuePair<Transform, string>>();
        var roots = World.Roots;
        for (int i = roots.Count - 1; i >= 0; i--) stack.Add(new KeyValuePair<Transform, string>(roots[i].transform, roots[i].name));
        while (stack.Count > 0)
        {
            var entry = stack[stack.Count - 1];
            stack.RemoveAt(stack.Count - 1);
            var go = entry.Key.gameObject;
            if (go == null || !go.activeInHierarchy) continue;
            for (int i = entry.Key.childCount - 1; i >= 0; i--)
            {
                var child = entry.Key.GetChild(i);
                stack.Add(new KeyValuePair<Transform, string>(child, entry.Value + "/" + child.name));
            }
            bool match = !nameOrPath.Contains("/") ? go.name == nameOrPath
                : nameOrPath.StartsWith("/") ? entry.Value == nameOrPath.Substring(1)
                : entry.Value == nameOrPath || entry.Value.EndsWith("/" + nameOrPath);
            if (!match || !TakesTouch(go)) continue;
            int panel = PanelDepth(entry.Key);
            var widget = go.GetComponent<UIWidget>();
            int widgetDepth = widget != null ? widget.depth : 0;
            if (best == null || panel > bestPanel || (panel == bestPanel && widgetDepth >= bestWidget))
            {
                best = go;
                bestPanel = panel;
                bestWidget = widgetDepth;
            }
        }
        return best == null ? null : Front(best);
    }

    static GameObject Front(GameObject target)
    {
        var box = target.GetComponent<BoxCollider>();
        if (box == null) return target;
        var point = target.transform.TransformPoint(box.center);
        var front = target;
        var panel = target.transform;
        while (panel.parent != null && panel.GetComponent<UIPanel>() == null) panel = panel.parent;
        foreach (var other in panel.GetComponentsInChildren<BoxCollider>())
        {
            var center = other.transform.TransformPoint(other.center);
            var half = Vector3.Scale(other.size, other.transform.lossyScale) / 2;
            if (center.z < point.z && Mathf.Abs(center.x - point.x) <= half.x && Mathf.Abs(center.y - point.y) <= half.y && TakesTouch(other.gameObject))
            {
                front = other.gameObject;
                point.z = center.z;
            }
        }
        return front;
    }

    public static bool TakesTouch(GameObject go)
    {
        var widget = go.GetComponent<UIWidget>();
        if (widget != null && !widget.enabled) return false;
        foreach (var c in go.GetComponents(typeof(Collider)))
            if (((Collider)c).enabled) return true;
        return false;
    }

    static int PanelDepth(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            var panel = t.GetComponent<UIPanel>();
            if (panel != null) return panel.depth;
        }
        return 0;
    }

    static void Notify(GameObject go, string message, object arg)
    {
        if (go != null && go.activeInHierarchy) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>A tap: the press, then the release and the click; a finger's tap lasts about a tenth of a second,
    /// which the player runs between them.</summary>
    public static void Click(GameObject go, System.Action touch = null)
    {
        Notify(go, "OnPress", true);
        if (touch != null) touch();
        Notify(go, "OnPress", false);
        Notify(go, "OnClick", null);
    }

    public static void Press(GameObject go, bool pressed) { Notify(go, "OnPress", pressed); }

    public static void Drag(GameObject go, Vector2 delta)
    {
        Notify(go, "OnPress", true);
        Notify(go, "OnDrag", delta);
        Notify(go, "OnPress", false);
    }

    public static void Hover(GameObject go, bool over) { Notify(go, "OnHover", over); }
}
