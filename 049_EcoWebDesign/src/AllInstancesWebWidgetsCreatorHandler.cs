/*
 * Fills a designer creator tree with one node per model class when the invoking component is an
 * EcoSpaceManager. RefreshCreatorTree gets the type system from that manager's services and walks
 * every classifier. It skips non-classes, two-feature association classes and the model root, and
 * tags each remaining node with the "classifier" meta creator type. Filename and TopNodename point
 * the base handler at its XML file and top node.
 */
using System;
using Eco.Handles.Design;
using Eco.Services;
using Eco.UmlRt;
using Eco.Web.UI.WebControls;


namespace Eco.Web.Design {
	public class AllInstancesWebWidgetsCreatorHandler : CreatorHandler {
		protected override string Filename {
			get {
				return BinDir + @"\ContextComponents.xml";
			}
		}

		protected override string TopNodename {
			get {
				return "allInstancesWeb";
			}
		}

		public override void RefreshCreatorTree(DesignerData designerData) {
         EcoSpaceManager ecoSpaceManager = designerData.InvokingComponent as EcoSpaceManager;
         if (ecoSpaceManager == null)
            return;
			ITypeSystemService typeSystemService = ecoSpaceManager.GetEcoService<ITypeSystemService>();
			if (typeSystemService == null)
				return;
			foreach (IClassifier classifier in typeSystemService.TypeSystem.AllClasses) {
				IClass modelRootClass = classifier as IClass;
				// An association class with exactly two structural features is left out; with
				// three or more it gets a node like any other class.
				if (modelRootClass == null || (modelRootClass.IsAssociationClass && modelRootClass.AllStructuralFeatures.Count == 2)) {
               continue;
            }
            if (modelRootClass.Name.Equals("ECOModelRoot")) {
               // do not add ECOModelRoot to the creator tree
               continue;
            }
            MetaCreatorType metaCreatorTypeForList = CreatorGroup.GetMetaCreatorTypeByFilter("classifier");
				CreatorNodeDescriptor descriptor = new ModelElementNodeDescriptor(classifier);
            descriptor.MetaCreatorTypeList.Add(metaCreatorTypeForList);
            CreatorGroup.CreatorDescriptorList.Add(descriptor);
         }
		}
	}
}
