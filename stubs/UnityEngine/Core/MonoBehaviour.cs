// Stand-in for the engine's MonoBehaviour: the script base whose messages the loop calls, and the coroutine host.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_started;
        internal bool m_startQueued;
        internal bool m_enabledInWorld;     // OnEnable has run and OnDisable not yet
        internal Messages m_messages;
        internal List<Coroutine> m_routines;

        /// <summary>Runs the routine up to its first yield now, then on the frame loop after Update.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine) => EngineLoop.StopCoroutine(routine);

        internal override void OnEnabledChanged() => EngineLoop.EnabledChanged(this);
    }
}
