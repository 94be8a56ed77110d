// Stands in for the namespaces Xceed.Wpf.Toolkit.Core.Utilities and Xceed.Wpf.AvalonDock.Layout.Serialization.
// The program names them in `using` directives but uses nothing from them; a marker type makes each exist.
namespace Xceed.Wpf.Toolkit.Core.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Xceed.Wpf.AvalonDock.Layout.Serialization
{
    internal static class NamespaceMarker
    {
    }
}
