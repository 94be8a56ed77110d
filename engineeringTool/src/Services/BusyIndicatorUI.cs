/*
 * Shows and hides a toolkit BusyIndicator and sets its message text. Every change runs on the
 * application's UI dispatcher, so callers on background threads can use these methods. InitControl
 * stores one indicator and one message TextBlock in static fields, and it must run before
 * SetBusyIndicatorMessage(string) or CloseBusyIndicator(), which use those stored controls. The
 * other overloads take their controls as arguments instead. Any exception from the dispatch is
 * logged and not rethrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Xceed.Wpf.Toolkit;

namespace engineeringTool.Services
{
    public class BusyIndicatorUI
    {
        /// <summary>
        /// Null until InitControl assigns it; the overloads without a control argument read this
        /// field and the message field below.
        /// </summary>
        static BusyIndicator busyIndicator = null;
        static TextBlock busyMessageBox = null;

        public static void InitControl(BusyIndicator busyIndicatorControl, TextBlock busyMessageBoxControl)
        {
            busyIndicator = busyIndicatorControl;
            busyMessageBox = busyMessageBoxControl;
        }

        public static void SetBusyIndicatorMessage(string message)
        {
            try
            {
                // Dispatcher.Invoke blocks the calling thread until the delegate has run on the UI
                // thread, so the indicator is already showing when this method returns.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                {
                    busyIndicator.IsBusy = true;
                    // A null or empty message falls back to the PLEASE_WAIT resource. For example,
                    // "" shows PLEASE_WAIT and "Saving" shows "Saving".
                    busyMessageBox.Text = message != null ? message.Length > 0 ? message : Properties.Resources.PLEASE_WAIT : Properties.Resources.PLEASE_WAIT;
                }));
            }
            catch (Exception ex)
            {
                // Invoke rethrows exceptions raised inside the delegate, so those are logged here
                // too.
                LoggingService.Error(ex);
            }

        }

        public static void SetBusyIndicatorMessage(BusyIndicator busyLoader, TextBlock messageBox, string message)
        {
            try
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                {
                    busyLoader.IsBusy = true;
                    messageBox.Text = message != null ? message.Length > 0 ? message : Properties.Resources.PLEASE_WAIT : Properties.Resources.PLEASE_WAIT;
                }));
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }

        }


        public static void SetBusyIndicatorMessageWithAbort(BusyIndicator busyLoader, TextBlock messageBox, Button btnAbortProcess, string message = null)
        {
            try
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                {
                    busyLoader.IsBusy = true;
                    // Unlike the other setters, this one also shows the abort button.
                    // CloseBusyIndicator only clears IsBusy and does not hide the button.
                    btnAbortProcess.Visibility = Visibility.Visible;
                    if (!string.IsNullOrEmpty(message))
                    {
                        messageBox.Text = message;
                    }
                    else
                    {
                        // The fallback text here comes from FixStrings.PleaseWaitString, not from
                        // the PLEASE_WAIT resource that the other setters use.
                        messageBox.Text = BusinessL.FixStrings.PleaseWaitString;
                    }
                }));
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
        }


        public static void CloseBusyIndicator(BusyIndicator busyLoader)
        {
            try
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                {
                    busyLoader.IsBusy = false;
                }));
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }

        }

        public static void CloseBusyIndicator()
        {
            try
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                {
                    // Acts on the indicator stored by InitControl.
                    busyIndicator.IsBusy = false;
                }));
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
        }


    }
}
