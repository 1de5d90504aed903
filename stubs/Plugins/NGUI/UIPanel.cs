// Stands in for NGUI's UIPanel and UIAtlas: they hold their values and draw nothing.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
    public int depth;
}

public class UIAtlas : MonoBehaviour { }
