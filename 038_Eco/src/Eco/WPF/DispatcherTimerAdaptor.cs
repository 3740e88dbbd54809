/*
 * Wraps a WPF DispatcherTimer behind IDispatcherTimerImplementor and forwards Interval, Tick,
 * Start and Stop to it unchanged. A static installer hands ViewModelDefinitionsInApplication a
 * factory for these adaptors, and the flag keeps the installer from registering it more than once.
 */
using Eco.ViewModel.Runtime;
using System;

namespace Eco.WPF
{
    public class DispatcherTimerAdaptor : IDispatcherTimerImplementor 
    {
        System.Windows.Threading.DispatcherTimer _timer;

        static Boolean _dispatcherTimerInstalled = false;
        public static void InstallInViewModelDefinitionsInApplication()
        {
            if (_dispatcherTimerInstalled)
                return;
            _dispatcherTimerInstalled = true;
            // The lambda builds a new adaptor, and so a new DispatcherTimer, on each call.
            ViewModelDefinitionsInApplication.InstallCreateIDispatcherTimerImplementor(() => { return new DispatcherTimerAdaptor(); });
        }
        public DispatcherTimerAdaptor()
        {
            // The parameterless DispatcherTimer binds to the Dispatcher of the thread running this
            // constructor, so Tick is raised on that thread.
            _timer = new System.Windows.Threading.DispatcherTimer();
        }

        public TimeSpan Interval
        {
            get
            {
                return _timer.Interval;
            }
            set
            {
                _timer.Interval = value;
            }
        }

        public event EventHandler Tick
        {
            add
            {
                _timer.Tick += value;
            }
            remove
            {
                _timer.Tick -= value;
            }
        }

        public void Start()
        {
            _timer.Start();
        }
        public void Stop()
        {
            _timer.Stop();
        }

    }
}
