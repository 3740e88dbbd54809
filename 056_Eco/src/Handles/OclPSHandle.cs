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
  /// Value Holder for OCL in PS Expressions.
 /// </summary>
  [System.ComponentModel.Designer("Eco.Handles.Design.OclPSHandleDesigner, Eco.Handles.Design, Version=7.1.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", typeof(System.ComponentModel.Design.IDesigner)),
 ToolboxItem(true), ToolboxBitmap(typeof(OclPSHandle))]
 public class OclPSHandle : RootedHandle, IHasEditableExpression {
     private IClassifier m_CachedStaticType = null;

     Eco.Services.IStaticContext IHasEditableExpression.StaticContext {
       get { return EffectiveRootStaticContext; }
     }

     ExpressionKind IHasEditableExpression.ExpressionKind {
       get { return Eco.Handles.ExpressionKind.OclPs; }
     }

     Eco.UmlRt.IClassifier IHasEditableExpression.ExpectedType {
       get {
         // The expected result is the collection type of the first class in the model, used as a
         // representative collection type.
         if (EffectiveRootStaticContext != null &&
           EffectiveRootStaticContext.TypeSystem != null &&
           EffectiveRootStaticContext.TypeSystem.AllClasses.Count > 0)
           return EffectiveRootStaticContext.TypeSystem.AllClasses[0].CollectionType;
         else
           return null;
       }
     }

     /// <summary>
     /// Values are not derived on subscription; they are loaded only when Execute is called.
     /// </summary>
     protected override void DeriveAndSubscribe(ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber) {
       // No subscription. Execute instead.
     }

     private string m_Expression = string.Empty;

     protected override void StaticContextChanged() {
       base.StaticContextChanged ();
       m_CachedStaticType = null;
     }

     protected sealed override IClassifier GetStaticUmlType()
     {
       IClassifier res = m_CachedStaticType;
       if (res == null) {
         if (EffectiveRootStaticContext.OclPsTypeService != null) {
           try {
             res = EffectiveRootStaticContext.OclPsTypeService.ExpressionType(Expression, EffectiveRootStaticContext.StaticUmlType, false, EffectiveVariables());
             if (!DesignMode) m_CachedStaticType = res;
           } catch {
             //Do not cache and do not complain - probably some arithmetic has not been completed
           }
         }
       }
       return res;
     }
     /// <summary>Gets or sets the Expression. </summary>
  /// <value>The OCL in PS expression to be used. </value>
  [Editor("Eco.Handles.Design.OclEditorWakeup, Eco.Handles.Design, Version=7.1.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", "UITypeEditor"), DefaultValue(""), Globalization.LocalizableCategoryAttribute(typeof(HandlesStringRes), "sCategoryOCL"), Globalization.LocalizableDescriptionAttribute(typeof(HandlesStringRes), "sPropertyExpression")]
  public string Expression {
    get {
      return m_Expression;
    }
    set {
      if (value != m_Expression) {
        m_Expression = value;
        MarkSubscriptionOutOfDate();
        StaticContextChanged();
      }
    }
  }

    ///<summary>Upper limit for answers (-1 is all)</summary>
  /// <value>Maximum number of results. </value>
  [DefaultValue(-1), Globalization.LocalizableCategoryAttribute(typeof(Interfaces.InterfacesStringRes), "sCategoryPersistenceTuning"), Globalization.LocalizableDescriptionAttribute(typeof(HandlesStringRes), "sPropertyMaxAnswers")]
  public int MaxAnswers {
      get { return m_MaxAnswers; }
      set { m_MaxAnswers = value; }
    }
    /// <summary>
    /// -1 means no limit on the number of results.
    /// </summary>
    private int m_MaxAnswers=-1;

    ///<summary>Offset for results (if <see cref="MaxAnswers" /> is limited).</summary>
  /// <value>Skipped results when using paging. </value>
  [DefaultValue(0), Globalization.LocalizableCategoryAttribute(typeof(Interfaces.InterfacesStringRes), "sCategoryPersistenceTuning"), Globalization.LocalizableDescriptionAttribute(typeof(HandlesStringRes), "sPropertyOffset")]
  public int Offset {
      get { return m_Offset; }
      set { m_Offset = value; }
    }
    /// <summary>
    /// Number of leading results to skip.
    /// </summary>
    private int m_Offset=0;

    #region documentation
    /// <summary>
    /// Executes the handle expression by calling the OclPsService.
    /// </summary>
    /// <monitor>
    /// OclPsService is null: Thrown if OclPsHandle could not get a valid OclPsService.
    /// The exception message is set to 'OclPSHandleUnableToFindService'.
    /// </monitor>
    /// <exception cref="InvalidOperationException">If OclPsHandle could not get a valid OclPsService.</exception>
    #endregion
    public void Execute () {
      IElement rootElement = EffectiveRootValue();
      // Get Service
      IOclPsService oclPsService = (IOclPsService)GetEcoService (typeof (IOclPsService));
      // A missing service is reported differently depending on whether the handle has a root
      // handle at all.
      if (oclPsService == null) {
        if (RootHandle == null)
          throw new InvalidOperationException (HandlesStringRes.sOclPSHandleNotConnected);
        else
          throw new InvalidOperationException (HandlesStringRes.sOclPSHandleUnableToFindService);
      }
      // Get value
      IClassifier rootType = null;
      if (rootElement != null) {
        // The static type is taken from the actual root element rather than the static context, so
        // a null root gives a null type.
        rootType = rootElement.UmlType;
      }
      // Execute
      IClassifier staticType = oclPsService.ExpressionType (Expression, rootType, false, EffectiveVariables());
      // A collection of class instances is fetched as objects with Execute; any other result type
      // is fetched as a value with GetValue. Both receive the paging limits.
      if ((staticType is ICollectionType) &&
        ((staticType as ICollectionType).ElementType is IClass)) {
        InternalElement = oclPsService.Execute (rootElement, EffectiveVariables(), Expression, MaxAnswers, Offset);
      } else {
        InternalElement = oclPsService.GetValue (rootElement, EffectiveVariables(), Expression, MaxAnswers, Offset);
      }
      // Listeners are notified after the element is replaced, since no subscription triggers it.
      ElementChanged ();
    }
  }
}
