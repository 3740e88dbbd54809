using System;
using System.Collections.Generic;
using System.Globalization;
using Eco.ObjectRepresentation;
using Eco.Ocl.Impl;
using Eco.Ocl.Support;
using Eco.Services;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// x.asString: the value as text (invariant culture; an object gives its default string
	/// representation); null gives the empty string.
	/// </summary>
	public class Ocl_AsString : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("asString", new IOclType[] { Support.ObjectType }, Support.StringType);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			object value = OclValueHelper.Value(oclParameters.Values[0]);
			IObject obj = oclParameters.Values[0].Element as IObject;
			string result;
			if (value == null)
				result = "";
			else if (obj != null)
				result = obj.DefaultStringRepresentation;
			else
				result = Convert.ToString(value, CultureInfo.InvariantCulture);
			OclValueHelper.SetResult(Support, oclParameters, result);
		}
	}
}
