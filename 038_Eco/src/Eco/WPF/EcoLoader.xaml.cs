/*
 * Holds one replaceable IEcoServiceProvider and announces changes to it, so that bindings to
 * Provider refresh when the provider is swapped.
 */
using System.ComponentModel;
using Eco.ObjectRepresentation;

namespace Eco.WPF
{
    //Replaces EcoServiceProvider in some places when binding only one service
    public class EcoServiceProviderReference : INotifyPropertyChanged
    {
        public EcoServiceProviderReference()
        {
        }

        private IEcoServiceProvider _provider;
        public IEcoServiceProvider Provider
        {
            get { return _provider; }
            set
            {
                // Compares by reference, so assigning the same provider again raises no
                // PropertyChanged.
                if (value != this._provider)
                {
                    this._provider = value;
                    if (this.PropertyChanged != null)
                        this.PropertyChanged(this, new PropertyChangedEventArgs("Provider"));
                }
            }
        }


        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
