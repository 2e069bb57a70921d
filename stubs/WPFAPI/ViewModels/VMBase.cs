// Stand-in for the maker's WPF helper library Welvidor.WPFAPI: the view models' base.
using System.ComponentModel;

namespace Welvidor.WPFAPI.ViewModels
{
    /// <summary>
    /// Base of the view models: raises PropertyChanged so bound views follow the values.
    /// </summary>
    public class VMBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
