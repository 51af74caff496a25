// Stand-in for Reyun's TrackingIO Unity SDK (global class Tracking): the analytics service is outside,
// so an event is only written to the log.
using UnityEngine;

public class Tracking
{
    private static Tracking instance;

    public static Tracking Instance => instance ??= new Tracking();

    /// <summary>
    /// Reports a custom event by name (event_1..event_4 in SdkConstDefine).
    /// </summary>
    public void setEvent(string eventName)
    {
        Debug.Log("Tracking setEvent: " + eventName);
    }
}
