/*
 * Shows a message next to a control as red text in a popup. ShowValidationPopup anchors a new
 * Popup to the given element and opens it. It sets StaysOpen to false, so WPF closes the popup on
 * a click outside it. It returns false in every case.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

namespace engineeringTool.CommonProperties
{
    public class PropertiesValidationCall
    {
        private static PropertiesValidationCall singleInstance;
        public static PropertiesValidationCall GetInstance()
        {
            if (singleInstance == null)
            {
                singleInstance = new PropertiesValidationCall();
            }
            return singleInstance;
        }

        public Boolean ShowValidationPopup(UIElement control,string message)
        {
            var popup = new Popup();
            var error = new TextBlock();
            popup.PlacementTarget = control;
            error.Text = message;
            error.Background =Brushes.Red;
            popup.Child = error;
            popup.IsOpen = true;
            popup.StaysOpen = false;
            return false;
        }

    }
}
