/*
 * Fills in missing SQL column types across an OR mapping, using the persistence mappers from the
 * database config and the classes of the type system. FixTypes builds a private instance and runs
 * Fixit, which makes four passes in a fixed order: attribute columns, then alias discriminator,
 * key and time columns, then single-link columns, then a per-table check. Single links come after
 * aliases because a link column can copy the type of the referenced key column, which the alias
 * pass may have just set. EnsureType writes only into empty types, and ForceType never touches a
 * column whose type is explicit.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Eco.UmlRt;
using Eco.Persistence.Configuration;
using Eco.Interfaces;

namespace Eco.Persistence.ORMapping
{
	public class ColumnTypeFixer
	{
		/// <summary>
		/// With a null config no mapper dictionary is loaded, attribute columns are skipped, and
		/// the alias pass only types auto-inc id columns and marks key columns non-nullable.
		/// </summary>
		public static void FixTypes(ORMappingDefinition mapping, SqlDatabaseConfig config, IEcoTypeSystem model)
		{
			ColumnTypeFixer fixer = new ColumnTypeFixer(mapping, config, model);

			fixer.Fixit();
		}

		ORMappingDefinition m_Mapping;
		SqlDatabaseConfig m_Config;
		IEcoTypeSystem m_Model;
		PersistenceMapperDictionary m_MapperDictionary;

		/// <summary>
		/// Mapper for Int32 values, used to type start time, stop time and single-link order
		/// columns; it stays null when no config is given.
		/// </summary>
		ISingleColumnAttributemapping m_Int32Mapper;

		private ColumnTypeFixer(ORMappingDefinition mapping, SqlDatabaseConfig config, IEcoTypeSystem model)
		{
			m_Mapping = mapping;
			m_Config = config;
			if (config != null)
			{
				m_MapperDictionary = config.PersistenceMappers.GetMapperDictionary();
				m_Int32Mapper = m_MapperDictionary.FindEnsuredSingleColumnMappingByType(typeof(Int32));
			}
			m_Model = model;
		}

		/// <summary>
		/// Asks the mapper for its SQL type at the given length; every caller in this class passes
		/// -1 here.
		/// </summary>
		private void EnsureType(ColumnDefinition col, ISingleColumnAttributemapping mapping, int length)
		{
			EnsureType(col, mapping.ColumnType(length));
		}

		/// <summary>
		/// Only a null or empty SqlType counts as missing, so a type set by the mapping file or by
		/// an earlier pass is kept.
		/// </summary>
		private void EnsureType(ColumnDefinition col, string sqlType)
		{
			if (col.SqlType == null || col.SqlType.Length == 0)
				ForceType(col, sqlType);
		}

		/// <summary>
		/// Unlike EnsureType this replaces an existing type, but a column whose type was given
		/// explicitly is left as it is.
		/// </summary>
		private static void ForceType(ColumnDefinition col, string sqlType)
		{
			if (!col.TypeIsExplicit)
				col.SqlType = sqlType;
		}



		/// <summary>
		/// One ColumnTypes call, sized by the first column's length, supplies a type for every
		/// column, and outTypes[i] goes to cols[i]. The mapper must therefore return at least as
		/// many types as there are columns, and an empty collection fails when cols[0] is read.
		/// </summary>
		private void EnsureTypes(ColumnCollection cols, IAttributemapping mapping)
		{
			if (mapping == null)
				throw new ArgumentNullException("mapping");
			if (cols == null)
				throw new ArgumentNullException("cols");
			string[] outTypes = mapping.ColumnTypes(cols[0].Length);

			for (int i = 0; i < cols.Count; i++)
			{
				EnsureType(cols[i], outTypes[i]);
			}
		}

		private void Fixit()
		{
			ClassDefinition classDef;
			IClass umlClass;
			StructuralFeatureDefinition structFeatDef;
			IAttribute umlAttr;
			AttributeDefinition attrDef;

			// Only features that are attributes both in the mapping and in the model get types,
			// and only when a config is present.
			foreach (ClassDefinition el in m_Mapping.Classes)
			{
				classDef = el as ClassDefinition;
				Debug.Assert(classDef != null);

				umlClass = m_Model.GetClassifierByName(classDef.Name) as IClass;
				foreach (StructuralFeatureDefinition ec in classDef.Features)
				{
					structFeatDef = ec as StructuralFeatureDefinition;
					umlAttr = umlClass.AllStructuralFeatures.GetItemByName(structFeatDef.Name) as IAttribute;

					attrDef = structFeatDef as AttributeDefinition;

					if (m_Config != null && umlAttr != null && attrDef != null)
						FixAttribute(attrDef, umlAttr);
				}
			}

			// The second pass covers aliases, which hold the discriminator, key and start/stop
			// time columns.
			foreach (ClassDefinition dt in m_Mapping.Classes)
			{
				classDef = dt as ClassDefinition;
				Debug.Assert(classDef != null);

				foreach (AliasDefinition k in classDef.Aliases)
					FixAlias(k);
			}

			// This pass must follow the alias pass so that key columns referenced by single links
			// already carry types.
			foreach (ClassDefinition @do in m_Mapping.Classes)
			{
				classDef = @do as ClassDefinition;
				Debug.Assert(classDef != null);

				umlClass = m_Model.GetClassifierByName(classDef.Name) as IClass;
				foreach (StructuralFeatureDefinition @as in classDef.Features)
				{
					structFeatDef = @as as StructuralFeatureDefinition;

					IStructuralFeature structFeat = umlClass.AllStructuralFeatures.GetItemByName(structFeatDef.Name);


					if (structFeat is IAssociationEnd && structFeatDef is SingleLinkDefinition)
						FixSingleLink(structFeatDef as SingleLinkDefinition);
				}
			}

			// Check that there are no duplicate column names in the tables (case-insensitive)
			// and that there are no columns without data type specifications
			foreach (DatabaseDefinition dbDef in m_Mapping.Databases)
			{
				foreach (TableDefinition tableDef in dbDef.Tables)
				{
					// A fresh case-insensitive table per database table, so "Name" and "NAME" warn
					// only inside one table. Each column then replaces the stored entry, so a
					// third clash names the second column, not the first.
					Hashtable insensitiveHash = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
					foreach (ColumnDefinition colDef in tableDef.Columns)
					{
						if (insensitiveHash[colDef.Name] != null)
							this.m_Mapping.Warning(InterfacesStringRes.sDuplicateColumnsWithDifferentCase
								(tableDef.Name, colDef.Name, ((ColumnDefinition)insensitiveHash[colDef.Name]).Name));

						insensitiveHash[colDef.Name] = colDef;

						if (colDef.SqlType == null || colDef.SqlType.Length == 0)
							m_Mapping.Warning(InterfacesStringRes.MissingTypeForColumn(tableDef.Name, colDef.Name));
					}
				}
			}
		}

		/// <summary>
		/// An auto-inc id key first gets its mapper's auto-inc type on its first column; the
		/// signature-based EnsureType below then leaves that column alone, because its type is no
		/// longer empty. Every key column is made non-nullable whether or not a config is present.
		/// </summary>
		private void FixAlias(AliasDefinition aliasDef)
		{
			foreach (DiscriminatorImplementation discriminator in aliasDef.Discriminators)
			{
				if (m_Config != null)
				{
					EnsureType(discriminator.ColumnRef.Column, m_MapperDictionary.FindEnsuredSingleColumnMappingByName(discriminator.Discriminator.Signature), -1);
				}
			}

			foreach (KeyImplementation key in aliasDef.Keys)
			{
				if (key.Key.IsId && key.AutoInc && key.Key.KeyMapper is IAutoIncIdMapper)
				{
					EnsureType(key.KeyColumns[0].Column, (key.Key.KeyMapper as IAutoIncIdMapper).ColumnTypeForAutoInc());
				}

				for (int i = 0; i < key.KeyColumns.Count; i++)
				{
					if (m_Config != null)
					{
						EnsureType(key.KeyColumns[i].Column, m_MapperDictionary.FindEnsuredSingleColumnMappingByName(key.Key.Signature[i]), -1);
					}
					key.KeyColumns[i].Column.AllowNull = false;
				}
			}

			if (m_Config != null)
			{
				if (aliasDef.StartTimeColumn != null)
					EnsureType(aliasDef.StartTimeColumn.Column, m_Int32Mapper, -1);
				if (aliasDef.StopTimeColumn != null)
					EnsureType(aliasDef.StopTimeColumn.Column, m_Int32Mapper, -1);
			}
		}

		/// <summary>
		/// The referenced key's first implementation is used unless it is auto-inc and a second one
		/// exists; for example, implementations [autoinc, plain] give the plain one. For an
		/// auto-inc implementation the type comes from the signature's mapper. An auto-inc mapper
		/// is swapped for the plain mapper of its value type, so the link column gets an ordinary
		/// type. Otherwise the type is copied from the implementation's own key column.
		/// </summary>
		private void FixSingleLink(SingleLinkDefinition singleLinkDef)
		{
			if (m_Config != null && singleLinkDef.OrderColumn != null)
				EnsureType(singleLinkDef.OrderColumn.Column, m_Int32Mapper, -1);

			if (singleLinkDef.Key != null)
			{
				PersistenceMapperDictionary mapperDict = m_Config.PersistenceMappers.GetMapperDictionary();

				if (singleLinkDef.Key != null && singleLinkDef.Key.KeyImplementations.Count > 0)
				{
					KeyImplementation keyImpl = singleLinkDef.Key.KeyImplementations[0];
					if (keyImpl.AutoInc && singleLinkDef.Key.KeyImplementations.Count > 1)
						keyImpl = singleLinkDef.Key.KeyImplementations[1];

					for (int i = 0; i < singleLinkDef.Columns.Count; i++)
					{
						if (keyImpl.AutoInc)
						{
							ISingleColumnAttributemapping mapping = mapperDict.FindEnsuredSingleColumnMappingByName(singleLinkDef.Key.Signature[i]);
							if (mapping is IAutoIncAttributemapping)
								mapping = mapperDict.FindEnsuredSingleColumnMappingByType(mapping.ValueType());

							ForceType(singleLinkDef.Columns[i], mapping.ColumnType(-1));
						} 
						else
						{
							ColumnDefinition colDef = keyImpl.KeyColumns[i].Column;
							ForceType(singleLinkDef.Columns[i], colDef.SqlType);
						}
					}
				}
			}
		}


		/// <summary>
		/// The mapper is found from the declared mapper name, the "Owner.Attribute" name (for
		/// example "Person.Name") and the model type. A single-column mapper types the first column
		/// at that column's length, and any other attribute mapper types all columns. A mapping
		/// that is neither leaves the columns untouched.
		/// </summary>
		private void FixAttribute(AttributeDefinition attrDef, IAttribute attr)
		{
			object mapping = m_MapperDictionary.FindMapping(attrDef.AttributeMapper, attr.Owner.Name + "." + attr.Name, attr.Type_.ObjectType);
			if (mapping is ISingleColumnAttributemapping)
				EnsureType(attrDef.Columns[0], (mapping as ISingleColumnAttributemapping).ColumnType(attrDef.Columns[0].Length));
			else if (mapping is IAttributemapping)
				EnsureTypes(attrDef.Columns, mapping as IAttributemapping);
		}
	}
}
