// Stand-in for the localization package's Locale: one of the languages the game offers.
namespace UnityEngine.Localization
{
    public class Locale
    {
        internal Locale(string code, string name)
        {
            Identifier = new LocaleIdentifier(code);
            LocaleName = name + " (" + code + ")";
        }

        public LocaleIdentifier Identifier { get; }
        public string LocaleName { get; }

        public override string ToString()
        {
            return LocaleName;
        }
    }
}
