// Stands in for WPF's System.Windows.Application in the test output only (see Window.cs). DeviceService and
// ContainerService show their retry prompt through Application.Current.Dispatcher in the same method as their
// success path, and Mono cannot compile that method when the type is missing. A test has no application:
// Current is null, so the prompt branch ends in a NullReferenceException that those services catch and log.
namespace System.Windows
{
    public class Application
    {
        public static Application Current
        {
            get { return null; }
        }
    }
}
