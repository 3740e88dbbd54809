/*
 * Defines ChangePoints, which asks the version service for a persistence condition covering the
 * changes of the source object between two versions, then fetches the objects that match that
 * condition through the persistence service. The result type is the collection type of the
 * source's class.
 */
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
	/// x.ChangePoints(startVersion, stopVersion): the versions of x between the two versions at which
	/// it changed, read through the version and persistence services.
	/// </summary>
	public class Ocl_ChangePoints : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("ChangePoints", new IOclType[] { Support.ObjectType, Support.IntegerType, Support.IntegerType }, OclResultTypeDeduceMethod.ViaOverloadedDeducer);
			NameOfParameters = new string[] { "", "startVersion", "stopVersion" };
		}

		public override IOclType CalculateReturnType(IOclOperationParameters oclParameters)
		{
			IOclType source = oclParameters.Values[0].OclType;
			// A source whose type is not a class gives no return type.
			return source != null && source.HasUmlType() && source.UMLType is IClass ? Support.GetOclTypeFor(source.UMLType.CollectionType) : null;
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IObject obj = OclValueHelper.SourceObject(oclParameters.Values[0], oclParameters, Name);
			// A null version argument counts as version 0.
			int start = Convert.ToInt32(OclValueHelper.Value(oclParameters.Values[1]) ?? 0, CultureInfo.InvariantCulture);
			int stop = Convert.ToInt32(OclValueHelper.Value(oclParameters.Values[2]) ?? 0, CultureInfo.InvariantCulture);
			// Each service lookup raises a run-time error if the EcoSpace lacks that service, so a
			// missing version service fails before persistence is consulted.
			Eco.Persistence.AbstractCondition condition = OclValueHelper.Service<IVersionService>(Support, oclParameters).GetChangePointCondition(obj, start, stop);
			oclParameters.Result.SetReferenceElement(OclValueHelper.Service<IPersistenceService>(Support, oclParameters).GetAllWithCondition(condition));
		}
	}
}
