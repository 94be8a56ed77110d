using engineeringTool.Views;
using log4net;
using System;
using System.Diagnostics;

namespace engineeringTool.BusinessL
{
    /// <summary>
    /// Trace listener of the main window. Every trace line (EtLogs) is written to the log file
    /// through log4net; lines starting with FixStrings.TraceErrorString as errors. Lines of the
    /// category FixStrings.LOG_IN_FILE_AND_WINDOW are also shown in the main window's busy message.
    /// </summary>
    public class ActionListeners : TraceListener
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ActionListeners));

        private readonly EngineeringToolView engineeringToolView;

        public ActionListeners(EngineeringToolView engineeringToolView)
        {
            this.engineeringToolView = engineeringToolView;
        }

        public override void Write(string message)
        {
            WriteToFile(message);
        }

        public override void WriteLine(string message)
        {
            WriteToFile(message);
        }

        public override void WriteLine(string message, string category)
        {
            WriteToFile(message);
            if (category == FixStrings.LOG_IN_FILE_AND_WINDOW && engineeringToolView != null)
            {
                // BeginInvoke: a worker thread that writes a line never waits for the UI thread.
                engineeringToolView.Dispatcher.BeginInvoke(new Action(() => engineeringToolView.SetBusyIndicatorOnlyMessage(message)));
            }
        }

        private static void WriteToFile(string message)
        {
            if (message != null && message.StartsWith(FixStrings.TraceErrorString))
            {
                log.Error(message);
            }
            else
            {
                log.Info(message);
            }
        }
    }
}
