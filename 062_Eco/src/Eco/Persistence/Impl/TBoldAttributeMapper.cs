/*
 * Maps one modeled attribute between an object's member value and one or more database columns,
 * handing each conversion to an IAttributemapping. Reading gathers the raw field values, one per
 * column reference and in the same order, and asks the mapping to build the member value. Writing
 * asks the mapping to fill the query parameters from the member value. Optimistic locking compares
 * the current member value with freshly read fields through the same mapping. Conversion errors
 * are rethrown as EcoException naming the class and the member.
 */
using System;
using Eco.UmlRt;
using Eco.DataRepresentation;
using System.Data;
using Eco.Persistence.ORMapping;
using Eco.Persistence.Connection;
using Eco.Exceptions;
using Eco.Framework;

namespace Eco.Persistence.Impl
{
    public abstract class TBoldAbstractGenericAttributeMapper : TBoldMemberPersistenceMapper
    {
        public TBoldAbstractGenericAttributeMapper(IClass umlClass, ClassPersistenceMapper Owner, int MemberIndex, IStructuralFeature StructuralFeature)
            : base(umlClass, Owner, MemberIndex, StructuralFeature) { }
    }

    /// <summary>
    /// BaseClass for Attributemapping. Atributes are typically mapped to a single column (exceptions are valueTypes and similar)
    /// </summary>
    public class TBoldGenericAttributeMapper : TBoldAbstractGenericAttributeMapper
    {
        /// <summary>
        /// Conversion strategy used for reading, writing, comparison and the boolean true string;
        /// it is set once, in the constructor.
        /// </summary>
        private IAttributemapping fMapping = null;
        private int fColumnCount = 0;
        public TBoldGenericAttributeMapper(AttributeDefinition AttributeDef, IClass umlClass, ClassPersistenceMapper Owner, int MemberIndex, IAttributemapping Mapping, IAttribute attr)
            : base(umlClass, Owner, MemberIndex,attr)
        {
            fMapping = Mapping;
            // When the attribute definition has columns, nullability comes from the first column
            // and replaces the value the base constructor took from the attribute.
            if (AttributeDef != null && AttributeDef.Columns.Count > 0)
            {
                this.AllowNull = AttributeDef.Columns[0].AllowNull;
            }
            fColumnCount = AttributeDef != null ? AttributeDef.Columns.Count : 0;
        }
        
        /// <summary>
        /// Fields must hold at least as many entries as ColumnReferences, in the same order, as the
        /// base class's ValueFromQuery builds them.
        /// </summary>
        public override void ValueFromFields(ObjectContents ObjContents, InexactIdList RequiresExactification, IField[] Fields)
        {
            object[] __ValueArray = new object[ColumnReferences.Count];
            for (int i=0; i < ColumnReferences.Count; i++)
            {
                __ValueArray[i] = Fields[i].Value;
            }
            try
            {
                // Only the conversion and the assignment are guarded. If ColumnsToValue throws,
                // SetMember is never reached, so the member keeps its old value and the failure
                // surfaces as an EcoException carrying the original exception's type name and
                // message.
                ObjContents.SetMember(MemberIndex, fMapping.ColumnsToValue(__ValueArray));
            }
            catch (Exception e)
            {
                throw new EcoException(
                    String.Format("An error occurred when reading query field values for {0}.{1}", ObjectPersistenceMapper.ExpressionName, ExpressionName)
                    + Environment.NewLine
                    + String.Format("Error: {0}",e.GetType().Name)
                    + Environment.NewLine
                    + String.Format("Message: {0}",e.Message)
                    );
            }
        }

        /// <summary>
        /// Parameters arrive in column order; when called through ValueToQuery, entries for
        /// read-only columns are null.
        /// </summary>
        public override void ValueToParams(ObjectContents ObjContents,
            Datablock ValueSpace,
            IDataParameter[] __Params,
            IdTranslationList TranslationList,
            TDatabaseCollection Databases)
        {
            try
            {
                fMapping.ValueToParameters(GetEnsuredValue(ObjContents), __Params);
            }
            catch (Exception e)
            {
                // The object identity is added only when both the contents and its id are present;
                // for example, class id 5 and key 17 give " The object in question:5-17".
                String OpId="";
                if (ObjContents!=null && ObjContents.ObjectId != null)
                {
                    OpId =" The object in question:"+ ObjContents.ObjectId.ClassId.ToString() + "-" + ObjContents.ObjectId.Key.ToString();
                }
                throw new EcoException(
                    String.Format("An error occurred when setting query parameter values for {0}.{1}", ObjectPersistenceMapper.ExpressionName, ExpressionName)
                    + Environment.NewLine
                    + String.Format("Error: {0}", e.GetType().Name)
                    + Environment.NewLine
                    + String.Format("Message: {0}", e.Message)
                    + Environment.NewLine
                    + OpId
                    );
            }

        }

        /// <summary>
        /// Returns true when the mapping judges the in-memory value equal to the values just read.
        /// The base CompareFieldsForMember relies on this result and logs an optimistic locking
        /// failure when it is false.
        /// </summary>
        protected override bool CompareFields(ObjectContents ObjContents, IField[] Fields, Datablock ValueSpace, IdTranslationList TranslationList, Eco.Persistence.Connection.IDatabaseCollection Databases, int Timestamp)
        {
            object[] valueArray = new object[ColumnReferences.Count];
            for (int i = 0; i < ColumnReferences.Count; i++)
            {
                valueArray[i] = Fields[i].Value;
            }

            return fMapping.IsEqual(GetEnsuredValue(ObjContents), valueArray);
        }

        /// <summary>
        /// Overrides the base default of an empty string, but only when the mapping also implements
        /// INonBooleanBooleanMapping; any other mapping still yields an empty string.
        /// </summary>
        public override string BooleanTrueString
        {
            get
            {
                if (fMapping is INonBooleanBooleanMapping)
                    return ((INonBooleanBooleanMapping)fMapping).TrueString;
                return String.Empty;
            }
        }
    }
}
