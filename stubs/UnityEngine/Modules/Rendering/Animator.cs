// Stand-in for UnityEngine's Animator: remembers the last state played and the speed; plays
// nothing and sends no animation events. lastState is stand-in-only (read back by tests/host).
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public string lastState { get; private set; }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { lastState = stateName; }
        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = float.NegativeInfinity) { lastState = stateName; }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) { lastState = stateName; }
        public void Rebind() { lastState = null; }
    }
}
