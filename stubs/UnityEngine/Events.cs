// Stand-in for UnityEngine.Events: UnityAction and UnityEvent with runtime listeners only.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        // Runtime listeners are not serialized: an Instantiate'd copy starts with none, as in Unity.
        [NonSerialized] List<UnityAction> calls;

        public void AddListener(UnityAction call) { (calls ?? (calls = new List<UnityAction>())).Add(call); }

        public void Invoke()
        {
            if (calls == null) return;
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }
}
