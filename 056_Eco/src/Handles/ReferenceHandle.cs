/*
 * Root handle whose element is assigned directly through SetElement. SetElement accepts null,
 * IElement, IEcoObject (converted with AsIObject) or IElementProvider and throws for other types.
 * A non-null value requires an EcoSpace. DoSetElement rejects elements whose object factory
 * service differs from the EcoSpace's, then stores the element and raises ElementChanged.
 */
namespace Eco.Handles
{
	using System;
	using System.Drawing;

	using Eco.ObjectRepresentation;
	using Eco.Framework;
	using Eco.Services;

	[ToolboxBitmap(typeof(ReferenceHandle))]
	[System.ComponentModel.ToolboxItem(true)]
	public class ReferenceHandle : RootHandle
	{
		/// <summary>
		/// Assigning the current element does nothing. The ownership check runs only when an
		/// EcoSpace and a value are present and the value yields a service provider.
		/// </summary>
		private void DoSetElement(IElement value)
		{
			if(InternalElement != value)
			{
				if(EcoSpace != null && value != null)
				{
					IEcoServiceProvider sp = EcoServiceHelper.SafeGetServiceProvider(value);
					if(sp != null)
					{
						if(sp.GetEcoService<IObjectFactoryService>() != EcoSpace.GetEcoService<IObjectFactoryService>())
							throw new InvalidOperationException(HandlesStringRes.sElementBelongsToAnotherEcoSpace);
					}
				}

				InternalElement = value;
				ElementChanged();
			}
		}

		public void SetElement(object value)
		{
			if(value == null)
				DoSetElement(null);
			else
			{
				if(EcoSpace == null)
					throw new InvalidOperationException(HandlesStringRes.sEcoSpaceNotSet);
				// The type tests run in order, so a value that is both IElement and
				// IElementProvider is used as IElement.
				if(value is IElement)
					DoSetElement((IElement)value);
				else if(value is Eco.ObjectRepresentation.IEcoObject)
					DoSetElement((value as Eco.ObjectRepresentation.IEcoObject).AsIObject());
				else if(value is IElementProvider)
					DoSetElement(((IElementProvider)value).Element);
				else
					throw new ArgumentException(HandlesStringRes.sTypeOfValueUnknown, "value");
			}
		}
	}
}
