using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using Eco.Handles;

namespace Eco.Handles.Design {
	public class RootedHandleDesigner : HandlesDesigner
	{
		/// <summary>
		/// This member is overriden from the base NotifyingDesigner class. When we learn
		/// that the component that we're designing is being removed, we make sure to also
		/// set appropriate properties to null.
		/// </summary>
		internal override void OnComponentRemoved(object sender, ComponentEventArgs e)
		{
			// Runs for every removed component on the surface, not only for this one, so each link
			// is compared to the removed component.
			if ((Component != null) && (e.Component != null))
			{
				if (Component is RootedHandle)
				{
					RootedHandle rootedHandle = Component as RootedHandle;
					if (rootedHandle != null)
					{
						// Clears RootHandle only when the removed component is exactly the handle
						// it points to.
						if ((rootedHandle.RootHandle != null) && (rootedHandle.RootHandle == e.Component as ElementHandle))
						{
							DesignUtils.SetPropertyValue(rootedHandle, StringLiterals.RootHandleProp, null);
						}
						// Same for Variables, so the handle never keeps a reference to a removed
						// OclVariables.
						if ((rootedHandle.Variables != null) && (rootedHandle.Variables == e.Component as OclVariables))
						{
							DesignUtils.SetPropertyValue(rootedHandle, StringLiterals.VariablesProp, null);
						}
					}
				}
			}
		}

	}
}
