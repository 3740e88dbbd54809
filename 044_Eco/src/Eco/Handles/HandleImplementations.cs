/*
 * Defines a serializable column whose event-derived flag, when set to true, also makes the column
 * read-only, and a converter, attached through an attribute, that reports that column type as its
 * target.
 */
namespace Eco.Handles
{
  using System;

  using System.CodeDom;

  using System.Collections.Concurrent;


  using System.ComponentModel;






  using System.Runtime.CompilerServices;




    [System.Serializable()]
  [System.ComponentModel.TypeConverterAttribute(typeof(ColumnConverter))]
  [Obsolete("For backwards compatibility only")]
  public class Column : OclColumn
  {
    private bool m_EventDerivedValue;

    public override bool EventDerivedValue
    {
      get
      {
        return m_EventDerivedValue;
      }

      set
      {
        this.m_EventDerivedValue = value;
        // Setting false leaves IsReadOnly as it was, so a column made read-only by an earlier true
        // stays read-only.
        if (value)
        {
          this.IsReadOnly = true;
        }
      }
    }
  }

  [Obsolete("For backwards compatibility only")]
  public sealed class ColumnConverter : AbstractColumnConverter
  {
    protected override Type GetTargetType()
    {
      return typeof(Column);
    }
  }
}
