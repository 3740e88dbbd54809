using System;
using System.ComponentModel;

namespace Eco.Handles.Design
{
	/// <summary>
	/// Base for objects that decide how a configured property gets its value on a newly dropped
	/// component.
	/// </summary>
	public abstract class AbstractManipulator
	{
		/// <summary>
		/// Set the appropriate value for the component, typically results in a call to 
		/// propertyDescriptor.SetValue(owningComponent,value)
		/// </summary>
		public abstract void SetPropertyValue( PropertyParams propertyParams );

		/// <returns>the previous component in components collection matching given filter</returns>
		protected IComponent PreviousComponent(PropertyParams propertyParams, IComponentFilter filter)
		{
			// Requires the invoking component to be sited in a container, otherwise this throws.
			ComponentCollection cs = propertyParams.InvokingComponent.Site.Container.Components;
			bool foundInvoking = false;
			for (int i = cs.Count - 1; i >= 0; i--)
			{
				if (cs[i].Equals(propertyParams.OwningComponent))
				{
					foundInvoking = true;
					continue;
				}
				if (foundInvoking && (filter == null || filter.CheckFilter(cs[i])))
					return cs[i];
			}
			return null;
		}
	}
}
