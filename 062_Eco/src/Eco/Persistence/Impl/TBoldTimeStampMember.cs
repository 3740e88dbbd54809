/*
 * Maps the per-object timestamp pseudo member to the root table column ECO_TIMESTAMP. Reads and
 * writes go through the database's int mapping, which BuildMappingStructs resolves, so
 * BuildMappingStructs must run before any read or write. The member is fetched only under
 * timestamp optimistic locking and always reports itself dirty. On write it stores either the
 * database's current timestamp or the object's timestamp plus one, and records that value in the
 * translation list.
 */
using System;
using System.Data;
using Eco.UmlRt;
using Eco.Persistence.Connection;
using Eco.Persistence.ORMapping;
using Eco.DataRepresentation;

namespace Eco.Persistence.Impl
{
	/// <summary>
	/// Contains expressionName, columnmapping and value for the timestamps.
	/// </summary>
	public class TBoldTimeStampMember : TBoldRootTableMembers
	{
		public override bool IsPseudoMember { get => true; }
		private ISingleColumnAttributemapping fInt32Mapper = null;

		public TBoldTimeStampMember(IClass umlClass, ClassPersistenceMapper Owner, int MemberIndex, IStructuralFeature StructuralFeature) :
			base(umlClass, Owner, MemberIndex, StructuralFeature)
		{
		}

		public override void BuildMappingStructs(StructuralFeatureDefinition def, IDatabaseCollection Databases)
		{
			base.BuildMappingStructs(def, Databases);
			IDatabase db = Databases.GetDatabase(ObjectPersistenceMapper.DbName);
			fInt32Mapper = db.Config.PersistenceMappers.GetMapperDictionary().FindEnsuredSingleColumnMappingByType(typeof(int));
		}

		protected override bool CompareFields(ObjectContents ObjContents, IField[] Fields, Datablock ValueSpace, IdTranslationList TranslationList, IDatabaseCollection Databases, int Timestamp)
		{
			// Matches when the stored column value equals the timestamp held in the object
			// contents.
			return (Fields[0].AsInt32 == ObjContents.Timestamp);
		}

		protected override void Init3fields(IStructuralFeature StructuralFeature, IClass umlClass, out bool DelayedFetch, out bool IsStoredInObject, out Type ContentType)
		{
			// Fetching is deferred unless the class uses timestamp-based optimistic locking; the
			// default database value is 0.
			DelayedFetch = (umlClass.OptimisticLockingMode != OptimisticLockingMode.OnFieldByTimestamp);
			ContentType = null;
			IsStoredInObject = true;
			ModeledDefaultDbValue = "0";
		}

		protected override string InitialExpressionName(IStructuralFeature StructuralFeature)
		{
			return "_ECOTIMESTAMP";
		}

		public override bool IsDirty(ObjectContents ObjContents)
		{
			return true;
		}

		protected override string PesudoMemberRootColumnName()
		{
			return "ECO_TIMESTAMP";
		}

		public override bool ShouldFetch(ObjectContents ObjContents)
		{
			return ObjectPersistenceMapper.OptimisticLockingMode == OptimisticLockingMode.OnFieldByTimestamp;
		}

		protected override bool SupportsComparingWithoutValue()
		{
			return true;
		}

		public override void ValueFromFields(ObjectContents ObjContents, InexactIdList RequiresExactification, IField[] Fields)
		{
			ObjContents.Timestamp = (int)fInt32Mapper.ColumnToValue(Fields[0].Value);
		}

		public override void ValueFromField(ObjectContents ObjContents, InexactIdList RequiresExactification, IField Field)
		{
			ObjContents.Timestamp = (int)fInt32Mapper.ColumnToValue(Field.Value);
		}

		public override void ValueToParams(ObjectContents ObjContents, Datablock ValueSpace, IDataParameter[] __Params, IdTranslationList TranslationList, TDatabaseCollection Databases)
		{
			int val;
			TDatabaseRT dbrt = Databases.GetDatabaseRT(ObjectPersistenceMapper.DbName);
			// -1 means no current timestamp is set for this database run; e.g. an object at
			// timestamp 7 is then written as 8.
			if (dbrt.CurrentTimeStamp != -1)
			{
				val = dbrt.CurrentTimeStamp;
			}
			else
			{
				val = ObjContents.Timestamp + 1;
			}
			fInt32Mapper.ValueToParameter(val, __Params[0]);
			// Records the value actually written against the object id in the translation list.
			TranslationList.AddTimestampTranslation(ObjContents.ObjectId, val);
		}
	}
}
