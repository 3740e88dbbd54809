namespace Eco.ModelLayer
{
  using System.Collections.Generic;
  using System.Collections;
  using Eco.ObjectRepresentation;
  using Eco.Services;
  using Eco.ObjectImplementation;
  using System.CodeDom.Compiler;
  using ModelManagementPackage;
  using Eco.Persistence.Configuration;
  using System;
  using System.Linq;
  using Eco.Handles;
  using Eco.UmlCodeAttributes;
  using Eco.ModelLayer;
  
  [UmlElement(Id="16bc5440-2130-4c21-a874-3a1433294299")]
  [Preserve]
  public class Package : ModelElement
  {
    /// <summary>
    /// This method is called by the delete operation of the Package when the object
    /// is actully removed.
    /// </summary>
    public void PreDelete()
    {
      INewPackageGrabber npg = EcoServiceHelper.GetEcoService<INewPackageGrabber>(this);
      if (npg != null)
        npg.Deleting(this);
    }

    public string LastKnownFileName { get; set; }
    
    /// <summary>
    /// This method can be overridden in order to do additional post processing
    /// after a model element got renamed.
    /// </summary>
    /// <param name="oldName">The previous name of the model element</param>
    public override void Renamed(string oldName)
    {
      INewPackageGrabber npg = EcoServiceHelper.GetEcoService<INewPackageGrabber>(this);
      if (npg != null)
        npg.Renamed(this, oldName);
    }

    [UmlElement(Id="a44fd8cf-2f1f-40b2-8627-14aab7e4b3ec")]
    [Obsolete("This method has been removed from the model")]
    public void CleanTaggedValues()
    {
      IList<ModelElement> list = EcoServiceHelper.GetExtentService(this).AllInstances<ModelElement>();
      foreach (ModelElement me in list)
      {
        Hashtable tvs = new Hashtable();
        List<StringPair> dup = new List<StringPair>();
        foreach (TaggedValue tv in me.TaggedValue)
        {
          if (tvs.ContainsKey(tv.Tag) && tvs[tv.Tag].ToString() != tv.Value)
          {
            dup.Add(new StringPair { s1 = tv.Tag, s2 = tv.Value });
          }
          else
            tvs[tv.Tag] = tv.Value;
        }
        while (me.TaggedValue.Count > 0)
        {
          me.TaggedValue[me.TaggedValue.Count - 1].AsIObject().Delete();
        }
        foreach (String key in tvs.Keys)
          me.SetTaggedValue(key, tvs[key].ToString());
        foreach (StringPair sp in dup)
          me.TaggedValue.Add(new TaggedValue(AsIObject().ServiceProvider) { Tag = sp.s1, Value = sp.s2 });
      }
    }

    public override string RuntimeNameDerive()
    {
      return (base.RuntimeNameDerive() + "Package");
    }

    public static Package GetOwningPackage(Eco.ObjectRepresentation.IObjectInstance obj)
    {
      return GetOwningPackageRec(obj, new HashSet<IObjectInstance>());
    }

    public static T GetOwningElement<T>(Eco.ObjectRepresentation.IObjectInstance obj)
    {
      return GetOwningElementRecursive<T>(obj, new HashSet<IObjectInstance>());
    }

    public static Eco.ObjectRepresentation.IObjectInstance GetOwner(Eco.ObjectRepresentation.IObjectInstance obj)
    {
      Eco.UmlRt.IClass cl = obj.UmlClass;
      foreach (Eco.UmlRt.IStructuralFeature sf in cl.AllStructuralFeatures)
        {
          if (sf is Eco.UmlRt.IAssociationEnd)
            {
              Eco.UmlRt.IAssociationEnd ae = sf as Eco.UmlRt.IAssociationEnd;
              if (!ae.IsDerived && ae.OppositeEnd.Aggregation == Eco.UmlRt.AggregationKind.Composite && ae.Multiplicity.IsSingle)
                {
                  IProperty p = obj.Properties[ae];
      
                  Eco.ObjectRepresentation.IObjectReference r = p as Eco.ObjectRepresentation.IObjectReference;
                  if (r.ObjectInstance != null && !r.ObjectInstance.IsNullInstance)
                    return r.ObjectInstance;
                }
            }
        }
      return null;
    }

    private static Package GetOwningPackageRec(Eco.ObjectRepresentation.IObjectInstance obj, HashSet<Eco.ObjectRepresentation.IObjectInstance> path)
    {
      if (obj.AsObject is Package)
        return obj.AsObject as Package;
      path.Add(obj);
      Eco.ObjectRepresentation.IObjectInstance candidate = GetOwner(obj);
      if (path.Contains(candidate))
        return null;
      if (candidate != null)
        return GetOwningPackageRec(candidate, path);
      return null;
    }

    private static T GetOwningElementRecursive<T>(Eco.ObjectRepresentation.IObjectInstance obj, HashSet<Eco.ObjectRepresentation.IObjectInstance> path)
    {
      if (obj.AsObject is T)
        return (T)(object)obj.AsObject;
      path.Add(obj);
      Eco.ObjectRepresentation.IObjectInstance candidate = GetOwner(obj);
      if (path.Contains(candidate))
        return default(T);
      if (candidate != null)
        return GetOwningElementRecursive<T>(candidate, path);
      return default(T);
    }

    [GeneratedCode("ECO", "7.0.0.0")]
    public Package(IEcoServiceProvider serviceProvider) : base(serviceProvider)
    {
      try
      {
        ObjectCreated();
      }
      catch (Exception)
      {
        Deinitialize(serviceProvider);
        throw;
      }
    }

    [GeneratedCode("ECO", "7.0.0.0")]
    public Package(IContent content) : base(content)
    {
    }

    [GeneratedCode("ECO", "7.0.0.0")]
    public Package()
    {
      eco_Content = new EcoOfflineValues();
      ObjectCreated();
    }

    [GeneratedCode("ECO", "7.0.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      base.set_MemberByIndex(index, value);
    }

    [GeneratedCode("ECO", "7.0.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }

    [UmlElement(Id="001126b0-12e8-453d-9214-7920afdb67de", Index=Eco_LoopbackIndices.DefaultLength)]
    [GeneratedCode("ECO", "7.0.0.0")]
    public int DefaultLength
    {
      get { return (int)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.DefaultLength, typeof(int)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.DefaultLength, value, "DefaultLength"); }
    }

    [UmlElement(Id="3bc6d608-461f-435a-9a08-7e67d7d1a03a", Index=Eco_LoopbackIndices.EffectiveNameSpace)]
    [UmlTaggedValue("derived", "True")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public string EffectiveNameSpace
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.EffectiveNameSpace, typeof(string)); }
    }

    [UmlElement(Id="6106cb6b-a299-4d52-9e52-f6219c269127", Index=Eco_LoopbackIndices.CodeGenCharacterMode)]
    [GeneratedCode("ECO", "7.0.0.0")]
    public IdentifierCharacterMode CodeGenCharacterMode
    {
      get { return (IdentifierCharacterMode)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.CodeGenCharacterMode, typeof(IdentifierCharacterMode)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.CodeGenCharacterMode, value, "CodeGenCharacterMode"); }
    }

    [UmlElement(Id="89521b0a-15cd-43d8-8a35-009c4807cbd5", Index=Eco_LoopbackIndices.id)]
    [GeneratedCode("ECO", "7.0.0.0")]
    public string id
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.id, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.id, value, "id"); }
    }

    [UmlElement(Id="8db16ddd-7a82-4d4c-9296-965771a875e2", Index=Eco_LoopbackIndices.AdditionalNamespaces)]
    [GeneratedCode("ECO", "7.0.0.0")]
    public string AdditionalNamespaces
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AdditionalNamespaces, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AdditionalNamespaces, value, "AdditionalNamespaces"); }
    }

    [UmlElement(Id="8ef45631-dcf8-4d46-8400-19830fc5a9f1", Index=Eco_LoopbackIndices.ORMappingConfigMode)]
    [UmlMetaAttribute("initialValue", "Medium")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public ORMappingConfigMode ORMappingConfigMode
    {
      get { return (ORMappingConfigMode)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ORMappingConfigMode, typeof(ORMappingConfigMode)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ORMappingConfigMode, value, "ORMappingConfigMode"); }
    }

    [UmlElement(Id="9572c872-ec44-433c-8807-735815b19628", Index=Eco_LoopbackIndices.GenerateNullableTypes)]
    [UmlMetaAttribute("initialValue", "true")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public bool GenerateNullableTypes
    {
      get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.GenerateNullableTypes, typeof(bool)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.GenerateNullableTypes, value, "GenerateNullableTypes"); }
    }

    [UmlElement(Id="958e4d14-a946-41a3-ad9a-a9d38fe1fcac", Index=Eco_LoopbackIndices.NameSpace)]
    [UmlMetaAttribute("initialValue", "<Default>")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public string NameSpace
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.NameSpace, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.NameSpace, value, "NameSpace"); }
    }

    [UmlElement(Id="9f773a80-632f-4716-8049-95461cdaa678", Index=Eco_LoopbackIndices.PluralSuffix)]
    [GeneratedCode("ECO", "7.0.0.0")]
    public string PluralSuffix
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PluralSuffix, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PluralSuffix, value, "PluralSuffix"); }
    }

    [UmlElement("AssociationEnd", Id="1c4d493f-1201-4126-b9bc-fc5a6dc14bf3", Index=Eco_LoopbackIndices.OwnedElement)]
    [UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
    [UmlMetaAttribute("association", typeof(ME_Pa), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public IEcoList<ModelElement> OwnedElement
    {
      get { return (IEcoList<ModelElement>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.OwnedElement, typeof(IEcoList<ModelElement>)); }
    }

    [UmlElement("AssociationEnd", Id="d96f363d-57e5-46af-8a9b-8adee87f60f7", Index=Eco_LoopbackIndices.DefaultSuperClass)]
    [UmlMetaAttribute("association", typeof(PackageDefaultSuperClassForClassDefaultSuperClass), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public Class DefaultSuperClass
    {
      get { return (Class)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.DefaultSuperClass, typeof(Class)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.DefaultSuperClass, value, "DefaultSuperClass"); }
    }

    private void EffectiveNameSpaceDerive(ref string res)
    {
      if (NameSpace == "<Default>")
        res = (Package_ != null ? Package_.EffectiveNameSpace + "." : "") + Name;
      else
        res = NameSpace;
      res = GenerateValidRuntimeNameForDataType(res);
    }

    private void ObjectCreated()
    {
      // Automatically set a unique id.
      id = System.Guid.NewGuid().ToString();
      INewPackageGrabber npg = EcoServiceHelper.GetEcoService<INewPackageGrabber>(this);
      DefaultLength = 255;
      if (npg != null)
        npg.NewPackage(this);
    }

    private class StringPair
    {
      /// <summary>
      /// Auto generated accessor for s1
      /// </summary>
      public string s1 { get; set; }

      /// <summary>
      /// Auto generated accessor for s2
      /// </summary>
      public string s2 { get; set; }
    }

    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 11;
      public const int DefaultLength = 11;
      public const int EffectiveNameSpace = 12;
      public const int CodeGenCharacterMode = 13;
      public const int id = 14;
      public const int AdditionalNamespaces = 15;
      public const int ORMappingConfigMode = 16;
      public const int GenerateNullableTypes = 17;
      public const int NameSpace = 18;
      public const int PluralSuffix = 19;
      public const int OwnedElement = 20;
      public const int DefaultSuperClass = 21;
      public const int Eco_MemberCount = 22;
    }
  }
}
