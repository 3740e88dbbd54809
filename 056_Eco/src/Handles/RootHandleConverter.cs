/*
 * Reference converter that limits which handles may be chosen for an ElementHandle. It excludes
 * the handle itself and rooted handles whose root chain already reaches it.
 */
namespace Eco.Handles
{
	using System;
	using System.ComponentModel;

	using Eco.Support;
	using Eco.UmlRt;
	using Eco.Services;

	internal sealed class RootHandleConverter : ReferenceConverter
	{
		public RootHandleConverter(Type type)
			: base(type)
		{}
		
		protected override bool IsValueAllowed(ITypeDescriptorContext context, object value)
		{
			// A null context throws. An instance that is not an ElementHandle allows any value.
			if(context == null)
				throw new ArgumentNullException("context");

			ElementHandle instance = null;
			instance = context.Instance as ElementHandle;

			if(instance == null)
				return true;

			if(instance.Equals(value))
				return false;

			RootedHandle roothandle = value as RootedHandle;

			if(roothandle != null)
				return !roothandle.IsRootLinkedTo(instance);

			return true;
		}
	}
}
