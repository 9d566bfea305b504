// Stand-in for the localization package's LocalizationSettings: fixed locales, initialization done at once.
using System.Runtime.CompilerServices;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.Localization.Settings
{
    public class LocalizationSettings
    {
        private static readonly LocalizationSettings s_instance = new LocalizationSettings();
        private static readonly LocalesProvider s_locales = new LocalesProvider();
        private static readonly LocalizedStringDatabase s_strings = new LocalizedStringDatabase();
        private static Locale s_selected = s_locales.GetLocale("en");

        private LocalizationSettings()
        {
        }

#pragma warning disable CA2255 // the hooks are set when the stand-in assembly loads
        [ModuleInitializer]
#pragma warning restore CA2255
        internal static void Hook()
        {
            EngineHooks.WorldReset += () => s_selected = s_locales.GetLocale("en");
        }

        public static LocalizationSettings Instance { get { return s_instance; } }
        public static ILocalesProvider AvailableLocales { get { return s_locales; } }
        public static LocalizedStringDatabase StringDatabase { get { return s_strings; } }

        /// <summary>The language in use: English until the game selects one.</summary>
        public static Locale SelectedLocale
        {
            get { return s_selected; }
            // Only stores the locale; the package also raises SelectedLocaleChanged.
            set { s_selected = value; }
        }

        public static AsyncOperationHandle<LocalizationSettings> InitializationOperation
        {
            // A default handle whose IsDone is always true; the package's initialization completes
            // asynchronously.
            get { return new AsyncOperationHandle<LocalizationSettings>(); }
        }

        public AsyncOperationHandle<LocalizationSettings> GetInitializationOperation()
        {
            return new AsyncOperationHandle<LocalizationSettings>();
        }
    }
}
