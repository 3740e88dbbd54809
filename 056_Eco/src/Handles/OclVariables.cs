/*
 * Component that owns one OclVariableCollection, created in the constructor with this component as
 * its owner. The collection is exposed both for designer serialization and as
 * IOclVariables.VariableList. CleanForFree disables the entries' handles and empties the
 * collection, while Dispose disposes those handles.
 */
namespace Eco.Handles {
	using System.ComponentModel;
	using System.Drawing;

	using Eco.Globalization;
	using Eco.ObjectRepresentation;

	[ToolboxBitmap(typeof(OclVariables))]
	[ToolboxItem(true)]
	[LocalizableCategory(typeof(OclVariables), "ComponentCategoryHandles")]
	public class OclVariables: Component, IOclVariables {
		/// <summary>
		/// ORs the result over all entries. Once it is true, the short circuit skips the remaining
		/// LinksToHandle calls. An empty collection gives false.
		/// </summary>
		internal bool LinksToHandle(ElementHandle handle) {
			bool result = false;
			for (int i = 0; i < oclVariableCollection.Count; i++)
				result = result || oclVariableCollection[i].LinksToHandle(handle);
			return result;
		}

		private readonly OclVariableCollection oclVariableCollection;

		public OclVariables() : base() {
			oclVariableCollection = new OclVariableCollection(this);
		}

		[Editor("CollectionEditor", "UITypeEditor")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizableCategory(typeof(HandlesStringRes), "sCategoryOCL")]
		[LocalizableDescription(typeof(HandlesStringRes), "sPropertyOclVariableCollection")]
		public OclVariableCollection OclVariableCollection {
			get { return oclVariableCollection; }
		}

		IExternalVariableList IOclVariables.VariableList {
			get { return oclVariableCollection; }
		}

		/// <summary>
		/// Handles are disabled before Clear. Clear then runs the collection's Changed through
		/// OnClearComplete.
		/// </summary>
		public void CleanForFree() {
			for(int i = 0; i < oclVariableCollection.Count; i++) {
				if(oclVariableCollection[i].ElementHandle != null)
					oclVariableCollection[i].ElementHandle.Enabled = false;
			}
			oclVariableCollection.Clear();
		}

		/// <summary>
		/// The base dispose runs first. Handles are disposed only when disposing is true, and the
		/// collection itself is not cleared.
		/// </summary>
		protected override void Dispose(bool disposing) {
			base.Dispose(disposing);
			if(disposing) {
				for(int i = 0; i < oclVariableCollection.Count; i++) {
					if(oclVariableCollection[i].ElementHandle != null)
						oclVariableCollection[i].ElementHandle.Dispose();
				}
			}
		}
	}
}
