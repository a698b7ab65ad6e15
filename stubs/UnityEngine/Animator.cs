// Stand-in for Unity's Animator: plain; it keeps the state last played or triggered and when that began (a state lasts 1 s).
// No clips: a state may carry events (a time in seconds and a method), which it calls on its own GameObject as a clip's animation events do.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime;
        public bool IsName(string name) { return state == name; }
    }

    public class Animator : Behaviour
    {
        internal static readonly List<Animator> withEvents = new List<Animator>();

        public float speed = 1;
        /// <summary>Stand-in only (a controller's entry state): run from the start each time the Animator is enabled; "" for none.</summary>
        public string defaultState = "";
        [SerializeField] string state = "";
        [SerializeField] float startTime;
        readonly List<KeyValuePair<string, KeyValuePair<float, string>>> events = new List<KeyValuePair<string, KeyValuePair<float, string>>>();
        float passed;
        internal bool running;

        /// <summary>Stand-in only (a clip's animation event): when stateName's time passes time, methodName is sent to this GameObject.</summary>
        public void AddEvent(string stateName, float time, string methodName)
        {
            events.Add(new KeyValuePair<string, KeyValuePair<float, string>>(stateName, new KeyValuePair<float, string>(time, methodName)));
            if (!withEvents.Contains(this)) withEvents.Add(this);
        }

        // Play(state) keeps running a state that is already playing, as in Unity; a given normalizedTime restarts it there.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (stateName == state) return;
                normalizedTime = 0;
            }
            state = stateName;
            startTime = Time.time - normalizedTime / (speed != 0 ? speed : 1);
            passed = normalizedTime;
        }

        // No transitions are rebuilt: the trigger's name becomes the state.
        public void SetTrigger(string name) { Play(name, -1, 0); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { state = state, normalizedTime = (Time.time - startTime) * speed };
        }

        // Each frame after Update: an enabled Animator restarts its default state, and a running one calls the events its state's time passed.
        internal static void Animate()
        {
            foreach (Animator a in withEvents.ToArray())
            {
                if (a.destroyed) { withEvents.Remove(a); continue; }
                bool on = a.enabledField && a.go.activeInHierarchy && World.InLoadedScene(a.go);
                if (on && !a.running && a.defaultState != "") a.Play(a.defaultState, -1, 0);
                a.running = on;
                float now = (Time.time - a.startTime) * a.speed, from = a.passed;
                a.passed = now;
                if (!on) continue;
                foreach (var e in a.events)
                    if (e.Key == a.state && e.Value.Key > from && e.Value.Key <= now) a.go.SendMessage(e.Value.Value, SendMessageOptions.DontRequireReceiver);
            }
        }

        public override string Describe()
        {
            return "anim " + (state == "" ? "-" : state) + (enabled ? "" : " off");
        }
    }
}
