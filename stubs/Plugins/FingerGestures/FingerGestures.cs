// Stand-in for the FingerGestures plug-in: a two-finger pinch from the console player, delivered as the plug-in
// delivers it, an OnPinch(PinchGesture) message to the objects that listen for gestures.
using System.Collections.Generic;
using UnityEngine;

public class FingerGestures
{
    public class Finger
    {
        public Vector2 Position { get; internal set; }
    }

    /// <summary>Pinches by delta (positive spreads the fingers) with two fingers around the screen centre.</summary>
    public static void Pinch(float delta)
    {
        var centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
        var gesture = new PinchGesture { Delta = delta, ElapsedTime = 0f };
        gesture.Fingers.Add(new Finger { Position = centre - new Vector2(50f, 0f) });
        gesture.Fingers.Add(new Finger { Position = centre + new Vector2(50f, 0f) });
        foreach (var root in UnityEngineInternal.World.Roots)
            if (root.activeInHierarchy) root.BroadcastMessage("OnPinch", gesture, SendMessageOptions.DontRequireReceiver);
    }
}

public class PinchGesture
{
    public float Delta { get; internal set; }
    public float ElapsedTime { get; internal set; }
    public List<FingerGestures.Finger> Fingers { get; } = new List<FingerGestures.Finger>();
}

public class SwipeGesture
{
}
