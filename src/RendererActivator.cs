/*
 * Implements Enabled by switching a Renderer on or off, defaulting to this object's Renderer when
 * none is assigned.
 */
using UnityEngine;

public class RendererActivator : AbsComponentActivator
{
    public Renderer renderer;

    public override void Awake()
    {
        if (renderer == null)
        {
            renderer = GetComponent<Renderer>();
        }

        base.Awake();
    }

    public override void Enabled(bool enabled)
    {
        renderer.enabled = enabled;
    }
}
