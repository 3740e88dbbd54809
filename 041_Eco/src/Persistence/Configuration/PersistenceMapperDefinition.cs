/*
 * Describes one named attribute mapper: a name, such as a type or member name, plus the name of a
 * type that must implement IAttributemapping or ISingleColumnAttributemapping. After a
 * PersistenceMapperDefinitionCollection sets Owner, type names are resolved through that
 * collection's SqlDatabaseConfig, and names already in the collection are refused. The type is
 * checked when it is set through MapperTypeName and again on each read of Mapper, which
 * PersistenceMapperDictionary uses to create mapper instances.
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
	/// A PersistenceMapperDefinition works as a configuration data holder.
	/// <see cref="Mapper"/> resolves the type of the mapper.
	/// A collection of these is used to configure a SqlDatabaseConfig.
	/// </summary>
  [System.ComponentModel.TypeConverter(typeof(PMapperDefinitionConverter))]
  public sealed class PersistenceMapperDefinition
  {
    public PersistenceMapperDefinition()
    {}
    private string m_MapperTypeName = String.Empty;

    private string name;
    private PersistenceMapperDefinitionCollection owner;

    [LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategoryPersistenceTuning"), LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sPropertyName")]
    [TypeConverter("Eco.Persistence.Design.PersistenceMapperNameConverter, Eco.Persistence.Design, Version=7.2.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c")]
    public string Name
    {
      get
      {
        return name;
      }
      set
      {
        // A name already used in the owning collection is ignored without an error; an unowned
        // definition accepts any name.
        if (name != value)
        {
          if ((owner == null) || !owner.NameExists(value))
            name = value;
        }
      }
    }
    void ValidatePMapperType(Type t)
    {
      if (t == null)
        return;
      var interfaces = t.GetInterfaces();
      var list = new List<Type>(interfaces);
      // Either interface is enough, and a null (unresolved) type is not checked.
      if (!list.Contains(typeof(IAttributemapping)) && !list.Contains(typeof(ISingleColumnAttributemapping)))
        throw new Exception(Interfaces.InterfacesStringRes.MapperDoesntImplementInterfaces(t.ToString(),typeof(IAttributemapping).ToString(), typeof(ISingleColumnAttributemapping).ToString()));
    }

    /// <summary>
    /// Can be used by other objects when they need to create their own mapper instance
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Type Mapper
    {
      get
      {
        // Unlike the MapperTypeName setter, this resolution also passes the version of the
        // assembly that declares IAttributemapping. It runs on every read, so ToString and
        // GetMapperDictionary can throw for a type that implements neither interface.
        var res = TypeSupport.ResolveType(MapperTypeName, trs, null, typeof(IAttributemapping).Assembly.GetName().Version.ToString());
        ValidatePMapperType(res);
        return res;
      }
      set
      {
        // Stores Type.ToString(), for example "System.Int32", without validation; a later read of
        // Mapper validates it.
        if (value == null)
          m_MapperTypeName = string.Empty;
        else
          m_MapperTypeName = value.ToString();
      }
    }

    /// <summary>
    /// Name of a type reference that should implement IAttributemapping
    /// </summary>
    [LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategoryPersistenceTuning"), LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "PropertyMapperTypeName")]
    [TypeConverter("Eco.Persistence.Design.PersistenceMapperTypeNameConverter, Eco.Persistence.Design, Version=7.2.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c")]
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
          // Checked only when an owner provides a resolution service, and before storing, so a
          // rejected name leaves the old value in place.
          var type = TypeSupport.ResolveType(value, trs, null);
          ValidatePMapperType(type);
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

    internal PersistenceMapperDefinitionCollection Owner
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
