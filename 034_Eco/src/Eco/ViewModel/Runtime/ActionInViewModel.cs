/*
 * Wraps an action runtime with the enabled flag, presentation text and render position a view
 * model shows, and exposes it as a seven-value tuple. GetAsTuple caches that tuple and rebuilds it
 * only when Enable or PresentationWithContext no longer match the cached copy, so setting them
 * before the call refreshes the result.
 */
using System;
using Eco.Services;
using Eco.ObjectRepresentation;
using Eco.ObjectRepresentation.Impl;
using Eco.Actions.Runtime;

namespace Eco.ViewModel.Runtime
{
    public class ActionInViewModel
    {
        private AbstractActionRuntime _Action;
        private bool _Enable;
        private string _NameOfNesting;
        private ITuple _tuple;
        /// <summary>
        /// Leaves Enable false until set.
        /// </summary>
        public ActionInViewModel(AbstractActionRuntime action, string NameOfNesting, ActionRenderPositionEnum actionRenderPosition)
        {
            _Action= action;
            _NameOfNesting= NameOfNesting;
            this.ActionRenderPosition = actionRenderPosition;
        }

        /// <summary>
        /// Leaves the nesting name null, which becomes tuple slot 0.
        /// </summary>
        public ActionInViewModel(AbstractActionRuntime action, bool enable, ActionRenderPositionEnum actionRenderPosition)
        {
            _Action= action; 
            _Enable= enable;
            this.ActionRenderPosition = actionRenderPosition;
        }

        public AbstractActionRuntime Action { get => _Action; }
        public bool Enable { get => _Enable; set => _Enable = value; }
        public string PresentationWithContext { get; set; }
        public string PresentationOfTarget { get; set; }
        public ActionRenderPositionEnum ActionRenderPosition { get; set; }

        internal IElement GetAsTuple(Eco.UmlRt.ViewModelReferenceType vmref)
        {
            // Slots 2 and 3 hold the Enable and PresentationWithContext used at the last build, so
            // comparing them detects changes.
            if (_tuple == null || _tuple.Properties[2].GetValue<bool>() != Enable || _tuple.Properties[3].GetValue<string>() != PresentationWithContext)
            {
                // If vmref does not hold a ViewModel, the previous tuple is returned unchanged, or
                // null before any build.
                if (vmref.Value is ViewModel)
                {
                    object[] values =new object[7];
                    values[0] = _NameOfNesting;
                    values[1] = Action.RuntimeName;
                    values[2] = Enable;
                    values[3] = PresentationWithContext;
                    // The hint in slot 4 follows the current Enable value.
                    if (Enable)
                        values[4] = Action.HintWhenEnabled;
                    else
                        values[4] = Action.HintWhenDisabled;
                    values[5] = Action.SubMenuGroup;
                    // True when the action names a view model to bring up.
                    values[6] = !String.IsNullOrEmpty(Action.BringUpViewModel_Name);

                    var sp = (vmref.Value as ViewModel).EcoServiceProvider;
                    _tuple = new TupleImpl(sp.GetEcoService<IVariableFactoryService>(), sp.GetEcoService<ITypeSystemService>().TypeSystem.GetActionInstanceTupleType(), values, false, true);
                }
            }

            return _tuple;
        }
    }
}
