using engineeringTool.BusinessL;
using engineeringTool.Models;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shell;

namespace engineeringTool.CommonControls
{
    /// <summary>
    /// Base window of every view. It draws its own header (title, minimize, maximize and close
    /// buttons, CustomWindowTemplate.xaml) in place of the system caption. The close button is the
    /// template part named FixStrings.WindowCloseString, which views look up to disable it while
    /// they work. Closing from it sets Uid to CLOSINGFROMHEAD, the value the main window's Closing
    /// handler checks before it asks to save.
    /// </summary>
    public class CustomWindow : Window
    {
        private static ControlTemplate customWindowTemplate;

        public CustomWindow()
        {
            if (customWindowTemplate == null)
            {
                ResourceDictionary dictionary = (ResourceDictionary)Application.LoadComponent(new Uri("/engineeringTool;component/src/CommonControls/CustomWindowTemplate.xaml", UriKind.Relative));
                customWindowTemplate = (ControlTemplate)dictionary["CustomWindowTemplate"];
            }
            Template = customWindowTemplate;

            // The header is the caption: it moves the window, and a double click maximizes it.
            WindowChrome.SetWindowChrome(this, new WindowChrome
            {
                CaptionHeight = 30,
                GlassFrameThickness = new Thickness(0),
                ResizeBorderThickness = new Thickness(5),
                UseAeroCaptionButtons = false
            });
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            Button closeButton = GetTemplateChild(FixStrings.WindowCloseString) as Button;
            if (closeButton != null)
            {
                closeButton.ToolTip = FixStrings.CloseTooltipString;
                closeButton.Click += CloseButton_Click;
            }

            Button minimizeButton = GetTemplateChild("PART_MINIMIZE") as Button;
            if (minimizeButton != null)
            {
                minimizeButton.Click += (sender, e) => WindowState = WindowState.Minimized;
            }

            Button maximizeButton = GetTemplateChild("PART_MAXIMIZE") as Button;
            if (maximizeButton != null)
            {
                maximizeButton.Click += (sender, e) => WindowState = WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Uid = WindowConfirmation.CLOSINGFROMHEAD.ToString();
            Close();
        }
    }
}
