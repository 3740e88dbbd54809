/*
 * Wraps an Action in an EventHandler-shaped method that calls Apply on the target control, runs
 * the action, and then asks the control for a view model data bind, in that order.
 */
using Eco.Web;
using System;

namespace ViewModelForAspNet
{
    public class ViewModelASPNETActionExecuteContext
    {

        public ViewModelASPNETActionExecuteContext(ViewModelASPNET targetcontrol, Action onExecute)
        {
            _onExecute = onExecute;
            _targetcontrol = targetcontrol;
        }

        private Action _onExecute;
        private ViewModelASPNET _targetcontrol;

        /// <summary>
        /// Matches the EventHandler signature, so it can be attached to control events.
        /// </summary>
        public void Execute(object sender, EventArgs e)
        {
            _targetcontrol.Apply(false, false, false);
            _onExecute();
            _targetcontrol.ViewModelDataBindNeeded();
        }
    }
}
