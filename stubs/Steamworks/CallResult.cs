// Replacement for Steamworks.NET's CallResult<T>: receives the result of the one call it was last Set on, during SteamAPI.RunCallbacks.
namespace Steamworks
{
    public sealed class CallResult<T> where T : struct
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        private SteamAPICall_t m_hAPICall;

        public CallResult()
        {
        }

        /// <summary>Waits for hAPICall; a call set before and not yet delivered is dropped.</summary>
        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func)
        {
            if (m_hAPICall.m_SteamAPICall != 0)
                SteamAPI.s_callResults.Remove(m_hAPICall.m_SteamAPICall);
            m_hAPICall = hAPICall;
            if (hAPICall.m_SteamAPICall == 0)
                return;
            SteamAPI.s_callResults[hAPICall.m_SteamAPICall] = data =>
            {
                m_hAPICall = default;
                func((T)data, false);
            };
        }
    }
}
