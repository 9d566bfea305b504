// Stand-in for the engine's yield instructions: YieldInstruction, Coroutine, WaitForSeconds, AsyncOperation.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    /// <summary>A running routine: a stack of iterators (nested ones on top) and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_host;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        internal int m_resumeFrame;
        internal double m_wakeTime = double.NegativeInfinity;
        internal AsyncOperation m_waitOperation;
        internal Coroutine m_waitRoutine;

        internal Coroutine(MonoBehaviour host, IEnumerator routine)
        {
            m_host = host;
            m_stack.Push(routine);
        }
    }

    /// <summary>Waits the given scaled seconds.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    /// <summary>A scene load or unload that completes at the end of the next frame.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_isDone;

        public bool isDone => m_isDone;
    }
}
