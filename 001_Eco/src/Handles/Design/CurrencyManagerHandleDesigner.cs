using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace Eco.Handles.Design
{
	public class CurrencyManagerHandleDesigner : RootedHandleDesigner
	{
		/// <summary>
		/// This member is overriden from the base RootedHandleDesigner class. When we learn
		/// that the component that we're designing is being removed, we make sure to also
		/// set appropriate properties to null.
		/// </summary>
		internal override void OnComponentRemoved(object sender, ComponentEventArgs e)
		{
			// The base clears RootHandle and Variables first; this adds the BindingContext link.
			base.OnComponentRemoved(sender, e);
			if ((Component != null) && (e.Component != null))
			{
				if (Component is CurrencyManagerHandle)
				{
					CurrencyManagerHandle currencyManagerHandle = Component as CurrencyManagerHandle;
					if (currencyManagerHandle != null)
					{
						// A BindingContext that is some other control is left untouched.
						if ((currencyManagerHandle.BindingContext != null) && (currencyManagerHandle.BindingContext == e.Component as System.Windows.Forms.Control))
						{
							DesignUtils.SetPropertyValue(currencyManagerHandle, StringLiterals.BindingContextProp, null);
						}
					}
				}
			}
		}

	}
}
