// Placeholder of the UIElements namespace: the code imports it and uses none of it.
namespace UnityEngine.UIElements
{
    internal static class UIElementsNamespacePlaceholder
    {
    }
}
