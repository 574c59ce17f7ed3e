// Stand-in for the Unity engine's Behaviour, MonoBehaviour (invokes, coroutines), yield instructions, ScriptableObject and the inspector attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A component that can be switched off; a disabled behaviour gets no Start or Update.
    /// </summary>
    public class Behaviour : Component
    {
        private bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    if (awoken && !destroyed && gameObject.inScene && gameObject.activeInHierarchy)
                    {
                        EngineHost.Send(this, value ? "OnEnable" : "OnDisable");
                    }
                }
            }
        }

        public bool isActiveAndEnabled => m_Enabled && gameObject.activeInHierarchy;
    }

    /// <summary>
    /// A script. Its messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy,
    /// OnTrigger*2D) are found by name, private ones included. Invokes keep running while the
    /// object is inactive, coroutines stop when it is deactivated; both end when it is destroyed.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;

        public void Invoke(string methodName, float time) => EngineHost.AddInvoke(this, methodName, time, 0f);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            EngineHost.AddInvoke(this, methodName, time, repeatRate);

        public void CancelInvoke() => EngineHost.invokes.RemoveAll(i => ReferenceEquals(i.owner, this));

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
    /// A running routine. Yields: null (next frame), WaitForSeconds, WaitForEndOfFrame or a
    /// nested IEnumerator (run to its end first). An exception ends it and is logged.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitingFor;
        private double until;
        private int resumeFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready(bool endOfFrame) =>
            !done && Time.frameCount >= resumeFrame && (waitingFor is WaitForEndOfFrame) == endOfFrame
            && (!(waitingFor is WaitForSeconds) || Time.Reached(until));

        internal void Advance()
        {
            while (!done)
            {
                if (stack.Count == 0)
                {
                    done = true;
                    return;
                }
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                waitingFor = top.Current;
                if (waitingFor is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                resumeFrame = Time.frameCount + 1;
                if (waitingFor is WaitForSeconds wait)
                {
                    until = Time.now + wait.seconds;
                }
                else if (waitingFor is WaitForEndOfFrame && EngineHost.inFrame && !EngineHost.inEndOfFrame)
                {
                    resumeFrame = Time.frameCount;
                }
                return;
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
