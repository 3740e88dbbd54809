/*
 * Holds an object reference in a serializable struct; the reference is NonSerialized, so a
 * deserialized copy has a null Value.
 */
using System;

namespace Eco.UmlRt
{
	[Serializable]
	public struct ViewModelReferenceType
	{
		[NonSerialized]
		private object _value;

		public ViewModelReferenceType(object viewmodel)
		{
			_value = viewmodel;
		}

		public static ViewModelReferenceType Empty
		{
			get { return new ViewModelReferenceType(null); }
		}

		public object Value
		{
			get { return _value; }
		}
	}

}
