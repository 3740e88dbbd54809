/*
 * Describes one named key mapper: a name plus the name of a type that must implement IKeyMapper.
 * Once a KeyMapperDefinitionCollection sets Owner, the definition reaches type resolution through
 * its owner and then the owner's SqlDatabaseConfig, and the name setter refuses names already in
 * that collection. The type name is checked when it is set through MapperTypeName and again each
 * time Mapper resolves it. The TypeConverter attribute routes designer code generation through
 * KeyMapperDefinitionConverter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using Eco.Globalization;
using Eco.Support;

namespace Eco.Persistence.Configuration
{
	/// <summary>
	/// Definition of a key mapper used by <see cref="SqlDatabaseConfig"/>.
	/// </summary>
  [System.ComponentModel.TypeConverter(typeof(KeyMapperDefinitionConverter))]
  public class KeyMapperDefinition
  {
    public KeyMapperDefinition()
    {}

    private string m_MapperTypeName = string.Empty;
    private string name;
    private KeyMapperDefinitionCollection owner;

    [LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategoryPersistenceTuning")]
    [LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "PropertyName")]
    [System.ComponentModel.TypeConverter("Eco.Persistence.Design.KeyMapperNameConverter, Eco.Persistence.Design, Version=7.2.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c")]
    public string Name
    {
      get
      {
        return name;
      }
      set
      {
        // A name already held by another definition in the owning collection is ignored without an
        // error; with no owner, any name is taken, null included.
        if (name != value)
        {
          if ((owner == null) || !owner.NameExists(value))
            name = value;
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Type Mapper
    {
      get
      {
        // Resolves and validates on every read, so a stored name whose type lacks IKeyMapper
        // throws here and also in ToString.
        var res = TypeSupport.ResolveType(MapperTypeName, trs, null);
        ValidateKeyMapperType(res);
        return res;
      }
      set
      {
        // Stores Type.ToString(), the full name without the assembly (for example
        // "System.String"), and skips validation; the getter validates later.
        if (value == null)
          m_MapperTypeName = string.Empty;
        else
          m_MapperTypeName = value.ToString();
      }
    }

    void ValidateKeyMapperType(Type t)
    {
      // An unresolved type (null) passes, so only resolved types without IKeyMapper are rejected.
      if (t == null)
        return;

      var interfaces = t.GetInterfaces();
      var list = new List<Type>(interfaces);
      if (!list.Contains(typeof(IKeyMapper)))
        throw new Exception(Interfaces.InterfacesStringRes.MapperDoesntImplementInterface(t, typeof(IKeyMapper)));
    }

    [LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategoryPersistenceTuning")]
    [LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sPropertyKeyMapperTypeName")]
    [System.ComponentModel.TypeConverter("Eco.Persistence.Design.KeyMapperTypeNameConverter, Eco.Persistence.Design, Version=7.2.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c")]
    [Editor("Eco.Persistence.Design.MapperTypeEditor, Eco.Persistence.Design, Version=7.2.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", "System.Drawing.Design.UITypeEditor")]
    public string MapperTypeName
    {
      get { return m_MapperTypeName; }
      set
      {
        if (value == null)
          value = String.Empty;
        //If trs == null for some reason in design time, don't verify the type.
        if (trs != null)
        {
          // Validation runs only when an owner supplies a resolution service. A failing check
          // throws before the assignment below, so the old name stays in place.
          var type = TypeSupport.ResolveType(value, trs, null);
          ValidateKeyMapperType(type);
        }
        m_MapperTypeName = value;
      }
    }
    private ITypeResolutionService trs
    {
      get
      {
        if (owner != null)
          return owner.TypeResolutionService;
        return null;
      }
    }

    internal KeyMapperDefinitionCollection Owner
    {
      set { owner = value; }
    }

    public override string ToString()
    {
      if (Mapper != null)
        return Name + " -> " + Mapper.FullName;
        return Name + " -> <No Mapper>";
    }
  }
}
