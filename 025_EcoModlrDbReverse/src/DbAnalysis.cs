/*
 * Cleans up a reversed database model one table at a time. Within each table, foreign keys that
 * share a signature are deleted, so only the first key seen with each signature remains. Then a
 * table whose primary key has exactly two columns, each the only source column of its own
 * single-column foreign key, is marked as a link table, and those keys are flagged. Duplicates are
 * deleted before the link-table test reads the foreign key lists.
 */
using System.Collections.Generic;
namespace Eco.Modlr.DbReverse
{

  public class DbAnalysis
  {
    public DbAnalysis()
    {
    }

    public void Analyze(Database db)
    {
      foreach (Schema sch in db.Schemas)
        foreach (Table t in sch.Tables)
          AnalyzeTable(t);

    }

    private void AnalyzeTable(Table t)
    {
      CheckDupeFKs(t);
      CheckLinkTables(t);
    }

    private static void CheckLinkTables(Table t)
    {
      if (t.PrimaryKey != null)
      {
        if (t.PrimaryKey.Columns.Count == 2)
        {
          bool isLinkTableCandidate = true;
          foreach (Column c in t.PrimaryKey.Columns)
          {
            bool thisIsMemberOfSingleRefToForeignTable = false;
            foreach (ForeignKey fk in t.ForeignKeys)
            {
              if (fk.SourceColumns.Count == 1 && fk.SourceColumns[0] == c && fk.SourceColumns[0].SourceFKs.Count == 1)
              {
                thisIsMemberOfSingleRefToForeignTable = true;
              }
            }
            // A single column without such a key makes the table fail. For example, key (a, b)
            // where only a qualifies gives false.
            isLinkTableCandidate &= thisIsMemberOfSingleRefToForeignTable;

          }
          // Set to true or false only for tables with a two-column primary key; other tables keep
          // their previous value.
          t.IsLinkTable = isLinkTableCandidate;
          if (t.IsLinkTable)
          {
            foreach (Column c in t.PrimaryKey.Columns)
            {
              // The test above required exactly one entry in SourceFKs, so index 0 is that
              // column's only foreign key.
              c.SourceFKs[0].IsLinkTableFK = true;
            }
          }
        }
      }
    }

    private static void CheckDupeFKs(Table t)
    {
      Dictionary<string, ForeignKey> signatures = new Dictionary<string, ForeignKey>();
      List<ForeignKey> fksToDelete = new List<ForeignKey>();
      foreach (ForeignKey fk in t.ForeignKeys)
      {
        string sig = fk.GetSignature();
        // Later keys with a seen signature are only collected here and deleted after this loop,
        // outside the enumeration of ForeignKeys.
        if (signatures.ContainsKey(sig))
          fksToDelete.Add(fk);
        else
          signatures[sig] = fk;
      }
      foreach (ForeignKey fk in fksToDelete)
      {
        fk.AsIObject().Delete();
      }
    }
  }
}
