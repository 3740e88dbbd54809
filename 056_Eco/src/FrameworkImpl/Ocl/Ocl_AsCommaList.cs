/*
 * Defines asCommaList, which reads the value of each element of the source collection, turns it
 * into text with ToString, and passes the resulting strings to the shared joining routine to form
 * the result.
 */
using System.Collections.Generic;
using Eco.ObjectRepresentation;
using Eco.Ocl.Impl;
using Eco.Ocl.Support;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// list->asCommaList: the string values of the list joined by ", " (OclStandardOperations.asCommaList).
	/// </summary>
	public class Ocl_AsCommaList : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("asCommaList", new IOclType[] { Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType) }, Support.StringType);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			List<string> strings = new List<string>();
			foreach (IElement e in OclValueHelper.Elements(oclParameters.Values[0]))
			{
				object v = OclValueHelper.Value(e);
				// A null value stays null in the list rather than being turned into text.
				strings.Add(v == null ? null : v.ToString());
			}
			OclValueHelper.SetResult(Support, oclParameters, OclStandardOperations.asCommaList(strings));
		}
	}
}
