/*
 * Base for bindable objects: OnPropertyChanged tells subscribed views that the named property
 * changed, and does nothing when none subscribed.
 */
using System.ComponentModel;

namespace Turnierverwaltung.BaseClasses
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
