/*
 * Creates MySQL full-text indexes for model attributes whose "MySql.FullTextIndex" tagged value is
 * non-empty. AddFullTexIndex borrows a connection from the mapper's pool, initializes the runtime
 * mapping provider on it, and seeds an empty column list for every mapped table. It then walks
 * every attribute of every class, resolves the first column of its attribute mapping, and groups
 * those columns by table without duplicates. Last, it issues one ALTER TABLE per table with tagged
 * columns, and hands back the query and the connection even if a statement fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Text;
using Eco.MySql.FullTextSupport;
using MySql.Data.MySqlClient;
using Eco.UmlRt;
using Eco.Collections;
using Eco.Persistence.Connection;
using Eco.Persistence.ORMapping;
using Eco.Persistence;
namespace Eco.MySql.FullTextSupport
{
  class FullTextIndexer
  {
    public void AddFullTexIndex(PersistenceMapperDb pmapper, IEcoTypeSystem typeSystem)
    {

      // Keyed by table so each table gets at most one combined full-text index; every mapped table
      // is seeded below so the lookup by tableDef finds a list.
      Dictionary<TableDefinition, IList<ColumnDefinition>> fullTextCols = new Dictionary<TableDefinition, IList<ColumnDefinition>>();
      IDatabase currentDatabase = pmapper.ConnectionPool.RetrieveDatabaseConnection(true);

      // Mapping must be initialized before it is read, since both the table list and the class
      // definitions come from it.
      pmapper.EffectiveRunTimeMappingProvider.Initialize(typeSystem, currentDatabase, pmapper.SqlDatabaseConfig, false);
      foreach (TableDefinition table in pmapper.EffectiveRunTimeMappingProvider.Mapping.Databases.Any.Tables)
      {
        fullTextCols.Add(table, new List<ColumnDefinition>());
      }


      foreach (IClass classifier in typeSystem.AllClasses)
      {
        ClassDefinition classDef = pmapper.EffectiveRunTimeMappingProvider.Mapping.Classes[classifier.Name];      
        foreach(IStructuralFeature structuralfeature in classifier.AllStructuralFeatures)
        {
          if (structuralfeature is IAttribute)
          {
            // Any non-empty tag value marks the attribute; the value itself is not used.
            var fts = structuralfeature.TaggedValues.ValueForTag("MySql.FullTextIndex", "");
            if(fts != "")
            {
              AttributeDefinition attrDef = classDef.AllFeatures[structuralfeature.Name] as AttributeDefinition;
              // Only the first column of the attribute's mapping is indexed.
              ColumnDefinition colDef = attrDef.Columns[0];

              TableDefinition tableDef = colDef.Table;
              // Keeps a column from being listed twice when several visited attributes resolve to
              // it, for example one reached again through a subclass's AllStructuralFeatures.
              if (fullTextCols[tableDef].Contains(colDef) == false)
                fullTextCols[tableDef].Add(colDef);
              
            }
          }

        }
      }
      IExecQuery query = currentDatabase.GetExecQuery();
      try
      {
        foreach (var key in fullTextCols.Keys)
        {
          IList<ColumnDefinition> cols = fullTextCols[key];
          StringBuilder sb = new StringBuilder();
          // Tables without tagged columns are skipped, so a model with no tags issues no SQL.
          if (cols.Count > 0)
          {
            foreach (ColumnDefinition colDef in cols)
            {
              // For tagged columns Title and Body in table Doc this builds "ALTER TABLE Doc ADD
              // FULLTEXT INDEX (Title, Body)".
              if (sb.Length > 0)
                sb.Append(", ");
              sb.Append(colDef.Name);
            }
            string stmt = string.Format("ALTER TABLE {0} ADD FULLTEXT INDEX ({1})", key.Name, sb.ToString());
            query.AssignSqlText(stmt);
            query.ExecSql();
          }
        }
      }
      finally
      {
        // Runs even when an ALTER TABLE throws, so the query and the pooled connection are always
        // handed back.
        currentDatabase.ReleaseExecQuery(query);
        pmapper.ConnectionPool.ReturnDatabaseConnection(currentDatabase);
      }
     
    }

  
  }
}
