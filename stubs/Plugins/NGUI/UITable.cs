// Stands in for NGUI's UITable: lays out its active children one under the other, by name when sorted.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
    public bool sorted;
    public bool repositionNow;

    void Start() { Reposition(); }

    void LateUpdate()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    public void Reposition()
    {
        var children = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            var child = transform.GetChild(i);
            if (child.gameObject.activeSelf) children.Add(child);
        }
        if (sorted) children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        float y = 0f;
        foreach (var child in children)
        {
            Vector3 pos = child.localPosition;
            pos.y = -y;
            child.localPosition = pos;
            int height = 0;
            // A row's height is its tallest widget's height, with no padding or columns, where
            // NGUI measures widget bounds.
            foreach (var w in child.GetComponentsInChildren<UIWidget>()) height = Mathf.Max(height, w.height);
            y += height;
        }
    }
}
