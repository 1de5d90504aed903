// Stand-in for the analytics SDK: each event is logged as a line, with its parameters.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAgent
{
    public static void LogEvent(string eventId, Dictionary<string, string> parameters)
    {
        var text = "Analytics: " + eventId;
        foreach (var pair in parameters) text += " " + pair.Key + "=" + pair.Value;
        Debug.Log(text);
    }
}
