using System.Collections.Generic;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.ViewModel.Runtime
{
	/// <summary>
	/// A member whose expression gives a collection of values (strings, numbers, objects).
	/// </summary>
	public abstract class VMNativeTypeCollection : VMNativeTypeBase
	{
		protected VMNativeTypeCollection()
		{
		}

		protected VMNativeTypeCollection(VMClass owner, string name, string expression, IClassifier classifier)
			: base(owner, name, expression, true, classifier)
		{
		}
	}

	/// <summary>
	/// The collection as a List of T; reading it evaluates again when the objects changed.
	/// </summary>
	public class VMNativeTypeCollection<T> : VMNativeTypeCollection
	{
		public VMNativeTypeCollection()
		{
		}

		public VMNativeTypeCollection(VMClass owner, string name, string expression, IClassifier classifier)
			: base(owner, name, expression, classifier)
		{
		}

		public override object Value
		{
			get
			{
				if (IsOffline)
					return OfflineValue;
				var res = new List<T>();
				IElementCollection ec = IElement as IElementCollection;
				if (ec != null)
					foreach (IElement e in ec)
					{
						object o = e is IObject ? e : e.AsObject;
						if (o is T)
							res.Add((T)o);
						else if (e.AsObject is T)
							res.Add((T)e.AsObject);
					}
				return res;
			}
			set
			{
				OfflineValue = value;
			}
		}
	}
}
