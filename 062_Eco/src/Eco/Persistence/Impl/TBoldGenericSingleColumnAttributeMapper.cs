/*
 * Maps one model attribute to a single database column and hands value conversion to a mapping
 * object supplied at construction. Reading takes the first field and passes it through
 * ColumnToValue into the object's member slot. When the mapping is also the generic kind, the
 * attribute's target type is passed along. Writing converts the ensured member value into the
 * first parameter. Conversion failures are rethrown as EcoException naming the class and the
 * attribute. When storage is created, an auto-increment capable mapping is asked to make the
 * column auto-increment, but only for attributes that are not inherited.
 */
using System;
using Eco.DataRepresentation;
using Eco.Exceptions;
using Eco.Persistence.Connection;
using Eco.Persistence.ORMapping;
using Eco.UmlRt;
using System.Data;

namespace Eco.Persistence.Impl
{
/// <summary>
/// A wrapper attributemapper that externalizes the persistence mapping and instead uses
/// some external attributemapper provided upon creation.
/// </summary>
public class TBoldGenericSingleColumnAttributeMapper : TBoldAbstractGenericAttributeMapper
{
	/// <summary>
	/// Is settable for the added features like MakeColumnAutoInc. Should probably be refactored with a more specific datafield later.
	/// </summary>
	public ISingleColumnAttributemapping Mapping { get; private set; }
	/// <summary>
	/// Set only when the mapping also implements the generic interface; whether it is null decides
	/// which ColumnToValue overload both read paths use.
	/// </summary>
	private IGenericSingleColumnAttributemapping fGenericMapping;
	/// <summary>
	/// The attribute's object type, handed to the generic conversion so it can produce a value of
	/// that type.
	/// </summary>
	private System.Type fTargetType;

	public override string BooleanTrueString
	{
		get
		{
			// Only mappings that store booleans as non-boolean values supply a true string; any
			// other mapping yields an empty string.
			if (Mapping is INonBooleanBooleanMapping)
			{
				return (((INonBooleanBooleanMapping) Mapping).TrueString);
			}
			else
				return (string.Empty);
		}
	}

	protected override bool CompareFields(ObjectContents ObjContents, IField[] Fields, Datablock ValueSpace, IdTranslationList TranslationList, IDatabaseCollection Databases, int Timestamp)
	{
		// Only the first field is compared, because this mapper uses exactly one column.
		return Mapping.IsEqual(GetEnsuredValue(ObjContents), Fields[0].Value);
	}

	public bool UsesCompatibleMapping(ISingleColumnAttributemapping mapping)
	{
		// Compatible when either side reports no value type, or when both report the same type;
		// e.g. a null ValueType on either side makes the first operand true.
		return !(Mapping.ValueType() != null && mapping.ValueType() != null) || Mapping.ValueType() == mapping.ValueType();
	}

	public TBoldGenericSingleColumnAttributeMapper(AttributeDefinition AttributeDef, IClass umlClass, ClassPersistenceMapper Owner, int MemberIndex, ISingleColumnAttributemapping Mapping, IAttribute attr)
		: base(umlClass, Owner, MemberIndex, attr)
	{
		this.Mapping = Mapping;
		fTargetType = attr.Type_.ObjectType;
		if (Mapping is IGenericSingleColumnAttributemapping)
		{
			fGenericMapping = (IGenericSingleColumnAttributemapping) Mapping;
		}

		// AllowNull comes from the first column definition only; with no definition or no columns,
		// the inherited default is kept.
		if (AttributeDef != null && AttributeDef.Columns.Count > 0)
		{
			AllowNull = AttributeDef.Columns[0].AllowNull;
		}
	}

	public override void ValueFromFields(ObjectContents ObjContents, InexactIdList RequiresExactification, IField[] Fields)
	{
		try
		{
			if (fGenericMapping != null)
			{
				ObjContents.SetMember(MemberIndex, fGenericMapping.ColumnToValue(Fields[0].Value, fTargetType));
			}
			else
			{
				ObjContents.SetMember(MemberIndex, Mapping.ColumnToValue(Fields[0].Value));
			}
		}
		catch (Exception e)
		{
			throw new EcoException(
				$"An error occurred when reading query field value for {ObjectPersistenceMapper.ExpressionName}.{ExpressionName}" +
				Environment.NewLine +
				$"Error: {e.GetType().Name}" + Environment.NewLine +
				$"Message: {e.Message}");
		}
	}

	public override void ValueFromField(ObjectContents ObjContents, InexactIdList RequiresExactification, IField Field)
	{
		try
		{
			if (fGenericMapping != null)
			{
				ObjContents.SetMember(MemberIndex, fGenericMapping.ColumnToValue(Field.Value, fTargetType));
			}
			else
			{
				ObjContents.SetMember(MemberIndex, Mapping.ColumnToValue(Field.Value));
			}
		}
		catch (Exception e)
		{
			throw new EcoException(
				$"An error occurred when reading query field value for {ObjectPersistenceMapper.ExpressionName}.{ExpressionName}" + Environment.NewLine +
				$"Error: {e.GetType().Name}" + Environment.NewLine +
				$"Message: {e.Message}");
		}
	}

	public override void ValueToParams(ObjectContents ObjContents, Datablock ValueSpace, IDataParameter[] __Params, IdTranslationList TranslationList, TDatabaseCollection Databases)
	{
		try
		{
			// A null first parameter is skipped, so nothing is written for this attribute.
			if (__Params[0] != null)
				Mapping.ValueToParameter(GetEnsuredValue(ObjContents), __Params[0]);
		}
		catch (Exception e)
		{
			string objInfo = "";
			if (ObjContents != null && ObjContents.ObjectId != null)
			{
				objInfo = " The object in question:" + ObjContents.ObjectId.ClassId + "-" + ObjContents.ObjectId.Key;
			}

			throw new EcoException(
				$"An error occurred when setting query parameter value for {ObjectPersistenceMapper.ExpressionName}.{ExpressionName}" +
				Environment.NewLine +
				$"Error: {e.GetType().Name}" + Environment.NewLine +
				$"Message: {e.Message}" + Environment.NewLine + objInfo);
		}
	}

	public override void CreatePersistentStorage(IDatabase Database)
	{
		// Kräver att detta anropas när CreatePersistentTableStorage körts på den egna och alla ärvda/föräldra-mapparna!
		base.CreatePersistentStorage(Database);
		if (Mapping is IAutoIncAttributemapping map)
		{
			if (!IsInherited) //Ärvda mappas i sina respektive tabeller
			{
				// Säkerställ autoinc på kolumnen i databasen.
				map.MakeColumnAutoInc(Alias.Table.SqlName,
					ColumnReferences[0].Column.SqlName, Database);
			}
		}
	}
}
}
