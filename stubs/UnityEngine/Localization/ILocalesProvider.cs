// Stand-in for the localization package's ILocalesProvider: finds an available locale by code.
namespace UnityEngine.Localization.Settings
{
    public interface ILocalesProvider
    {
        /// <summary>The locale with this code, or null when the game does not offer it.</summary>
        Locale GetLocale(string code);
    }
}
