/*
 * Mapping data for one attribute: the name of an attribute mapper, and a settable Pseudo flag that
 * overrides the base feature definition.
 */
using Eco.Collections;
using Eco.UmlRt;

namespace Eco.Persistence.ORMapping
{
  public sealed class AttributeDefinition : StructuralFeatureDefinition
  {
    string m_AttributeMapper;
    /// <summary>
    /// ColumnTypeFixer passes this name to FindMapping when it picks the mapper for the attribute's
    /// columns.
    /// </summary>
    public string AttributeMapper
    {
      get { return m_AttributeMapper; }
      set { m_AttributeMapper = value; }
    }

    bool m_Pseudo;
    public override bool Pseudo
    {
      get
      {
        return m_Pseudo;
      }
      set
      {
        m_Pseudo = value;
      }
    }
  }
}
