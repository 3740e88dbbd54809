using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using Eco.UmlRt;
using Eco.UmlRt.Impl;
using Eco.UmlCodeAttributes;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.Persistence.Configuration;

/*#codegen(Using)*/
namespace Eco.ModelLayer {
  /// <summary>
  /// Common base presenting identity for the things defined inside a model.
  /// </summary>
  [UmlElement(Id = "9f54a980-77dc-47bd-8f91-3a9421fd345b")]
  [UmlMetaAttribute("constraint", "ClassNeedsPackage=self.Package_->notEmpty or not self.OclIsKindOf(Class)@Error@@False@845079e6-eae1-4a1c-9575-42574fde8316@")]
  [UmlTaggedValue("Eco.DefaultStringRepresentation", "self.Name")]
  [Preserve]
  [Checksum(-1184439683)]
  public partial class ModelElement: MdrSuper {
    internal static Func<string, string> _iconNameToIconFontResolver;
    #region Derivation of tv (Helper)
    private TaggedValue GetTV(string tag) {
      if (this.TaggedValue != null) {
        for (int indTV = 0; indTV < this.TaggedValue.Count; indTV++) {
          if (this.TaggedValue[indTV] != null && this.TaggedValue[indTV].Tag == tag)
            return this.TaggedValue[indTV];
        }
      }
      return null;
    }

    #endregion

    #region HasTV
    /// <summary>
    /// Query to find out if a TV with a given tag exists
    /// </summary>
    /// <returns>True if a TV with a given tag exists</returns>
    [UmlElement(Id = "8f13bbfe-ce13-4470-b5cf-2311bd59998a")]
    [UmlMetaAttribute("isQuery", true)]
    public bool HasTV(string tag) {
      return GetTV(tag)!=null;
    }

    #endregion
    #region DefaultTaggedValue (Helper)
    private ITaggedValue DefaultTaggedValue(string tag) {
      if(AsIObject()==null || AsIObject().UmlClass==null)
        return null;
        ITaggedValueCollection defaults=DefaultTaggedValues.GetDefaultForUmlClassName(AsIObject().UmlClass.Name);
        if (defaults != null)
          return defaults.GetItemByTag(tag);
      return null;
    }
    #endregion

    #region GetTaggedValue
    /// <summary>
    /// Returns the value of a tag, falling back to its default
    /// </summary>
    /// <param name="tag">a tag that should identify a single taggedvalue</param>
    /// <returns>the value of the named taggedvalue or ""</returns>
    [UmlElement(Id = "d095b617-e74c-4c0e-9b71-0e82036d1c24")]
    [UmlMetaAttribute("isQuery", true)]
    public string GetTaggedValue(string tag) {
      TaggedValue tv = GetTV(tag);
      if (tv != null) {
        return tv.Value;
      }
      ITaggedValue tvDefault = DefaultTaggedValue(tag);
      if (tvDefault != null)
        return tvDefault.Value;
      return "";
    }


    public bool GetTaggedValueBool(string tag) {
      return GetTaggedValueBool(tag, false);
    }

    public bool GetTaggedValueBool(string tag, bool defaultValue) {
      TaggedValue tv = GetTV(tag);
      if (tv == null || string.IsNullOrEmpty(tv.Value)) {
        ITaggedValueCollection defaults = DefaultTaggedValues.GetDefaultForUmlClassName(AsIObject().UmlClass.Name);
        if (defaults != null) {
          ITaggedValue value = defaults.GetItemByTag(tag);
          return value != null ? UmlTaggedValues.AsBool(value.Value) : defaultValue;
        }
        return defaultValue;
      }
      return UmlTaggedValues.AsBool(tv.Value);

    }
    #endregion
    #region SetTaggedValue

    private void AddTaggedValue(string tag,string value) {
      TaggedValue tv = new TaggedValue(AsIObject().ServiceProvider);
      this.TaggedValue.Add(tv);
      tv.Tag = tag;
      tv.Value = value;
    }

    /// <summary>
    /// Set a tag and choke off updates that equal the defaults
    /// </summary>
    /// <param name="tag">the tag of the taggedvalue to be modified or deleted</param>
    /// <param name="value">the new value of the taggedvalue</param>
    [UmlElement(Id = "b7d818c7-204c-4711-8a8d-91d7de9ae7fa")]
    public void SetTaggedValue(string tag, string value) {
      TaggedValue tv = GetTV(tag);
      if (tv != null) {
        ITaggedValue dtv = DefaultTaggedValue(tag);
        if (dtv==null && string.IsNullOrEmpty(value))
          tv.AsIObject().Delete();
        else {
          if (dtv!=null && dtv.Value==value)
            tv.AsIObject().Delete();
          else if(tv.Value!=value)
            tv.Value = value;
        }
      }
      else {
        ITaggedValue dtv = DefaultTaggedValue(tag);
        if (dtv==null || dtv.Value!= value)
          AddTaggedValue(tag,value);
      }
    }
    #endregion

    #region RemoveTaggedValue(string tag)
    /// <summary>
    /// After calling this you can return to defaults
    /// </summary>
    /// <param name="tag">the tag of the taggedvalue to be removed </param>
    public void RemoveTaggedValue(string tag) {
      TaggedValue tv=GetTV(tag);
      if(tv!=null)
        tv.AsIObject().Delete();
    }

    #endregion

    #region ExpandTaggedValues ()
    /// <summary>
    /// Copy in and make default values concrete
    /// </summary>
    public void ExpandTaggedValues() {
      ITaggedValueCollection defaults = DefaultTaggedValues.GetDefaultForUmlClassName(AsIObject().UmlClass.Name);
      if (defaults != null) {
        foreach (ITaggedValue item in defaults) {
          if (GetTV(item.Tag)==null)
            AddTaggedValue(item.Tag,item.Value);
        }
      }
    }

    #endregion
    #region ShrinkTaggedValue
    /// <summary>
    /// Remove tags that have equal values with the default
    /// </summary>
    public void ShrinkTaggedValues() {
      ITaggedValueCollection defaults = DefaultTaggedValues.GetDefaultForUmlClassName(AsIObject().UmlClass.Name);
      if (defaults!=null) {
        foreach (ITaggedValue item in defaults) {
          TaggedValue tv = GetTV(item.Tag);
          if (tv!=null && tv.Value == item.Value)
            tv.AsIObject().Delete();
        }
      }
    }
    #endregion

    protected bool HasUserCodeDeriveImpl() {
      TaggedValue tv = GetTV(EcoTaggedValues.HasUserCode.Tag);
      if (tv != null) {
        return UmlTaggedValues.AsBool(tv.Value);
      }
      return false;
    }

    protected void SetHasUserCode(bool value) {
      SetTaggedValue(EcoTaggedValues.HasUserCode.Tag, UmlTaggedValues.BoolAsString(value));
    }


    #region GetOwner
    /// <summary>
    /// Find the non-derived single composite owner of this element that is a ModelElement
    /// </summary>
    /// <returns>the owning ModelElement, or null</returns>
    public virtual ModelElement GetOwner() {
      IObject obj = this.AsIObject();
      IClass ownerClass = obj.UmlClass;
      foreach (IStructuralFeature feature in ownerClass.AllStructuralFeatures) {
        if (feature is IAssociationEnd) {
          IAssociationEnd aend = feature as IAssociationEnd;
          if (!aend.IsDerived && aend.OppositeEnd.Aggregation == AggregationKind.Composite && aend.Multiplicity.IsSingle) {
            ObjectRepresentation.IProperty prop = obj.Properties[aend.Name];
            ObjectRepresentation.IObjectReference reference = prop as ObjectRepresentation.IObjectReference;
            if (reference.ObjectInstance != null && reference.ObjectInstance.AsObject is ModelElement)
              return reference.ObjectInstance.AsObject as ModelElement;
          }
        }
      }
      return null;
    }
    #endregion
    #region GenerateValidRuntimeName (Helper)
    protected string GenerateValidRuntimeName(string name) {
      return GenerateValidRuntimeNameForDataType(name).Replace('.','_');
    }

    protected string GenerateValidRuntimeNameForDataType(string name) {
      string retVal = name.Replace(' ', '_').Replace('-', '_').Replace('(', '_').Replace(')', '_').Replace('&', '_');
      Package pkg = OwningPackage_AvoidDeriveInConversion;
      if (pkg != null)
        retVal = Common.MapCharacters(retVal, pkg.CodeGenCharacterMode);
      return retVal;
    }
    #endregion

    /// <summary>
    /// Help special code that needs to access RuntimeName while repairing the metamodel
    /// </summary>
    public string RuntimeName_AvoidDeriveInConversion { get { return RuntimeNameDerive(); } }

    public virtual string RuntimeNameDerive() {
      return GenerateValidRuntimeName(Name);
    }

    public virtual void Renamed(string oldName) {
    }

    /// <summary>
    /// Let inheritors adjust the new value before setting
    /// </summary>
    protected virtual void PreNameChange(ref string value) { }

    private Package OwningPackage_AvoidDeriveInConversion { get { return Package.GetOwningPackage(this.AsIObject()); } }

    #region GetPresentationIdentityForDoc (Helper)
    public string GetPresentationIdentityForDoc() {
      string res = "";
      if (this is Feature && (this as Feature).Owner!=null)
        res = (this as Feature).Owner.Name+"."+this.Name;
      else
        res = Name;
      if (this.OwningPackage != null)
        res = this.OwningPackage.Name + "." + res;
      res = res + " (" + this.AsIObject().UmlClass.ModeledName+")";
      return res;      
    }
    #endregion
    #region IconFontIconNameResolverInstall
    public static void IconFontIconNameResolverInstall(Func<string, string> iconNameToIconFontResolver) {
      _iconNameToIconFontResolver = iconNameToIconFontResolver;
    }
    #endregion

    #region GetIconCharValueFromIconNameInTV
    [UmlElement(Id = "3d6417ed-d491-4cd4-b128-075ba617f35e")]
    [UmlMetaAttribute("isQuery", true)]
    public string GetIconCharValueFromIconNameInTV() {
      string iconName = this.GetTaggedValue("Icon");
      if (!string.IsNullOrEmpty(iconName) && _iconNameToIconFontResolver != null) {
        return _iconNameToIconFontResolver(iconName);
      }
      return "";
    }
    #endregion

    public virtual void LateUniqify() {
      Name = Name + "_Copy";
    }

    /// <summary>
    /// Calculate the name of this 'ecoobject' so that the resulting modelelement has a unique name among the other items in the list
    /// works good for modelelements of the same metatype that should end up in the list
    /// </summary>
    /// <param name="asIObjectList">the list of modelelements (maybe from another context/invoker)</param>
    /// <returns>'Name' if free, otherwise 'Name' with an increasing integer suffix (a trailing digit of the name is counted up)</returns>
    public string GetUniqueNameInListAvoidClashWithSelf(IObjectList asIObjectList) {
      HashSet<string> names = new HashSet<string>();
      foreach (IObjectInstance item in asIObjectList) {
        ModelElement me = item.GetValue<ModelElement>();
        if (me != null && me != this && !names.Contains(me.Name)) {
          names.Add(me.Name);
        }
      }
      if (this.Name.Length > 2) {
        char last = this.Name[this.Name.Length - 1];
        if (last >= '0' && last <= '9' && names.Contains(this.Name)) {
          int nameEndInt = Int32.Parse(last.ToString());
          nameEndInt++;
          string soFar = this.Name.Substring(0, this.Name.Length - 1);
          while (true) {
            if (names.Contains(soFar + nameEndInt.ToString()) == false)
              return soFar + nameEndInt.ToString();
            nameEndInt++;
          }
        }
      }
      string suffix = "";
      int i = 1;
      while (true) {
        if (names.Contains(this.Name + suffix) == false)
          return this.Name + suffix;
        suffix = i.ToString();
        i++;
      }
    }

    public override string GetSearchRepCol(int col) {
      switch (col) {
        case 1:
          return Name;
        case 2:
          return "";
      }
      return base.GetSearchRepCol(col);
    }

    #region Constructors
    [GeneratedCode("ECO", "7.2.0.0")]
    public ModelElement(IEcoServiceProvider serviceProvider) : base(serviceProvider) {
      try {
      }
      catch (Exception) {
        Deinitialize(serviceProvider);
        throw;
      }
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public ModelElement(IContent content) : base(content) {
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public ModelElement() {
      eco_Content = new EcoOfflineValues();
    }
    #endregion

    #region MemberByIndex
    [GeneratedCode("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, object value) {
      switch (index) {
        case 3:
          IsPersistent = (bool)value;
          break;
        case 4:
          Name = (string)value;
          break;
        default:
          base.set_MemberByIndex(index, value);
          break;
      }
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public override object get_MemberByIndex(int index) {
      switch (index) {
        case 4:
          return Name;
      }
      return base.get_MemberByIndex(index);
    }
    #endregion

    #region CodeGen prohibited methods
    #endregion
	}
}
