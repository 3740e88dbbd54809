/*
 * Describes an action run on objects of one model class, and looks up both that class and an
 * optional dragged-argument class by name in the type system, caching each after its first
 * successful lookup. IsTriggerAction works out once whether the action's expression resolves to a
 * method that has triggers, and keeps that method. The visibility check needs that method, so it
 * always calls IsTriggerAction before reading it.
 */
using System;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Actions.Runtime
{
    public class ClassActionRuntime : AbstractActionRuntime
    {
        public const string PseudoTempActionForNavigate = "PseudoTempActionForNavigate";
        public string ClassToPerformActionOn_Identity { get; internal set; }
        public string ClassToPerformActionOn_Name { get; set; }
        public bool IsDragAction { get; internal set; }
        public string DraggedArgumentClass_Identity { get; internal set; }
        public string DraggedArgumentClass_Name { get; internal set; }
        IClass _iclassTarget;
        /// <summary>
        /// The lookup runs only while the cache is null. A name that resolves to nothing, or to a
        /// classifier that is not an IClass, leaves null, and the next call looks it up again.
        /// Changing the name after a successful lookup keeps returning the class found first.
        /// </summary>
        public IClass ClassToPerformActionOnIClass(IEcoTypeSystem iEcoTypeSystem)
        {
            if (_iclassTarget == null) _iclassTarget = iEcoTypeSystem.GetClassifierByName(ClassToPerformActionOn_Name) as IClass;
            return _iclassTarget;
        }

        IClass _iclassDragged;
        /// <summary>
        /// Uses the same cache-once lookup as ClassToPerformActionOnIClass, keyed by
        /// DraggedArgumentClass_Name.
        /// </summary>
        public IClass DraggedArgumentIClass(IEcoTypeSystem iEcoTypeSystem)
        {
            if (_iclassDragged == null) _iclassDragged = iEcoTypeSystem.GetClassifierByName(DraggedArgumentClass_Name) as IClass;
            return _iclassDragged;
        }

        /// <summary>
        /// Assigned only by IsTriggerAction, and only when it finds a method with at least one
        /// trigger.
        /// </summary>
        IMethod _MethodForTrigger;
        bool? _isTriggerAction;

        /// <summary>
        /// The first call decides and stores the answer in _isTriggerAction, and later calls return
        /// it unchanged. The answer is true only when ExecuteExpression resolves, on the target
        /// class, to a method whose Triggers list is non-null and non-empty.
        /// </summary>
        public bool IsTriggerAction(IEcoServiceProvider es)
        {
            if (!_isTriggerAction.HasValue)
            {
                bool result = false;

                IFeature f = es.GetActionLanguageTypeService().ExpressionFeatureInfo(ExecuteExpression,
                    ClassToPerformActionOnIClass(es.GetTypeSystemService().TypeSystem), false);
                if (f is IMethod)
                {
                    if ((f as IMethod).Triggers != null &&
                        (f as IMethod).Triggers.Count > 0)
                    {
                        _MethodForTrigger = f as IMethod;
                        result = true;
                    }
                }
                _isTriggerAction = result;
            }
            return _isTriggerAction.Value;
        }

        /// <summary>
        /// An action is visible by default. Visibility depends on triggers only when the object,
        /// its instance and its state machine are present and this is a trigger action. In that
        /// case the action is visible if any of the method's triggers is among those the state
        /// machine offers now. Example: the method has triggers {A, B}; the machine offers {B}, so
        /// the result is true; it offers none, so the result is false. IsTriggerAction runs before
        /// the loop in the condition, so _MethodForTrigger is already set when the loop reads it.
        /// </summary>
        public bool ShouldActionBeVisibleBasedOnCurrentStateAndTriggerAvailability(IObject io)
        {
            bool visible = true;
            if (io != null && io.ObjectInstance != null &&
                IsTriggerAction(io.ServiceProvider) && io.ObjectInstance.StateMachine != null)
            {
                visible = false;
                foreach (ITrigger trig in _MethodForTrigger.Triggers)
                    if (io.ObjectInstance.StateMachine.GetTriggers().Contains(trig))
                        return true;
            }
            return visible;
        }

    }
}
