// Stand-in for the localization package's LocalizedStringDatabase: the string tables are not here, so a lookup gives the key.
namespace UnityEngine.Localization.Settings
{
    public class LocalizedStringDatabase
    {
        internal LocalizedStringDatabase()
        {
        }

        public string GetLocalizedString(string tableReference, string tableEntryReference)
        {
            return tableEntryReference;
        }
    }
}
