/*
 * Fills in missing SQL column types of an OR mapping from the configured persistence mappers, then
 * checks each table's columns. FixTypes builds a fixer and runs Fixit, which walks the mapping in
 * a fixed order: attribute columns, then alias columns (discriminators, keys, time columns), then
 * single-link columns, and finally a per-table check. Links come after aliases because a link
 * whose key is not auto-increment copies the SqlType of the key column, which the alias pass may
 * have just filled. EnsureType fills only an empty type, while ForceType overwrites any type not
 * marked explicit.
 */
using System.Collections;
using Eco.Persistence.Configuration;
using Eco.UmlRt;
using Eco.Interfaces;
using Eco.Collections;
using System;

namespace Eco.Persistence.ORMapping
{
  public class ColumnTypeFixer
  {
    ORMappingDefinition m_Mapping;
    SqlDatabaseConfig m_Config;
    IEcoTypeSystem m_Model;
    PersistenceMapperDictionary m_MapperDictionary;
    /// <summary>
    /// This and m_MapperDictionary stay null when no config is given, and each use of m_Int32Mapper
    /// sits behind a config check.
    /// </summary>
    ISingleColumnAttributemapping m_Int32Mapper;

    /// <summary>
    /// The config may be null. Mapper-based typing and the unquoted column names are then
    /// skipped; a single link with a key still dereferences the config.
    /// </summary>
    static public void FixTypes(ORMappingDefinition mapping, SqlDatabaseConfig config, IEcoTypeSystem model)
    {
      ColumnTypeFixer fixer = new ColumnTypeFixer(mapping, config, model);
      fixer.Fixit();
    }

    ColumnTypeFixer(ORMappingDefinition mapping, SqlDatabaseConfig config, IEcoTypeSystem model)
    {
      m_Mapping = mapping;
      m_Config = config;
      if (config != null)
      {
        m_MapperDictionary = config.PersistenceMappers.GetMapperDictionary();
        m_Int32Mapper = m_MapperDictionary.FindEnsuredSingleColumnMappingByType(typeof(int));
      }
      m_Model = model;
    }

    /// <summary>
    /// The mapper chooses the type from the length. Callers pass -1 for discriminator, key, time
    /// and order columns, where no column length is used.
    /// </summary>
    void EnsureType(ColumnDefinition col, ISingleColumnAttributemapping mapping, int length)
    {
      EnsureType(col, mapping.ColumnType(length));
    }

    void EnsureType(ColumnDefinition col, string sqlType)
    {
      // Example: a column whose SqlType is null or "" gets sqlType unless it is explicit, while a
      // column already holding a type keeps it.
      if (col.SqlType == null || col.SqlType.Length == 0)
        ForceType(col, sqlType);
    }

    static void ForceType(ColumnDefinition col, string sqlType)
    {
      if (!col.TypeIsExplicit)
        col.SqlType = sqlType;
    }

    void EnsureTypes(ColumnCollection cols, IAttributemapping mapping)
    {
      if (mapping == null)
        throw new ArgumentNullException("mapping");
      if (cols == null)
        throw new ArgumentNullException("cols");
      // One call yields every type, sized by the first column's length and matched to columns by
      // position. So cols must not be empty, and the array must have at least cols.Count entries.
      string[] types = mapping.ColumnTypes(cols[0].Length);
      for (int i = 0; i < cols.Count; i++)
      {
        EnsureType(cols[i], types[i]);
      }
    }

    private void Fixit()
    {
      // Only features that are attributes in the model and AttributeDefinitions in the mapping are
      // typed in this pass.
      foreach (ClassDefinition clsDef in m_Mapping.Classes)
      {
        IClass cls = m_Model.GetClassifierByName(clsDef.Name) as IClass;
        foreach (StructuralFeatureDefinition featDef in clsDef.Features)
        {
          IAttribute attr = cls.AllStructuralFeatures.GetItemByName(featDef.Name) as IAttribute;
          if (attr != null)
          {
            AttributeDefinition attrDef = featDef as AttributeDefinition;
            if (attrDef != null)
              FixAttribute(attrDef, attr);
          }
        }
      }
      foreach (ClassDefinition clsDef in m_Mapping.Classes)
      {
        foreach (AliasDefinition aliasDef in clsDef.Aliases)
          FixAlias(aliasDef);
      }

      foreach (ClassDefinition clsDef in m_Mapping.Classes)
      {
        IClass cls = m_Model.GetClassifierByName(clsDef.Name) as IClass;
        foreach (StructuralFeatureDefinition featDef in clsDef.Features)
        {
          IFeature feat = cls.AllStructuralFeatures.GetItemByName(featDef.Name);
          if (feat is IAssociationEnd && featDef is SingleLinkDefinition)
            FixSingleLink(featDef as SingleLinkDefinition);
        }
      }
      foreach (DatabaseDefinition dbDef in m_Mapping.Databases)
      {
        foreach (TableDefinition table in dbDef.Tables)
        {
          // Names are compared ignoring case. For example, "Name" followed by "NAME" raises a
          // warning naming both, and the later column replaces the earlier one for the comparisons
          // that follow.
          Hashtable columnsSoFar = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
          foreach (ColumnDefinition colDef in table.Columns)
          {
            if (columnsSoFar[colDef.Name] != null)
              m_Mapping.Warning(InterfacesStringRes.sDuplicateColumnsWithDifferentCase(table.Name, colDef.Name, (columnsSoFar[colDef.Name] as ColumnDefinition).Name));
            columnsSoFar[colDef.Name] = colDef;
            if (colDef.SqlType == null || colDef.SqlType.Length == 0)
              m_Mapping.Warning(InterfacesStringRes.MissingTypeForColumn(table.Name, colDef.Name));
            // Runs after typing, so with a config every column gets its unquoted and parameter name
            // even when a warning was raised.
            if (m_Config != null)
              colDef.SetUnquotedName(m_Config.DeQuoteName(colDef.Name));
          }
        }
      }
    }


    private void FixAlias(AliasDefinition aliasDef)
    {
      foreach (DiscriminatorImplementation discr in aliasDef.Discriminators)
      {
        if (m_Config != null)
        {
          // A discriminator column takes the type of the mapper named by the discriminator's
          // signature.
          EnsureType(discr.ColumnRef.Column, m_MapperDictionary.FindEnsuredSingleColumnMappingByName(discr.Discriminator.Signature), -1);
        }
      }
      foreach (KeyImplementation keyImp in aliasDef.Keys)
      {
        // An auto-increment id key types its first column here first, so the signature-based
        // EnsureType below finds that column filled and leaves it.
        if (keyImp.Key != null && keyImp.Key.IsId && keyImp.AutoInc && keyImp.Key.KeyMapper is IAutoIncIdMapper)
        {
          EnsureType(keyImp.KeyColumns[0].Column, (keyImp.Key.KeyMapper as IAutoIncIdMapper).ColumnTypeForAutoInc());
        }
        for (int i = 0; i < keyImp.KeyColumns.Count; i++)
        {
          if (m_Config != null && keyImp.Key != null)
          {
            EnsureType(keyImp.KeyColumns[i].Column, m_MapperDictionary.FindEnsuredSingleColumnMappingByName(keyImp.Key.Signature[i]), -1);
          }
          // Key columns are made non-nullable even when there is no config.
          keyImp.KeyColumns[i].Column.AllowNull = false;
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
    /// Uses the first key implementation, or the second one when the first is auto-increment and
    /// another exists. Each link column i is then typed with ForceType, which replaces any type not
    /// marked explicit.
    /// </summary>
    private void FixSingleLink(SingleLinkDefinition singleLinkDef)
    {
      if (m_Config != null && singleLinkDef.OrderColumn != null)
        EnsureType(singleLinkDef.OrderColumn.Column, m_Int32Mapper, -1);
      if (singleLinkDef.Key != null)
      {
        PersistenceMapperDictionary mapDic = m_Config.PersistenceMappers.GetMapperDictionary();
        if (singleLinkDef.Key != null && singleLinkDef.Key.KeyImplementations.Count > 0)
        {
          KeyImplementation implementation = singleLinkDef.Key.KeyImplementations[0];
          if (implementation.AutoInc && singleLinkDef.Key.KeyImplementations.Count > 1)
            implementation = singleLinkDef.Key.KeyImplementations[1];
          for (int i = 0; i < singleLinkDef.Columns.Count; i++)
          {
            if (implementation.AutoInc)
            {
              ISingleColumnAttributemapping mapping = mapDic.FindEnsuredSingleColumnMappingByName(singleLinkDef.Key.Signature[i]);
              // An auto-increment mapping is swapped for the mapping registered for its ValueType.
              // For example, an auto-increment mapping with ValueType int becomes the mapping
              // found for int.
              if (mapping is IAutoIncAttributemapping)
                mapping = mapDic.FindEnsuredSingleColumnMappingByType(mapping.ValueType());
              ForceType(singleLinkDef.Columns[i], mapping.ColumnType(-1));
            }
            else
            {
              // Otherwise the link column copies the SqlType of the key column at the same
              // position, which the alias pass may have set.
              ColumnDefinition ken = implementation.KeyColumns[i].Column;
              ForceType(singleLinkDef.Columns[i], ken.SqlType);
            }
          }
        }
      }
    }

    private void FixAttribute(AttributeDefinition attrDef, IAttribute attr)
    {
      if (m_Config == null)
        return;
      // The lookup uses the definition's mapper name, the qualified name (for example
      // "Person.Name") and the attribute's object type. A single-column mapping is checked first
      // and sized by the first column's length. Any other attribute mapping types every column,
      // and any other result leaves the columns untouched.
      object attrMap = m_MapperDictionary
        .FindMapping(attrDef.AttributeMapper,
        attr.Owner.Name + "." + attr.Name,
        attr.Type_.ObjectType);
      if (attrMap is ISingleColumnAttributemapping)
        EnsureType(attrDef.Columns[0], (attrMap as ISingleColumnAttributemapping).ColumnType(attrDef.Columns[0].Length));
      else if (attrMap is IAttributemapping)
        EnsureTypes(attrDef.Columns, attrMap as IAttributemapping);
    }
  }
}
