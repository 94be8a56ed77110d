// Stands in for Xceed.Wpf.Toolkit.WatermarkPasswordBox: a WatermarkTextBox whose typed characters go to
// Password while Text shows only PasswordChar for each of them.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Xceed.Wpf.Toolkit
{
    public class WatermarkPasswordBox : WatermarkTextBox
    {
        public static readonly DependencyProperty PasswordProperty =
            DependencyProperty.Register(nameof(Password), typeof(string), typeof(WatermarkPasswordBox),
                new FrameworkPropertyMetadata(string.Empty, (d, e) => ((WatermarkPasswordBox)d).ShowMask()));

        /// <summary>
        /// Fixed in this stub. Xceed's WatermarkPasswordBox has a settable PasswordChar dependency
        /// property, and a SecurePassword next to Password.
        /// </summary>
        const char PasswordChar = '\u25CF';

        bool masking;

        public WatermarkPasswordBox()
        {
            IsUndoEnabled = false;
            AllowDrop = false;
            CommandManager.AddPreviewExecutedHandler(this, OnPreviewCommand);
        }

        public string Password
        {
            get { return (string)GetValue(PasswordProperty); }
            set { SetValue(PasswordProperty, value ?? string.Empty); }
        }

        // Puts input in place of the selection, as a TextBox would, but into Password.
        void Replace(string input)
        {
            if (IsReadOnly)
            {
                return;
            }
            int start = SelectionStart;
            Password = Password.Remove(start, SelectionLength).Insert(start, input);
            CaretIndex = start + input.Length;
        }

        void ShowMask()
        {
            masking = true;
            Text = new string(PasswordChar, Password.Length);
            masking = false;
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            if (e.Text.Length > 0 && !char.IsControl(e.Text[0]))
            {
                Replace(e.Text);
            }
            e.Handled = true;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                Replace(" ");
                e.Handled = true;
            }
            else if ((e.Key == Key.Back || e.Key == Key.Delete) && !IsReadOnly)
            {
                int start = SelectionStart;
                int length = SelectionLength;
                if (length == 0)
                {
                    if (e.Key == Key.Back && start > 0)
                    {
                        start--;
                        length = 1;
                    }
                    else if (e.Key == Key.Delete && start < Password.Length)
                    {
                        length = 1;
                    }
                }
                Password = Password.Remove(start, length);
                CaretIndex = start;
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        // A password is never copied or cut out of the box; pasted text goes into Password.
        void OnPreviewCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
            {
                e.Handled = true;
            }
            else if (e.Command == ApplicationCommands.Paste)
            {
                Replace(Clipboard.GetText());
                e.Handled = true;
            }
        }

        // Text set from code (e.g. cleared) becomes the password.
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            if (!masking)
            {
                Password = Text;
                ShowMask();
            }
            base.OnTextChanged(e);
        }
    }
}
