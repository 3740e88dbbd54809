/*
 * Mapping data for one link end: the other end's name and class definition, an optional order
 * column, the key it refers to, and the constrained and mandatory flags.
 */
using Eco.Interfaces;
using Eco.Collections;
using Eco.UmlRt;
using Eco.Persistence.Configuration;

namespace Eco.Persistence.ORMapping
{
  public sealed class SingleLinkDefinition : StructuralFeatureDefinition
  {
    /// <summary>
    /// When a config is present, ColumnTypeFixer gives an untyped order column the type of the int
    /// mapper.
    /// </summary>
    ColumnReference m_OrderColumn;
    public ColumnReference OrderColumn
    {
      get { return m_OrderColumn; }
      set { m_OrderColumn = value; }
    }

    string m_OtherEndName;
    public string OtherEndName
    {
      get { return m_OtherEndName; }
      set { m_OtherEndName = value; }
    }

    ClassDefinition m_OtherEnd;
    public ClassDefinition OtherEnd
    {
      get { return m_OtherEnd; }
      set { m_OtherEnd = value; }
    }


    string m_KeyName;
    public string KeyName
    {
      get { return m_KeyName; }
      set { m_KeyName = value; }
    }

    /// <summary>
    /// When set, ColumnTypeFixer types the link's columns from this key position by position, so
    /// the columns must line up with the key's signature.
    /// </summary>
    KeyDefinition m_Key;
    public KeyDefinition Key
    {
      get { return m_Key; }
      set { m_Key = value; }
    }

    bool m_IsConstrained;
    public bool IsConstrained
    {
      get { return m_IsConstrained; }
      set { m_IsConstrained = value; }
    }

    bool m_Mandatory;
    public bool Mandatory
    {
      get { return m_Mandatory; }
      set { m_Mandatory = value; }
    }
  }
}
