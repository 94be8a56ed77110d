/*
 * Shows the mapping's save state on the main window as a coloured status image in an ellipse, and
 * keeps the window's IsSave flag in step with it. The three SaveIndicator methods each pass one
 * MappingSave value to BindMappingStatusImage, which does all the work on the WPF UI thread. That
 * lets callers on any thread update the indicator.
 */
using engineeringTool.BusinessL;
using engineeringTool.Models;
using engineeringTool.Services;
using engineeringTool.Views;
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace engineeringTool.Mapping
{
    public class MappingSaveIndicator
    {
        /// <summary>
        /// This method bind "SAVED" status image and change the boolean value
        ///     isSaved: True
        /// </summary>
        public static void SaveIndicatorGreen()
        {
            BindMappingStatusImage(MappingSave.SAVED);
        }

        /// <summary>
        /// This method bind "UNSAVED" status image and change the boolean value
        ///     isSaved: False
        /// </summary>
        public static void SaveIndicatorRed()
        {
            BindMappingStatusImage(MappingSave.UNSAVED);
        }

        /// <summary>
        /// This method hide the mapped image and change the boolean value
        ///     isSaved: True
        /// </summary>
        public static void SaveIndicatorNone()
        {
            BindMappingStatusImage(MappingSave.NONE);
        }

        /// <summary>
        /// This method decide the status of image like: SAVED or UNSAVED or NONE
        /// </summary>
        /// <param name="status"></param>
        public static void BindMappingStatusImage(MappingSave status)
        {
            // Dispatcher.Invoke runs the delegate on the UI thread and blocks the caller until it
            // finishes, so the indicator and IsSave are updated when this method returns.
            // Background priority lets pending higher-priority dispatcher work run first.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate
            {
                try
                {
                    EngineeringToolView engineeringToolView = WindowControlService.GetMainWindow();
                    // If the main window is not available yet, nothing is changed and only an
                    // informational message is logged.
                    if (engineeringToolView != null)
                    {
                        byte[] decodedBitsOfImage = null;
                        string encodedBaseString = string.Empty;
                        BitmapImage bitmapImage = new BitmapImage();
                        // A BitmapImage's source must be set between BeginInit and EndInit, and
                        // EndInit then decodes the stream.
                        bitmapImage.BeginInit();
                        if (status == MappingSave.SAVED)
                        {
                            engineeringToolView.EllipseSaveUnsaveMapping.Visibility = System.Windows.Visibility.Visible;
                            encodedBaseString = Utilities.Green64BitsImage();
                            decodedBitsOfImage = Convert.FromBase64String(encodedBaseString);
                            bitmapImage.StreamSource = new MemoryStream(decodedBitsOfImage);
                            bitmapImage.EndInit();
                            engineeringToolView.ImageBrushMappingStatus.ImageSource = bitmapImage;
                            // IsSave is set in the same step as the image, so the window's flag
                            // matches the green indicator being shown.
                            engineeringToolView.IsSave = true;
                        }
                        else if (status == MappingSave.UNSAVED)
                        {
                            engineeringToolView.EllipseSaveUnsaveMapping.Visibility = System.Windows.Visibility.Visible;
                            encodedBaseString = Utilities.Red64BitsImage();
                            decodedBitsOfImage = Convert.FromBase64String(encodedBaseString);
                            bitmapImage.StreamSource = new MemoryStream(decodedBitsOfImage);
                            bitmapImage.EndInit();
                            engineeringToolView.ImageBrushMappingStatus.ImageSource = bitmapImage;
                            engineeringToolView.IsSave = false;
                        }
                        else
                        {
                            // Only the ellipse is hidden, so the brush keeps its previous image
                            // but it is not visible. IsSave is still set true, so the flag is
                            // treated as it is for SAVED.
                            engineeringToolView.EllipseSaveUnsaveMapping.Visibility = System.Windows.Visibility.Hidden;
                            engineeringToolView.IsSave = true;
                        }
                    }
                    else
                    {
                        LoggingService.Information("Create a window control instance first.", true);
                    }
                }
                catch (Exception ex)
                {
                    // Failures such as an invalid Base64 string are logged and not rethrown to the
                    // caller.
                    LoggingService.Error(ex);
                }
            }));
        }
    }
}
