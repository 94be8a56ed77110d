using engineeringTool.CommonControls;
using engineeringTool.Entities;
using engineeringTool.Models;
using engineeringTool.Properties;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System.IO.BACnet;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Xceed.Wpf.AvalonDock.Layout;
using TextBox = System.Windows.Controls.TextBox;

namespace engineeringTool.Views
{
    /// <summary>
    /// Interaction logic for EngineeringToolView.xaml
    /// </summary>

    //Main Windows View


    public partial class EngineeringToolView : CustomWindow
    {
        /// <summary>
        /// The named mutex is visible to every process in the same session and is created when this
        /// type is first used. If another process already holds it, this thread does not own it.
        /// The static field keeps it alive, and only the thread that owns it can release it.
        /// </summary>
        /// <summary>
        /// Guards against a second running window: the constructor takes it without waiting, and if
        /// that fails it closes and creates nothing else.
        /// </summary>
        static System.Threading.Mutex singleton = new System.Threading.Mutex(true, "engineeringTool");
        /// <summary>
        /// The logger is named after the declaring type, so this line stays correct if copied into
        /// another class.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Because it is static, one lock object is shared by every instance of this window.
        /// </summary>
        private readonly static object locker = new object();
    }
}
