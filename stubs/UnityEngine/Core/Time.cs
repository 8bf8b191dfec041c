// Stand-in for UnityEngine's Time and the yield instructions of coroutines. PlayerLoop moves
// the clocks: every frame is Time.fixedDeltaTime long, so runs repeat exactly.
using System;
using System.Collections;

namespace UnityEngine
{
    public static class Time
    {
        internal static double scaled, fixedClock, real;
        internal static float frameDelta, realDelta;
        internal static bool inFixedUpdate;
        public static float time { get { return (float)(inFixedUpdate ? fixedClock : scaled); } }
        public static float fixedTime { get { return (float)fixedClock; } }
        public static float deltaTime { get { return inFixedUpdate ? fixedDeltaTime : frameDelta; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float unscaledDeltaTime { get { return realDelta; } }
        public static float realtimeSinceStartup { get { return (float)real; } }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    // Finished by the stand-in that started it (scene loading, resources) through Complete().
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        public float progress { get; internal set; }
        /// <summary>
        /// Complete ignores this flag; in Unity false keeps isDone false and progress at 0.9.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// Handlers added after Complete has run are never called here, while Unity calls such a
        /// handler at once when the operation is already done.
        /// </summary>
        public event Action<AsyncOperation> completed;
        internal void Complete()
        {
            if (isDone) return;
            isDone = true;
            progress = 1f;
            if (completed != null) completed(this);
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal object wait;
        internal int waitFrame;
        internal double until;
        internal bool done;
        internal Coroutine waiter;
    }
}
