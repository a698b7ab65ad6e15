// Stand-in for Unity's Animator: plain; it keeps the state last played or triggered and when that began (a state lasts 1 s). No clips, no events.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime;
        public float length { get { return 1; } }
        public bool IsName(string name) { return state == name; }
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        [SerializeField] string state = "";
        [SerializeField] float startTime;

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
        }

        // No transitions are rebuilt: the trigger's name becomes the state.
        public void SetTrigger(string name) { Play(name, -1, 0); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { state = state, normalizedTime = (Time.time - startTime) * speed };
        }

        public override string Describe()
        {
            return "anim " + (state == "" ? "-" : state) + (enabled ? "" : " off");
        }
    }
}
