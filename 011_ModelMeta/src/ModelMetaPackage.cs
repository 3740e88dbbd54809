using System;
using System.CodeDom.Compiler;
using Eco.ObjectImplementation;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;
using Eco.UmlCodeAttributes;
///Place your solution specific using statements here

namespace ModelMeta
{
  /// <summary>
  /// Code representation of the <c><a href="ecoNetGeneratedCode://ModelMeta">ModelMeta</a></c> package.
  /// </summary>
  [UmlElement("Package", Id = "eb18d545-8d55-4a15-b9ba-13e814742bbb")]
  [UmlTaggedValue("Eco.DefaultSuperClass", "BaseClass")]
  [UmlTaggedValue("StricterRequiresRootRules", "True")]
  [UmlTaggedValue("Eco.ModeledName", "ModelMeta")]
  [GeneratedCode("ECO", "7.0.0.0")]
  [UmlMetaAttribute("ownedElement", typeof(ViewModelItem))]
  [UmlMetaAttribute("ownedElement", typeof(ViewModelColumn))]
  [UmlMetaAttribute("ownedElement", typeof(State))]
  [UmlMetaAttribute("ownedElement", typeof(Expression))]
  [UmlMetaAttribute("ownedElement", typeof(ModelItem))]
  [UmlMetaAttribute("ownedElement", typeof(VMActionUsage))]
  [UmlMetaAttribute("ownedElement", typeof(ClassOwned))]
  [UmlMetaAttribute("ownedElement", typeof(VMModelUsage))]
  [UmlMetaAttribute("ownedElement", typeof(ItemWithExpression))]
  [UmlMetaAttribute("ownedElement", typeof(ExecutingAction))]
  [UmlMetaAttribute("ownedElement", typeof(AccessGroup))]
  [UmlMetaAttribute("ownedElement", typeof(Trigger))]
  [UmlMetaAttribute("ownedElement", typeof(Class))]
  [UmlMetaAttribute("ownedElement", typeof(ActionItem))]
  [UmlMetaAttribute("ownedElement", typeof(ViewModel))]
  [UmlMetaAttribute("ownedElement", typeof(Method))]
  [UmlMetaAttribute("ownedElement", typeof(AssociationEnd))]
  [UmlMetaAttribute("ownedElement", typeof(NavigatingAction))]
  [UmlMetaAttribute("ownedElement", typeof(StateMachine))]
  [UmlMetaAttribute("ownedElement", typeof(Attribute))]
  [UmlMetaAttribute("ownedElement", typeof(BaseClass))]
  [UmlTaggedValue("Eco.DefaultSuperClass", "BaseClass")]
  public abstract class ModelMetaPackage
  {
    #region Constructors
    /// <summary>
    /// Protected constructor to ensure that it is not called unintentionally.
    /// </summary>
    protected ModelMetaPackage()
    {
    }
    #endregion Constructors
    #region Operations
    #region RootSupport
    #endregion RootSupport
    #endregion Operations
    [UmlElement("Association", Id = "1c117c02-8319-49c2-af22-41679d0ff5b1")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public class ExpressionChangedByTheseExpressionsModelItemChangingModelItems
    {
    }
    [UmlElement("Association", Id = "23194f16-5eba-4872-a1e8-78f37371bfb5")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public class ViewModelColumnViewModelColumnVMModelUsageVMModelUsages
    {
    }
    [UmlElement("Association", Id = "33addc9f-82cd-4e47-9929-4f9b3143dba3")]
    [UmlTaggedValue("derived", "True")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public class ViewModelItemUsedByViewModelItemsModelItemModelItemUsedByViewModelItems
    {
    }
    [UmlElement("Association", Id = "359de974-c0b0-4ff2-9d47-7f763e5be4e7")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public class StateStatesStateMachineStateMachine
    {
    }
    [UmlElement("Association", Id = "387ea4d4-8591-494e-a7a1-c064e4452a02")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public class ClassContextViewModelColumnViewModelColumns
    {
    }
    [UmlElement("Association", Id = "3b12c10d-b2c7-4abb-b0f7-86ea796edad2")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public class ModelItemModelItemVMModelUsageVMModelUsages
    {
    }
    [UmlElement("Association", Id = "43a9d02c-1c4d-4bed-bdd4-f8c4b06a3628")]
    [UmlTaggedValue("derived", "True")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public class AssociationEndAssociationEnd_childrenAssociationEndOtherEnd
    {
    }
    [UmlElement("Association", Id = "4e973ad5-f9ed-4d42-98b8-ecd57bf6f73d")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public class AccessGroupActionUsage
    {
    }
    [UmlElement("Association", Id = "52de9502-6d1c-4ddd-a2eb-5b676167ecd3")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public class ActionItemCallsActionViewModelColumnViewModelColumns
    {
    }
    [UmlElement("Association", Id = "5f31791f-fdfd-48d7-a438-c24c0b2ed824")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public class ClassOwnedOwnedClassOwner
    {
    }
    [UmlElement("Association", Id = "6ea79ed6-5e49-4b6b-8c76-16dbebce3932")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public class ViewModelColumnViewModelColumnsViewModelViewModel
    {
    }
    [UmlElement("Association", Id = "89d47ced-eac8-46ba-b545-c6adf0de2ff3")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public class ClassClassActionForActionItemClassActions
    {
    }
    [UmlElement("Association", Id = "8b996071-44cb-4b48-9d9a-8d50ccee5400")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public class ExpressionUsedByTheseExpressionsModelItemUsingModelItems
    {
    }
    [UmlElement("Association", Id = "b04f5283-7cd0-484c-a0f0-ab3bd6ee0e7b")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public class ClassDeletesExpressionDeletedBy
    {
    }
    [UmlElement("Association", Id = "b0816ee5-7dda-48bf-ab97-e1855b52f127")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public class TriggerTriggersStateState
    {
    }
    [UmlElement("Association", Id = "b49a46c7-81b9-4aab-9912-b122e830365c")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public class ClassSuperClassClassSubClasses
    {
    }
    [UmlElement("Association", Id = "ba5db0fc-cbc1-4795-a3f2-c2ccf45084de")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public class ClassAssociationClassAssociationEndParticipatingEnds
    {
    }
    [UmlElement("Association", Id = "c95bde77-b6f9-4c64-8a40-004e3285e0de")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public class ExpressionExpressionContextsClassContext
    {
    }
    [UmlElement("Association", Id = "d59c4d91-9990-499b-8b77-0a4158fcbb45")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public class ViewModelViewModelVMActionUsageVMActionUsages
    {
    }
    [UmlElement("Association", Id = "e2a75eb0-c107-4e13-b120-291a18e3fc4d")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public class ExpressionCreatedByClassCreates
    {
    }
    [UmlElement("Association", Id = "e9a9a5a8-b1d8-4658-9fc9-3c8d566a0e36")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public class ActionItemActionItemVMActionUsageVMActionUsages
    {
    }
    [UmlElement("Association", Id = "eb6d1935-2f9b-41e2-ad21-9b7f78485c9d")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public class AssociationEndEnd1AssociationEndEnd2
    {
    }
    [UmlElement("Association", Id = "ee9fb1c3-bf30-48b0-8593-edf455e98826")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public class AccessGroupViewModelUsage
    {
    }
    [UmlElement("Association", Id = "f71e674c-bb3e-4233-9d95-ff7b0b84489e")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public class ViewModelTargetVMNavigatingActionShownBy
    {
    }
    [UmlElement("Association", Id = "fef6aa19-d5ec-433d-8ddc-5294b5386540")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public class ItemWithExpressionItemWithExpressionExpressionExpressions
    {
    }
  }
}
