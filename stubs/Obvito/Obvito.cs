// Replacement for the Obvito library: only its namespace, which the scripts import and use nothing from.
namespace Obvito
{
    internal static class ObvitoNamespacePlaceholder
    {
    }
}
