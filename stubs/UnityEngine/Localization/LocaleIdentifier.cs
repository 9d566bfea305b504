// Stand-in for the localization package's LocaleIdentifier: a locale code such as "en" or "zh-Hans".
namespace UnityEngine.Localization
{
    public struct LocaleIdentifier
    {
        public LocaleIdentifier(string code) { Code = code; }

        public string Code { get; }

        public override string ToString()
        {
            return Code;
        }
    }
}
