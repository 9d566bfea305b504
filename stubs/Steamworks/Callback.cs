// Replacement for Steamworks.NET's Callback<T>: receives every broadcast of type T during SteamAPI.RunCallbacks.
namespace Steamworks
{
    public sealed class Callback<T> where T : struct
    {
        public delegate void DispatchDelegate(T param);

        private Callback()
        {
        }

        public static Callback<T> Create(DispatchDelegate func)
        {
            SteamAPI.s_callbacks.Add((typeof(T), data => func((T)data)));
            return new Callback<T>();
        }
    }
}
