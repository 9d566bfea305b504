// Stand-in for the localization package's LocalesProvider: the locales the game maps (en, de, it, es, zh-Hans).
using System.Collections.Generic;

namespace UnityEngine.Localization.Settings
{
    internal class LocalesProvider : ILocalesProvider
    {
        private readonly List<Locale> _locales = new List<Locale>
        {
            new Locale("en", "English"),
            new Locale("de", "German"),
            new Locale("it", "Italian"),
            new Locale("es", "Spanish"),
            new Locale("zh-Hans", "Chinese (Simplified)")
        };

        public Locale GetLocale(string code)
        {
            foreach (Locale locale in _locales)
            {
                if (locale.Identifier.Code == code) return locale;
            }
            return null;
        }
    }
}
