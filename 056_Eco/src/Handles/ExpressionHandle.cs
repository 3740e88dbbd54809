/*
 * Evaluates an OCL expression against the effective root value and variables, storing the result
 * as the handle's element, and works out the expression's static type. DeriveAndSubscribe hands
 * the evaluation to the IOclService, while GetStaticUmlType asks the root static context's
 * OclTypeService and keeps the answer in m_CachedStaticType. Changing Expression or
 * UseSubscriptions marks the subscription out of date and calls StaticContextChanged, which clears
 * that cached type, so both the value and the type are recomputed. List events and column
 * descriptors are taken from the list returned by GetList.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using Eco.Subscription;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;
using Eco.Exceptions;
using Eco.Globalization;
 namespace Eco.Handles {
   ///<summary>
  /// Value Holder for OCL Expressions.
 /// </summary>
  [System.ComponentModel.Designer("Eco.Handles.Design.ExpressionHandleDesigner, Eco.Handles.Design, Version=7.1.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", typeof(System.ComponentModel.Design.IDesigner)),
 ToolboxItem(true), ToolboxBitmap(typeof(ExpressionHandle))]
 public class ExpressionHandle : RootedHandle, IHasEditableExpression {
     /// <summary>
     /// Null means the type must be recomputed; it is cleared by StaticContextChanged and filled
     /// only outside design mode.
     /// </summary>
     private IClassifier m_CachedStaticType = null;
     private string m_Expression = string.Empty;
     private bool useSubscriptions = true;

     public ExpressionHandle() {
       UseSubscriptions = true;
     }

     Eco.Services.IStaticContext IHasEditableExpression.StaticContext {
       get { return EffectiveRootStaticContext; }
     }

     ExpressionKind IHasEditableExpression.ExpressionKind {
       get { return Eco.Handles.ExpressionKind.Ocl; }
     }

     Eco.UmlRt.IClassifier IHasEditableExpression.ExpectedType {
       get { return null; }
     }

     /// <summary>
     /// When the handle is not effectively enabled, no evaluation happens and the element is
     /// cleared.
     /// </summary>
     protected override void DeriveAndSubscribe(ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber) {
       if (EffectiveEnabled) {
         if (BeforeDeriveExpressionIsEvaluated != null) BeforeDeriveExpressionIsEvaluated(this, EventArgs.Empty);
         // With subscriptions on, the caller's subscribers are passed to the service so that
         // changes can trigger re-evaluation.
         if (UseSubscriptions) {
           InternalElement = GetEcoService<Eco.Services.IOclService>().EvaluateAndSubscribe(EffectiveRootValue(), EffectiveRootStaticContext.StaticUmlType, EffectiveVariables(), Expression, valueChangeSubscriber, resubscribeSubscriber);
         } else {
           // Null is passed in place of both subscribers.
           InternalElement = GetEcoService<Eco.Services.IOclService>().EvaluateAndSubscribe(EffectiveRootValue(), EffectiveRootStaticContext.StaticUmlType, EffectiveVariables(), Expression, null, null);
         }
       } else {
         InternalElement = null;
       }
     }
     // here for the sake of design time services
     public event EventHandler<System.EventArgs> BeforeDeriveExpressionIsEvaluated;

     /// <summary>Raised when the rows of the binding list change.</summary>
     public event ListChangedEventHandler ListChanged {
       // Subscribing goes to whichever list GetList returns at that moment; the cast throws
       // InvalidCastException if that list is not an IBindingList.
       add { ((IBindingList)GetList()).ListChanged += value; }
       remove { ((IBindingList)GetList()).ListChanged -= value; }
     }

     /// <summary>The descriptor of the named column of the binding list; null when there is none.</summary>
     public RenderedTuplePropertyDescriptor GetPropertyDescriptorForColumn(string columnName) {
       // The lookup is case sensitive, and a descriptor of any other type also yields null.
       return ((ITypedList)GetList()).GetItemProperties(null).Find(columnName, false) as RenderedTuplePropertyDescriptor;
     }

     protected override void StaticContextChanged() {
       base.StaticContextChanged();
       // Runs after the base handling, so the next GetStaticUmlType call recomputes the type from
       // the new context or expression.
       m_CachedStaticType = null;
     }

     protected sealed override IClassifier GetStaticUmlType() {
       IClassifier res = m_CachedStaticType;
       if (res == null) {
         // Without a type service the result is null and nothing is cached.
         if (EffectiveRootStaticContext.OclTypeService != null) {
           try {
             res = EffectiveRootStaticContext.OclTypeService.ExpressionType(Expression, EffectiveRootStaticContext.StaticUmlType, false, EffectiveVariables());
             // In design mode the type is never cached, so each call reflects the expression as it
             // is being edited; a failed computation returns null and is retried on the next call.
             if (!DesignMode) m_CachedStaticType = res;
           } catch {
             //Do not cache and do not complain - probably some arithmetic has not been completed
           }
         }
       }
       return res;
     }

     /// <summary>Gets or sets the Expression. </summary>
  /// <value>The OCL expression to be used. </value>
  [Editor("Eco.Handles.Design.OclEditorWakeup, Eco.Handles.Design, Version=7.1.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", "UITypeEditor"), DefaultValue(""), Globalization.LocalizableCategoryAttribute(typeof(HandlesStringRes), "sCategoryOCL"), Globalization.LocalizableDescriptionAttribute(typeof(HandlesStringRes), "sPropertyExpression")]
  public string Expression {
    get {
      return m_Expression;
    }
    set {
      // Assigning the same value does nothing; otherwise the subscription is marked out of date
      // before the cached static type is dropped.
      if (value != m_Expression) {
        m_Expression = value;
        MarkSubscriptionOutOfDate();
        StaticContextChanged();
      }
    }
  }

    ///<summary>Whether to use subscription (for re-evaluation when update occurs)</summary>
  [DefaultValue(true), Globalization.LocalizableCategoryAttribute(typeof(HandlesStringRes), "sCategoryOCL"), Globalization.LocalizableDescriptionAttribute(typeof(HandlesStringRes), "sPropertyUseSubscription")]
  public bool UseSubscriptions {
        get { return useSubscriptions; }
        set {
          if (useSubscriptions != value) {
            useSubscriptions = value;
            MarkSubscriptionOutOfDate();
            StaticContextChanged();
          }
        }
    }
  }
}
