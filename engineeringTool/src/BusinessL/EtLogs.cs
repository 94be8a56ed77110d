using engineeringTool.Models;

namespace engineeringTool.BusinessL
{
    /// <summary>
    /// The program's trace log. Lines go to System.Diagnostics.Trace, so every registered listener
    /// gets them; the main window registers ActionListeners, which writes them to the log file.
    /// </summary>
    public static class EtLogs
    {
        public static void WriteLine(string message)
        {
            System.Diagnostics.Trace.WriteLine(message);
        }

        /// <summary>
        /// category says where the line goes: FixStrings.LOG_IN_FILE or LOG_IN_FILE_AND_WINDOW.
        /// </summary>
        public static void WriteLine(string message, string category)
        {
            System.Diagnostics.Trace.WriteLine(message, category);
        }

        /// <summary>
        /// Writes the line only when printLogs is PrintLogs.YES as text.
        /// </summary>
        public static void WriteLinePrintLog(string message, string printLogs)
        {
            if (printLogs == PrintLogs.YES.ToString())
            {
                System.Diagnostics.Trace.WriteLine(message);
            }
        }
    }
}
