using engineeringTool.Controls;
using log4net;
using Newtonsoft.Json;
using System;
using System.Runtime.CompilerServices;
using System.Windows;

namespace engineeringTool
{
    /// <summary>
    /// Writes errors and information to the log4net log the main window hands over in Init, and
    /// shows them in a CustomMessageBox when showMessageBox is set. Exceptions are logged with their
    /// stack trace; other objects (responses, mappings) as JSON. No field or logging path names a
    /// WPF type, so the class also works where WPF is missing (tests under Mono).
    /// </summary>
    public static class LoggingService
    {
        private static ILog logger = LogManager.GetLogger(typeof(LoggingService));

        // A Window; kept as object so that loading the class does not load WPF.
        private static object ownerWindow;

        public static void Init(Window owner, ILog log)
        {
            ownerWindow = owner;
            if (log != null)
            {
                logger = log;
            }
        }

        public static void Error(object error, bool showMessageBox = false)
        {
            Exception exception = error as Exception;
            string text = exception != null ? exception.Message : Describe(error);
            if (exception != null)
            {
                logger.Error(text, exception);
            }
            else
            {
                logger.Error(text);
            }

            if (showMessageBox)
            {
                ShowMessageBox(MessageBoxType.Error, text);
            }
        }

        public static void Information(object information, bool showMessageBox = false)
        {
            string text = Describe(information);
            logger.Info(text);

            if (showMessageBox)
            {
                ShowMessageBox(MessageBoxType.Information, text);
            }
        }

        /// <summary>
        /// The text is already in the log; a box that cannot be shown (no UI, as in tests) is
        /// only logged and does not fail the caller.
        /// </summary>
        private static void ShowMessageBox(MessageBoxType type, string text)
        {
            try
            {
                ShowCustomMessageBox(type, text);
            }
            catch (Exception exception)
            {
                logger.Warn("Message box not shown: " + exception.Message);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ShowCustomMessageBox(MessageBoxType type, string text)
        {
            CustomMessageBox.Show(type.ToString(), text, MessageBoxButton.OK, type == MessageBoxType.Error ? MessageBoxImage.Error : MessageBoxImage.Information, ownerWindow as Window);
        }

        private static string Describe(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            if (value is string)
            {
                return (string)value;
            }
            try
            {
                return JsonConvert.SerializeObject(value, new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
            }
            catch (Exception)
            {
                return value.ToString();
            }
        }
    }
}
