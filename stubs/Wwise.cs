// Stand-in for the Wwise sound engine's Unity integration (AK.Wwise), not the real one: nothing
// is heard; a posted event writes a line and a game parameter keeps its value.
using System;
using UnityEngine;

namespace AK.Wwise
{
    [Serializable]
    public class Event
    {
        public string Name = "";

        public uint Post(GameObject gameObject)
        {
            Console.WriteLine($"Wwise event {Name} posted on {gameObject.name}");
            return 1;
        }
    }

    [Serializable]
    public class RTPC
    {
        public string Name = "";
        private float globalValue;

        public void SetGlobalValue(float value) { globalValue = value; }
        public float GetGlobalValue() => globalValue;
    }
}
