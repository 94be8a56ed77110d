// Stands in for WPF's PresentationFramework assembly in the test output only, so that Mono can load
// the program's classes that keep the main window in a field (TrendClient and TrendOnUI hold an
// EngineeringToolView). Mono has no WPF: without an assembly of that name, loading such a class fails
// with a TypeLoadException even when the method called never touches the window. Only what loading
// the main window's type needs is here (its base type and the XAML connector interface it
// implements); anything that really uses WPF still cannot run in a test.
namespace System.Windows
{
    public class Window
    {
    }
}

namespace System.Windows.Markup
{
    public interface IStyleConnector
    {
        void Connect(int connectionId, object target);
    }
}
