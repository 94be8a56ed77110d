using System.ComponentModel;

namespace engineeringTool.Entities
{
    /// <summary>
    /// Base of the entities bound in the views: raises PropertyChanged for the property a setter
    /// names.
    /// </summary>
    public class BaseHandler : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
