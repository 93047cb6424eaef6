/*
 * Exposes a static analytics interface. SetAPIKey stores the key in a static field shared by every
 * instance, while the session, event and timed-event calls shown here do no work and
 * GetAgentVersion returns 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlurryAgent : MonoBehaviour  {

    // Instance of Android/Current Activity Class
    AndroidJavaObject mCurrentActivity;

    // Instance of flurry Agent class
    AndroidJavaClass mFlurryClass;

    /// <summary>
    /// Static, so the key set before any instance exists is the one all instances see; it stays
    /// null until SetAPIKey runs.
    /// </summary>
    static string s_apiKey = null;

    void Awake() 
    {

       
    }
    public static void SetAPIKey(string API_KEY)
    {
        s_apiKey = API_KEY;
    }

    public static void StartSession()
    {
    }

    public static void EndSession()
    {
    }
    public static int GetAgentVersion()
    {
        return 0;
    }
    public static void LogEvent(string eventId, bool timed = false)
    {
    }

    public static void LogEvent(string eventId, Dictionary<string, string> parameters, bool timed = false)
    {
    }

    public static void EndTimedEvent(string eventId)
    {
    }
}
