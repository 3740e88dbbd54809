/*
 * Defines the event-argument payloads that carry view models, columns, elements and actions to
 * event handlers, along with flags that handlers set to steer or report on the default behavior.
 * Also defines a base element type that lazily supplies a tagged-value collection.
 */
using Eco.Actions.Runtime;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.UmlRt.Impl;
using System;

namespace Eco.ViewModel.Runtime
{
    public class VariableChangedEventArgs : EventArgs
    {
        public string VariableName;
    }

    public class ViewModelClassCreatedArgs : EventArgs
    {
        public ViewModelClass ViewModelClass;
    }

    public class ColumnReadOnlyAndVisbleUpdateEventArgs : EventArgs
    {
        public ViewModelColumn ViewModelColumn;
        public object UIGridColumn;
        public bool ReadOnly;
        public bool Visible;
    }

    public class OnPeriodicActionPotentialExecuteArgs : EventArgs
    {
        public ViewModelColumn Column;
    }


    public class OnColumnUIOverrideArgs : EventArgs
    {
        public ViewModel ViewModel;
        public ViewModelColumn ViewModelColumn;
        public ViewModelUIComponentType ViewModelUIComponentType;
        /// <summary>
        /// As a bool field this starts false, so the default path runs only if the raiser or a
        /// handler sets it to true.
        /// </summary>
        public bool ContinueWithDefault;
    }

    public class OnDoubleClickInGridsArgs : EventArgs
    {
        public ViewModel ViewModel;
        public IElement Element;
        public ViewModelClass ViewModelClass;
        /// <summary>
        /// Starts false; a handler sets it to report that it dealt with the double-click.
        /// </summary>
        public bool Handled;
    }

    public class OnColumnUIApplyStyleArgs : EventArgs
    {
        public ViewModel ViewModel;
        public ViewModelColumn ViewModelColumn;
        public ViewModelUIComponentType ViewModelUIComponentType;
    }

    public class OnViewModelActionExecuteEventArgs : EventArgs
    {
        public ViewModelColumn ViewModelColumn;
        public bool ContinueWithStandardImplementation;
    }

    public class OnExecuteFrameworkActionArgs : EventArgs
    {
        public AbstractActionRuntime AbstractAction;
    }

    public class OnBringUpActionMenuForNestingArgs : EventArgs
    {
        /// <summary>
        /// Only code in this assembly can assign the class, while handlers write their outcome into
        /// WasPossibleToShow.
        /// </summary>
        public ViewModelClass ViewModelClass { get; internal set; }
        public bool WasPossibleToShow { get; set; }
    }

    public class OnBringUpViewEventArgs : EventArgs
    {
        public string ViewName;
        public IEcoObject ViewRoot;
        public AbstractActionRuntime AbstractAction;
        public IElement ClassActionRoot;
        public bool ContinueWithDefault;
        /// <summary>
        /// The internal setter means handlers can read this list but only the raising assembly
        /// fills it.
        /// </summary>
        public IObjectList DirtyListAsAResultOfRootExpressionExecute { get; internal set; }
    }

    public class OnBringUpViewPreviewEventArgs : EventArgs
    {
        public AbstractActionRuntime AbstractAction;
        public ViewModelClass ViewModelClass;
        public bool ContinueWithDefault;
        public IElement Element;
    }

    public class OnNavigateUrlEventArgs : EventArgs
    {
        public string TargetUrl { get; set; }
        public bool OpenNewTab { get; set; }
    }

    public class OnViewModelActionPopulateEventArgs : EventArgs
    {
        /// <summary>
        /// Typed as object, so a handler must cast it to the menu type it expects.
        /// </summary>
        public Object UntypedMenuToFill;
        public ViewModelClass ViewModelClassToPerformActionOn;
        /// <summary>
        /// Both flags start true, so they stay on unless a handler turns them off.
        /// </summary>
        public bool AddAutoFormAction = true;
        public bool ClearOldItems = true;
    }

    public class OnViewModelActionClosedEventArgs : EventArgs
    {
        public ViewModelClass ViewModelClassToPerformActionOn;
    }
   

    public class ViewModelElement
    {
        ITaggedValueCollection _tv;
        public virtual ITaggedValueCollection TaggedValues
        {
            get
            {
                // Created on first read, so the getter does not return null; if the internal
                // setter stores null, the next read makes a new collection.
                if (_tv == null)
                    _tv = new TaggedValueCollectionImpl();
                return _tv;
            }
            internal set
            {
                this._tv = value;
            }

        }
    }
}
