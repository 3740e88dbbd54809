using System;
using System.Data;
using System.Text;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;

using Eco.Support;
using Eco.Constants;
using Eco.TransientObjects;
using Eco.ObjectRepresentation;
using Eco.DataRepresentation;
using Eco.Persistence.Configuration;
using Eco.Persistence.Connection;
using Eco.Persistence.ORMapping;
using Eco.Interfaces;
using Eco.Exceptions;

namespace Eco.Persistence
{
	/// <summary>
	/// Keys come from the object's own key attributes; several key columns are stored together as
	/// one array key.
	/// </summary>
	public class AttributeKeyMapper : GenericKeyMapper, IKeyMapper
	{
		#region IKeyMapper Members
		
		/// <summary>
		/// Transfers an ObjectId to a set of parameters.
		/// </summary>
		/// <param name="id">The ObjectId to transfer.</param>
		/// <param name="parameters">An array of IDataParameters to transfer to.</param>
		public void IdToParameters(ObjectId id, IDataParameter[] parameters)
		{
			if (id == null)
			{
				// A null id binds null to every key column.
				for(int i=0;i<KeyMappers.Count;i++)
					GetKeyMapper(i).ValueToParameter(null, parameters[i]);
			}
			else
			{
				if (KeyMappers.Count == 1)
					GetKeyMapper(0).ValueToParameter(id.Key, parameters[0]);
				else
				{
					// With several columns the key must be an array holding one item per column in
					// mapping order.
					ContentEqualArray idObj = id.Key as ContentEqualArray;
					for(int i=0; i<KeyMappers.Count;i++)
						GetKeyMapper(i).ValueToParameter(idObj.GetItem(i), parameters[i]);
				}
			}
		}

		private object GetFieldValue(int fieldno, IField[] keyFields)
		{
			IField field = keyFields[fieldno];
			// A null column becomes null, which invalidates a multi-column key below.
			if (field.IsNull)
				return null;
			else
				return GetKeyMapper(fieldno).ColumnToValue(field.Value);
		}

		/// <summary>
		/// Creates an alternative id from the IFields present.
		/// </summary>
		/// <param name="keyFields">An IField array.</param>
		/// <param name="keyMappers">The ClassInfo's key attribute list</param>
		/// <param name="classId">The internal class identifier</param>
		/// <param name="timeStamp">The internal timestamp or int.MaxValue if not set.</param>
		/// <returns>An ObjectId representing the contents of the IFields.</returns>
		public ObjectId IdFromFields(IField[] keyFields, ArrayList keyMappers, int classId, int timeStamp)
		{
			object obj;
			if (KeyMappers.Count == 1)
				obj = GetFieldValue(0, keyFields);
			else
			{
				ContentEqualArray idArr = new ContentEqualArray(KeyMappers.Count);
				for(int i=0; i<KeyMappers.Count; i++)
				{
					obj = GetFieldValue(i, keyFields);
					// If any part of a composite key is null, the whole id is discarded and null
					// is returned.
					if(obj == null)
					{
						idArr = null;
						break;
					}
					idArr.SetItem(i, obj);
				}
				obj = idArr;
			}
			// A single null column likewise yields no id.
			if(obj == null)
				return null;
			if (timeStamp != int.MaxValue)
				return new TimestampedDefaultId(obj, classId, timeStamp);
			else
				return new DefaultId(obj, classId);
		}

		/// <summary>
		/// Number of columns used by the key attribute
		/// </summary>
		/// <returns>The number of columns used to store key attributes</returns>
		public int ColumnCount()
		{
			// One column per key attribute.
			return KeyMappers.Count;
		}

		/// <summary>
		/// Reserve an id. Not applicable to AttributeKeyMapper.
		/// </summary>
		public void ReserveId()
		{
		}

		/// <summary>
		/// Not applicable to AttributeKeyMapper.
		/// </summary>
		/// <param name="db">A database storage, typically a database.</param>
		/// <param name="oldId">An old objectId.</param>
		/// <returns>Always null.</returns>
		public ObjectId NewIdPreUpdate(IDatabase db, ObjectId oldId)
		{
			// This mapper never makes ids before the update; they come from attributes.
			return null;
		}

		private object GetMemberValue(object member, IdTranslationList translationList, bool isOrderColumn)
		{
			// References to other objects contribute the referenced object's stored key, or its
			// order number for an order column.
			SingleAssociationEnd savalue = member as SingleAssociationEnd;
			if (savalue != null)
			{
				if (savalue.Id != null)
				{
					// The referenced id is translated first so keys made in the same update are
					// used.
					ObjectId referencedId = translationList.TranslateToNewId(savalue.Id);
					// A referenced object that is not yet storable cannot form part of a key.
					if (!referencedId.IsStorable)
						throw new EcoException(InterfacesStringRes.sInternalIdEncountered);
					if (isOrderColumn)
						return savalue.OrderNo;
					else
						return referencedId.Key;
				}
				else
					return null;
			}
			else
				return member;
		}

		/// <summary>
		/// Retrieves a new Id from an list of existing members.
		/// </summary>
		/// <param name="objContents">The ObjectContents to retrieve an id from.</param>
		/// <param name="memberIndexes">The indexes of the objetc member pointing to the members which constitute the Id.</param>
		/// <param name="translationList">A list of translations of Ids between producer and storage.</param>
		/// <returns>An ObjectId based on the members in the ObjectContents.</returns>
		public ObjectId NewIdFromAttributes(ObjectContents objContents, ArrayList memberIndexes, IdTranslationList translationList)
		{
			if(memberIndexes == null)
				throw new ArgumentNullException("memberIndexes");
			if(objContents == null)
				throw new ArgumentNullException("objContents");

			MemberIndexColumnIndex mici;
			if (memberIndexes.Count == 1)
			{
				mici = memberIndexes[0] as MemberIndexColumnIndex;
				// Every key member must be assigned; otherwise no id can be built and the call
				// throws.
				if (!objContents.IsMemberAssigned(mici.MemberIndex))
					throw new InvalidOperationException(InterfacesStringRes.sKeyAttributeHasNoValue);
				return new DefaultId(GetMemberValue(objContents.GetMember(mici.MemberIndex), translationList, mici.IsOrderColumn), objContents.ObjectId.ClassId);
			}
			else
			{
				ContentEqualArray key = new ContentEqualArray(memberIndexes.Count);
                for (int i = 0; i < memberIndexes.Count; i++)
                {
                    mici = memberIndexes[i] as MemberIndexColumnIndex;
                    if (!objContents.IsMemberAssigned(mici.MemberIndex))
                        throw new InvalidOperationException(InterfacesStringRes.sKeyAttributeHasNoValue);
                    key.SetItem(i, GetMemberValue(objContents.GetMember(mici.MemberIndex), translationList, mici.IsOrderColumn));
                }
				return new DefaultId(key, objContents.ObjectId.ClassId);
			}
		}

		/// <summary>
		/// No code.
		/// </summary>
		/// <param name="db">The database to extend the mapping for.</param>
		public void InitializePSDescriptions(DatabaseDefinition db)
		{}

		/// <summary>
		/// No code.
		/// </summary>
		/// <param name="db">A database storage, typically a database.</param>
		public void InitializeDatabase(IDatabase db)
		{}

		/// <summary>
		/// No code.
		/// </summary>
		/// <param name="script">The script lines to add to.</param>
		public void InitializeDatabaseScript(StringCollection script)
		{}

		/// <summary>
		/// Indicates how id would be generated, in this case it returned FromAttributes.
		/// </summary>
		/// <see cref="IdAllocationMode"/>
		/// <returns>FromAttributes</returns>
		public IdAllocationMode GetIdAllocationMode()
		{
			return IdAllocationMode.FromAttributes;
		}

		/// <summary>
		/// Indicates the database column type necesary to store the attribute.
		/// </summary>
		/// <param name="keyMappers"> the ClassInfo's key attribute list </param>
		/// <param name="columnNum">the number of the column in the class's table</param>
		/// <returns>The type of the column</returns>
		public string ColumnType(ArrayList keyMappers, int columnNum)
		{
			if(keyMappers == null)
				throw new ArgumentNullException("keyMappers");
            // Column type is read from the key attribute's own mapping; passing -1 means no
            // specific column number.
            return (keyMappers[columnNum] as ISingleColumnAttributemapping).ColumnType(-1);
		}

		/// <summary>
		/// Method used to initialize a key mapper.
		/// </summary>
		/// <param name="config">A sqldatabaseconfig needed to create the database mapping.</param>
		/// <param name="keyMappers">A list of key attributs as parameters.</param>
		public void Initialize(SqlDatabaseConfig config, ArrayList keyMappers)
		{
            InternalInitialize(config, keyMappers);
		}

		#endregion

		#region GenericKeyMapper Members
        /// <summary>
        /// Constructor.
        /// </summary>
        public AttributeKeyMapper()
            : base()
        {
        }
		private string GetParamStr(ObjectId id, int idIndex, int fieldIndex, bool useParams, IParameterized parameterized,string idPrefix)
		{
			object idKey = id.Key;
			object idVal = null;
			// Composite keys are unpacked by field position; a single key is used as is.
			if (KeyMappers.Count > 1)
			{
				ContentEqualArray ArrayKey = idKey as ContentEqualArray;
				idVal = ArrayKey.GetItem(fieldIndex);
			}
			else
				idVal = idKey;

			// Only int values go inline, and only when the parameter limit is exceeded.
			if (!useParams && idVal is int)
			{
				return GetKeyMapper(fieldIndex).DefaultDbValue(idVal.ToString(), SqlDatabaseConfig);
			}
			else
			{
				// Numbering is columns times id index plus field plus 1; with 2 columns, id 1
				// field 0 gives ID3 and field 1 gives ID4, so every name is unique.
				string parStr = string.Format("{0}ID{1}", idPrefix, (KeyMappers.Count*idIndex + fieldIndex + 1).ToString(System.Globalization.CultureInfo.InvariantCulture));

                IDataParameter param;
                if (parameterized != null)
				{
					param = parameterized.ParamByName(parStr);
                    GetKeyMapper(fieldIndex).ValueToParameter(idVal, param);
				}
				return ":" + parStr;
			}
		}

		public override string IdListToWhereFragment(ObjectIdCollection idList, IParameterized parameterized, StringCollection idColumns, string idPrefix)
		{
			if(idList == null)
				throw new ArgumentNullException("idList");
			if(idColumns == null)
				throw new ArgumentNullException("idColumns");
			// The limit counts each bound column, so 10 ids of 3 columns use 30 against the limit.
			bool useParams = (idList.Count*KeyMappers.Count <= SqlDatabaseConfig.MaxParamsInIdList);
			string whereclaus;

			if (KeyMappers.Count == 1)
			{
				whereclaus = idColumns[0];
				if (idList.Count == 1)
					whereclaus = whereclaus + " = " + GetParamStr(idList.Any, 0, 0, useParams, parameterized,idPrefix);
				else
				{
					StringCollection strings  = new StringCollection();
					// Numbering starts at 0 here, giving ID1, ID2 and so on because of the +1 in
					// the name.
					int i = 0;
					foreach (ObjectId id in idList)
					{
						strings.Add(GetParamStr(id, i, 0, useParams,parameterized, idPrefix));
						i++;
					}
					whereclaus = whereclaus + EcoSupport.SeparateStringCollection(strings, ", ", " IN (", ")");
				}
				return whereclaus;
			}
			else
			{
				//id in ((1,2), (2,3), (4,5))
				//combine: (id = 1 and id2 = 2) OR (id = 2 and id2 = 3) OR (id = 4 and id2 = 5)
				StringBuilder sb  = new StringBuilder();
				int i = 0;
				// Composite keys cannot use IN with a column list, so each id becomes an AND group
				// and the groups are joined with OR inside one outer pair of brackets.
				sb.Append("(");
				foreach (ObjectId id in idList)
				{
					if(i>0)
						sb.Append(" OR ");
					sb.Append("(");
					for(int j=0; j<KeyMappers.Count; j++)
					{
						if(j>0)
							sb.Append(" AND ");
						// Column names are matched to key fields by position, so idColumns must
						// follow the mapping order.
						sb.Append(idColumns[j]);
						sb.Append(" = ");
						sb.Append(GetParamStr(id, i, j, useParams, parameterized, idPrefix));
					}
					sb.Append(")");
					i++;
				}
				sb.Append(")");
				return sb.ToString();
			}
		}

		#endregion
	}
}
