// Stand-in for the Wwise sound engine: events and RTPC values are recorded, in order, for the host
// to read; nothing is played.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AkSoundEngine
{
    public static readonly List<string> posted = new List<string>();
    public static readonly Dictionary<string, float> rtpcValues = new Dictionary<string, float>();

    public static uint PostEvent(string eventName, GameObject gameObject)
    {
        posted.Add(eventName);
        return 1;
    }

    public static int SetRTPCValue(string name, float value)
    {
        rtpcValues[name] = value;
        return 1;
    }

    internal static void Reset()
    {
        posted.Clear();
        rtpcValues.Clear();
    }
}

namespace AK.Wwise
{
    [Serializable]
    public class Event
    {
        public string Name = "";

        public Event() { }
        public Event(string name) { Name = name; }

        public uint Post(GameObject gameObject) => AkSoundEngine.PostEvent(Name, gameObject);
        public override string ToString() => Name;
    }
}
