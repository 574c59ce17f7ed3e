// Stand-in for the Unity engine's Behaviour, MonoBehaviour (invokes, coroutines), yield instructions, ScriptableObject and the inspector attributes.
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// A component that can be switched off; a disabled behaviour gets no Start or Update.
    /// </summary>
    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;

        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    /// <summary>
    /// A script. Its messages (Awake, Start, Update, OnTrigger*2D) are found by name, private ones
    /// included. Invokes keep running while the object is inactive, coroutines stop when it is
    /// deactivated; both end when it is destroyed.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;

        public void Invoke(string methodName, float time) => EngineHost.AddInvoke(this, methodName, time, 0f);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            EngineHost.AddInvoke(this, methodName, time, repeatRate);

        public void CancelInvoke(string methodName) =>
            EngineHost.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.name == methodName);

        /// <summary>
        /// Runs the routine at once up to its first yield. On an inactive object it logs an error
        /// and returns null, as Unity does.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.inScene || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            EngineHost.coroutines.Add(co);
            co.Advance();
            return co;
        }

        public void StopAllCoroutines() => EngineHost.coroutines.ForEach(co => co.done |= ReferenceEquals(co.owner, this));
    }

    public class YieldInstruction
    {
    }

    /// <summary>
    /// Waits the given seconds of scaled time (a paused game waits too), at least one frame.
    /// </summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Resumes at the end of the current frame; yielded outside a frame or from the end-of-frame
    /// step itself, at the end of the next frame.
    /// </summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// A running routine. Yields: null (next frame), WaitForSeconds or WaitForEndOfFrame. An
    /// exception ends it and is logged.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        private object waitingFor;
        private double until;
        private int resumeFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready(bool endOfFrame) =>
            !done && Time.frameCount >= resumeFrame && (waitingFor is WaitForEndOfFrame) == endOfFrame
            && (!(waitingFor is WaitForSeconds) || Time.Reached(until));

        internal void Advance()
        {
            try
            {
                done = !routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                done = true;
            }
            if (done)
            {
                return;
            }
            waitingFor = routine.Current;
            resumeFrame = Time.frameCount + 1;
            if (waitingFor is WaitForSeconds wait)
            {
                until = Time.now + wait.seconds;
            }
            else if (waitingFor is WaitForEndOfFrame && EngineHost.inFrame && !EngineHost.inEndOfFrame)
            {
                resumeFrame = Time.frameCount;
            }
        }
    }

    /// <summary>
    /// A data asset; CreateInstance and plain new both work.
    /// </summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    /// <summary>
    /// Marks a non-public field as stored (Instantiate copies it).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }

        public string menuName { get; set; }
    }
}
