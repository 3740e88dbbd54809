using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel;
using Eco.UmlRt;
using Eco.Services;
using Eco.Handles;


namespace Eco.Handles.Design
{
	/// <summary>
	/// creator node for a model element
	/// </summary>
	public class ModelElementNodeDescriptor : CreatorNodeDescriptor
	{
		private IModelElement m_ModelElement;
		/// <summary>
		/// override constructor to setup mel
		/// </summary>
		/// <param name="modelElement"></param>
		public ModelElementNodeDescriptor(IModelElement modelElement)
		{
			m_ModelElement = modelElement;
		}

		/// <summary>
		/// give name from mel
		/// </summary>
		public override string Name
		{
			get
			{
				return m_ModelElement.Name;
			}
		}

		public override string DisplayName
		{
			get
			{
				return m_ModelElement.Name;
			}
		}
	}

    /// <summary>
    /// Offers creators for Widgets in ECOLists
    /// </summary>
    public class AssociationWidgetsCreatorHandler : CreatorHandler
    {
        /// <summary>
        /// location of configuration file
        /// </summary>
        protected override string Filename
        {
            get { return BinDir + @"\ContextComponents.xml"; }
        }
        /// <summary>
        /// top in xml file to start from
        /// </summary>
        protected override string TopNodename
        {
            get { return "AssociationWidgets"; }
        }

		/// <summary>
		/// Build the creator tree by kids
		/// </summary>
		/// <param name="designerData"></param>
        public override void RefreshCreatorTree(DesignerData designerData)
        {
            // Only components with a static type get creators; otherwise the tree is left
            // unchanged.
            IStaticContext iHasUmlType = designerData.InvokingComponent as IStaticContext;
            if (iHasUmlType==null) return;
            IClassifier ifeaturedType = iHasUmlType.StaticUmlType;
            if (ifeaturedType==null) return;

			// Reduces a collection type to its element type, so lists offer the features of their
			// items.
			ifeaturedType = HandleUtils.ItemType(ifeaturedType);
            if (ifeaturedType == null) return;
			foreach(IFeature feature in ifeaturedType.Features)
			{
				string reqCreatoryFilter = null;
				IStructuralFeature associationEnd = feature as IStructuralFeature;
				// Association ends are split by multiplicity, single or multi.
				if (feature.FeatureType == FeatureType.AssociationEnd)
				{
					if (associationEnd.Multiplicity.IsSingle)
						reqCreatoryFilter = "AssociationEnd.Single";
					else
						reqCreatoryFilter = "AssociationEnd.Multi";
				}
				// An enum-typed structural feature overrides any earlier filter; features that are
				// neither are skipped.
				if (associationEnd != null)
					if (associationEnd.Type_.ObjectType.IsEnum)
						reqCreatoryFilter = "enum";
				if (reqCreatoryFilter != null)
				{
					
					MetaCreatorType creator = CreatorGroup.GetMetaCreatorTypeByFilter(reqCreatoryFilter);
					CreatorNodeDescriptor descriptor = new ModelElementNodeDescriptor(feature);
					descriptor.MetaCreatorTypeList.Add(creator);
					// The tooltip shows the owning type and the feature, for example
					// "Person.Address".
					descriptor.ToolTip = String.Format("{0}.{1}", ifeaturedType.Name, feature.Name);
					CreatorGroup.CreatorDescriptorList.Add(descriptor);
				}
			}


        }
    }

    /// <summary>
    /// Offers creators for the classes of the type system on a ReferenceHandle
    /// </summary>
    public class AllInstancesWidgetsCreatorHandler : CreatorHandler
    {
        /// <summary>
        /// location of configuration file
        /// </summary>
        protected override string Filename
        {
            get { return BinDir + @"\ContextComponents.xml"; }
        }
        /// <summary>
        /// top in xml file to start from
        /// </summary>
        protected override string TopNodename
        {
            get { return "allInstances"; }
        }

		/// <summary>
		/// add a classifier creator node for each class in the type system
		/// </summary>
		/// <param name="designerData"></param>
        public override void RefreshCreatorTree(DesignerData designerData)
        {
            if (!(designerData.InvokingComponent is ReferenceHandle)) return;
            IStaticContext staticContext = designerData.InvokingComponent as IStaticContext;
            if (staticContext == null || staticContext.TypeSystem == null) return;
			foreach (IClassifier classifier in staticContext.TypeSystem.AllClasses)
			{
				IClass umlClass = classifier as IClass;
				// skip pure link classes
				if (umlClass == null || (umlClass.IsAssociationClass && umlClass.AllStructuralFeatures.Count == 2))
					continue;
				// The model root class is never offered; the match is exact and case-sensitive.
				if (umlClass.Name.Equals("ECOModelRoot"))
					continue;
				MetaCreatorType creator = CreatorGroup.GetMetaCreatorTypeByFilter("classifier");
				CreatorNodeDescriptor descriptor = new ModelElementNodeDescriptor(classifier);
				descriptor.MetaCreatorTypeList.Add(creator);
				CreatorGroup.CreatorDescriptorList.Add(descriptor);
			}
        }
    }
}
