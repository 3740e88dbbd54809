using System;
using System.ComponentModel;
using System.Transactions;
using Eco.Collections;
using Eco.Exceptions;
using Eco.Support;

namespace Eco.Persistence
{
  /// <summary>
  /// Aguments sharing a <see cref="PersistenceMapperProvider"/> with many <see cref="PersistentEcoSpace"/> or <see cref="PersistenceMapperRemote"/>
  /// </summary>
  [ToolboxItem(true), Eco.Globalization.LocalizableCategoryAttribute("Eco.Persistence.PersistenceMapperSharer", "ComponentCategoryPersistence")]
  public class PersistenceMapperSharer : PersistenceMapper
  {
    /// <summary>
    /// "Specifies the mapper provider used by the persistence layer."
    /// </summary>
    [Eco.Globalization.LocalizableCategoryAttribute("Eco.Persistence.PersistenceStringRes", "sMapping"),
    Eco.Globalization.LocalizableDescriptionAttribute("Eco.Persistence.PersistenceStringRes", "sMapperProviderTypeName"),
    TypeConverter("Eco.Persistence.Design.PersistenceMapperProviderTypeNameTypeConverter, Eco.Persistence.Design, Version=7.2.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c"),
    DefaultValue("")]
    public string MapperProviderTypeName
    {
      get
      {
        return m_MapperProviderTypeName;
      }
      set
      {
        // The provider type cannot change while any mapper obtained through this sharer has not
        // yet been returned, i.e. while m_UseCount is nonzero.
        lock (this)
        {
          if (m_UseCount != 0)
            throw new InvalidOperationException(PersistenceStringRes.sSharerInUse);

          if (MapperProviderTypeName != value)
          {
            m_MapperProviderTypeName = value;
            m_MapperProviderType = null;
          }
        }
      }
    }

    private Type m_MapperProviderType = null;
    private string m_MapperProviderTypeName;

    /// <summary>
    /// Gets/sets the type of the mapper provider represented by <see cref="MapperProviderTypeName"/>
    /// </summary>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Type MapperProviderType
    {
      get
      {
        // The cache is used only while its ToString matches MapperProviderTypeName; otherwise the
        // name is resolved again.
        if (m_MapperProviderType != null && m_MapperProviderType.ToString() == MapperProviderTypeName)
          return m_MapperProviderType;
        else
        {
          m_MapperProviderType = null;

          Type tmpType = TypeSupport.ResolveType(MapperProviderTypeName, this.Site, typeof(PersistenceMapperProvider));

          // At design time the resolved type is not cached, so each read resolves it anew.
          if (!DesignMode)
            m_MapperProviderType = tmpType;

          return tmpType;
        }
      }
      set
      {
        lock (this)
        {
          if (m_UseCount != 0)
            throw new InvalidOperationException(PersistenceStringRes.sSharerInUse);

          if (value != m_MapperProviderType)
          {
            //Don't set in DesignMode, will be set later when resolved
            if (!DesignMode)
              m_MapperProviderType = value;

            // Keeps the name in step with the type so the getter's ToString comparison continues
            // to hit the cache.
            if (value == null)
              m_MapperProviderTypeName = String.Empty;
            else
              m_MapperProviderTypeName = value.ToString();
          }
        }
      }
    }

    private int m_UseCount;

    /// <summary>
    /// Mapper sharers delegate to mapper providers
    /// </summary>
    /// <param name="typeSystemService">a typeSysteService connecting the EcoSpace with a PersistenceMapper</param>
    public override IPersistenceMapper GetPersistenceMapper(Eco.Services.ITypeSystemService typeSystemService)
    {
      lock (this)
      {
        // Each GetPersistenceMapper is expected to be paired with a ReturnPersistenceMapper, which
        // decrements the count; the count unlocks the type setters only when it drops back to
        // zero.
        Type type = MapperProviderType;
        if (type == null)
          throw new InvalidOperationException(PersistenceStringRes.UnableToResolveMapperProviderType(MapperProviderTypeName));

        // All sharers naming the same provider type reach one shared provider instance through
        // GetInstance.
        IPersistenceMapper result = PersistenceMapperProvider.GetInstance(type).GetPersistenceMapper(typeSystemService);
        m_UseCount++;
        return result;
      }
    }

    /// <summary>
    /// Mapper sharers delegate to mapper providers
    /// </summary>
    /// <param name="persistenceMapper">mapper to be returned to the mapper provider</param>
    public override void ReturnPersistenceMapper(IPersistenceMapper persistenceMapper)
    {
      lock (this)
      {
        // The mapper goes back to the provider for the cached type, then the use count drops.
        PersistenceMapperProvider.GetInstance(m_MapperProviderType).ReturnPersistenceMapper(persistenceMapper);
        m_UseCount--;
      }
    }
  }
}
