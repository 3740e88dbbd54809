/*
 * Opens the OCL editor for an association end's set expression and offers one variable,
 * vInputParameter, whose type follows the end. For a single-link end it is the participant class;
 * for other ends it is that class's collection type.
 */
using System.ComponentModel;
using Eco.ModelLayer;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Support;
using Eco.UmlRt;

namespace Modlr.ModelEditor.Wrappers
{
	public class OclEditorWakeup_Modlr_AssocEnd_Set : OclEditorWakeup_Modlr_AssocEnd
	{
		public OclEditorWakeup_Modlr_AssocEnd_Set(AssociationEnd ae) : base(ae)
		{
		}

		protected override OclEditorKind GetOclEditorKind(IStaticContext staticContext, ITypeDescriptorContext context)
		{
			return  OclEditorKind.ocl;
		}

		/// <summary>
		/// Returns null when there is no association end or it has no participant; otherwise it
		/// looks up the participant by its runtime name.
		/// </summary>
		protected IClassifier GetInputParamType(IEcoTypeSystem typeSystem, ITypeDescriptorContext context)
		{
			if (_ae == null || _ae.Participant == null)
				return null;

            IClassifier classifier = typeSystem.GetClassifierByName(_ae.Participant.RuntimeName);
            return _ae.IsSingleLink ? classifier : classifier.CollectionType;

		}



		/// <summary>
		/// The context's variable list is replaced with a fresh list holding only vInputParameter,
		/// and the cast expects the context to be a StaticContextProviderForClass.
		/// </summary>
		protected override IStaticContext GetStaticContext(ITypeDescriptorContext context)
		{
          IHasStaticContext staticContextProvider = context.Instance as IHasStaticContext;
		  if (staticContextProvider == null)
				throw new System.InvalidOperationException("must implement IHasStaticContext");
		  IStaticContext staticContext = staticContextProvider.GetStaticContext();
		  IVariableFactoryService factory = EcoServiceHelper.GetEcoService<IVariableFactoryService>(_ae.AsIObject());
          IModifiableVariableList vl = factory.CreateVariableList();
          (staticContext as StaticContextProviderForClass).SetVariableList(vl);
          // The type system used to resolve the variable type comes from a second GetStaticContext
          // call on the same provider.
          vl.Add("vInputParameter", GetInputParamType(staticContextProvider.GetStaticContext().TypeSystem, context));
			return staticContext;
		}

		protected override IClassifier ExpectedType(IEcoTypeSystem typeSystem, ITypeDescriptorContext context)
		{
			return null;
		}
	}
}
