// Stands in for Xceed.Wpf.AvalonDock.Layout.LayoutContent: a titled piece of content that the DockingManager
// marks active (IsActive, IsActiveChanged) while the user works in it.
using System;
using System.Windows.Markup;

namespace Xceed.Wpf.AvalonDock.Layout
{
    [ContentProperty(nameof(Content))]
    public abstract class LayoutContent : LayoutElement
    {
        string title;
        object content;
        bool isActive;

        public event EventHandler IsActiveChanged;

        public string Title
        {
            get { return title; }
            set
            {
                if (title != value)
                {
                    title = value;
                    RaisePropertyChanged(nameof(Title));
                }
            }
        }

        public object Content
        {
            get { return content; }
            set
            {
                if (content != value)
                {
                    content = value;
                    RaisePropertyChanged(nameof(Content));
                }
            }
        }

        public bool IsActive
        {
            get { return isActive; }
            set
            {
                if (isActive != value)
                {
                    isActive = value;
                    RaisePropertyChanged(nameof(IsActive));
                    IsActiveChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
    }
}
