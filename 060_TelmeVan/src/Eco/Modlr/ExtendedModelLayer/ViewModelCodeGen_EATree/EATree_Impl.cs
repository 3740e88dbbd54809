/*
 * Exposes the view model's many-valued associations as typed lists. Each property looks up its
 * value by name through the inherited VMClass indexer and casts the result to VMManyAssociation of
 * its element type.
 */
namespace Eco.Modlr.ExtendedModelLayer.ViewModelCodeGen_EATree
{
    using System.Collections.Generic;
    using Eco.ObjectRepresentation;
    using Eco.PropertyHandling;
    using Eco.Services;
    using Eco.UndoRedo;
    using Eco.ViewModel.Runtime;
    using Eco.ViewModelTypes;
    using Eco.ModelBase;

    public class EATree_Impl : VMClass
	{
		/// <summary>
		/// Adds no state of its own and passes every argument straight to VMClass.
		/// </summary>
		public EATree_Impl(VMClassDescriptor vMClassDescriptor, IEcoServiceProvider sp, VMClass ownedby, IElement content, IExternalVariableList variables) : base(vMClassDescriptor, sp, ownedby, content, variables) {
		}

		/// <summary>
		/// The key string must match the association name exactly. A result of any other type makes
		/// the cast throw InvalidCastException.
		/// </summary>
		public IList<Process> Processes { get {return (VMManyAssociation<Process>)(this["Processes"]);} }

		public IList<Package> Packages { get {return (VMManyAssociation<Package>)(this["Packages"]);} }

		public IList<Actor> Actors { get {return (VMManyAssociation<Actor>)(this["Actors"]);} }

		public IList<App> Applications { get {return (VMManyAssociation<App>)(this["Applications"]);} }

		public IList<InfrastructureNode> InfrastructureNodes { get {return (VMManyAssociation<InfrastructureNode>)(this["InfrastructureNodes"]);} }

		public IList<ProcessAsTree> ProcessTree { get {return (VMManyAssociation<ProcessAsTree>)(this["ProcessTree"]);} }

		/// <summary>
		/// The property and the key share the element type's name, CatalogEntry.
		/// </summary>
		public IList<CatalogEntry> CatalogEntry { get {return (VMManyAssociation<CatalogEntry>)(this["CatalogEntry"]);} }
	}
}
