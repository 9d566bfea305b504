// Placeholders for namespaces the scripts import without using a member (Rendering, Assertions, Jobs, Collections).
namespace UnityEngine.Rendering
{
    internal static class RenderingNamespacePlaceholder { }
}

namespace UnityEngine.Assertions
{
    internal static class AssertionsNamespacePlaceholder { }
}

namespace Unity.Jobs
{
    internal static class JobsNamespacePlaceholder { }
}

namespace Unity.Collections
{
    internal static class CollectionsNamespacePlaceholder { }
}
