// Part of the DOTween replacement: the namespaces DG.Tweening.Core and DG.Tweening.Plugins.Options, which the scripts import and use nothing from.
namespace DG.Tweening.Core
{
    internal static class CoreNamespacePlaceholder
    {
    }
}

namespace DG.Tweening.Plugins.Options
{
    internal static class OptionsNamespacePlaceholder
    {
    }
}
