using BacnetStackTools;
using DAO.Tables;
using engineeringTool.BACnet.BACnetStack;
using engineeringTool.BACnet.BACnetStack.Models;
using engineeringTool.CommonControls;
using engineeringTool.Controls.Helpers;
using engineeringTool.Controls.LocalizationControl;
using engineeringTool.Controls.StatusControl.BACnetError;
using engineeringTool.Controls.StatusControl.Error;
using engineeringTool.DAO.Access.Common;
using engineeringTool.Drive;
using engineeringTool.Entities;
using engineeringTool.Entities.Common;
using engineeringTool.Helpers;
using engineeringTool.JSON;
using engineeringTool.Modbus;
using engineeringTool.Models;
using engineeringTool.Net.Entities.HisSync;
using engineeringTool.Net.Entities.HisSync.Database;
using engineeringTool.Net.HisSync;
using engineeringTool.Net.Protocols.BACnet;
using engineeringTool.Net.Protocols.MSTP;
using engineeringTool.OS;
using engineeringTool.Properties;
using engineeringTool.Security;
using engineeringTool.View.Control.SentinellControl;
using engineeringTool.ViewModels;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Recommissioning.Model.Protocol.Modbus;
using SharpPcap;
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
using Device = engineeringTool.BACnet.BACnetStack.Models.Device;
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
