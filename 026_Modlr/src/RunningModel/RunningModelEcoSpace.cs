/*
 * An object space for running a prototype model, which carries view-model and action runtime
 * creators. Init gives them, the space's own type and the space itself to
 * ViewModelDefinitionsInApplication.ExternalInit. ShowStartPoint calls Init and then opens the
 * running-model form through UISeparator. CleanForFree releases the creators only when they are
 * not marked as shared.
 */
using System.Collections.Generic;
using Eco.ModelLayer;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Support;
using Eco.UmlRt;

namespace RunningModel
{
    public class RunningModelEcoSpace : Eco.Handles.PrototypeEcoSpace
    {
        /// <summary>
        /// View-model runtime creators keyed by string, handed on as given to ExternalInit.
        /// </summary>
        private Dictionary<string, Eco.ViewModel.Runtime.ViewModelRTCreator> _viewModelRTCreators;
        private Eco.Actions.Runtime.ActionsRTCreator _actionsrtcreator;
        /// <summary>
        /// When true, CleanForFree leaves the creators untouched.
        /// </summary>
        private bool _sharedRTCreators;

        public RunningModelEcoSpace(IEcoTypeSystem ets, Dictionary<string, Eco.ViewModel.Runtime.ViewModelRTCreator> viewModelRTCreators, Eco.Actions.Runtime.ActionsRTCreator actionsrtcreator
            , bool sharedRTCreators)
            : base(ets)
        {
            _viewModelRTCreators=viewModelRTCreators;
            _actionsrtcreator = actionsrtcreator;
            _sharedRTCreators = sharedRTCreators;
        }

        public void Init()
        {
            Eco.ViewModel.Runtime.ViewModelDefinitionsInApplication.ExternalInit(GetType(), this, _viewModelRTCreators, _actionsrtcreator);
        }

        public void ShowStartPoint(bool autostartUI)
        {
            Init();
            // The autostartUI flag is passed on unchanged to the form call.
            Modlr.Logic.NoUI.UISeparator.ShowFormRunningModel(this, autostartUI);
        }

        public override void CleanForFree()
        {
            // Shared creators are kept as they are; only unshared ones are cleared, cleaned and
            // dropped.
            if (_sharedRTCreators)
            {
            }
            else
            {
                if (_viewModelRTCreators != null)
                    _viewModelRTCreators.Clear();
                _viewModelRTCreators = null;
                if (_actionsrtcreator != null)
                    _actionsrtcreator.CleanForFree();
                _actionsrtcreator = null;
            }
            // Runs in both cases, after the creators are handled.
            base.CleanForFree();
        }
    }
}
