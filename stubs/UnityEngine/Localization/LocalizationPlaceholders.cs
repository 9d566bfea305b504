// Placeholders of the localization Tables and SmartFormat namespaces: the code imports them and uses none of it.
namespace UnityEngine.Localization.Tables
{
    internal static class LocalizationTablesNamespacePlaceholder
    {
    }
}

namespace UnityEngine.Localization.SmartFormat
{
    internal static class LocalizationSmartFormatNamespacePlaceholder
    {
    }
}
