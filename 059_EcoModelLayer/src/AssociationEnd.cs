using System;
using Eco.ObjectRepresentation;
using Eco.ObjectImplementation;
using Eco.Error;
using Eco.Warning;
using Eco.Handles;
using Eco.UmlCodeAttributes;
using Eco.UmlRt;
using CorePackage;

namespace Eco.ModelLayer
{
  [UmlElement(Id="1e459ba4-1366-431e-93bf-f64eb47817ef")]
  [UmlMetaAttribute("constraint", "Duplicate name in class=self.otherEnd.Participant.AllFeatures->dictionary(x|\r\n  x.RuntimeName ,self.RuntimeName\r\n)->size = 1@Error@@False@4e7724eb-0b90-4c71-ba01-ac5355e98dee@")]
  [UmlMetaAttribute("constraint", "SameNameAsOwningClass=EffectiveName <> OtherEnd.Participant.Name@Error@@False@aca9470a-c3e3-456d-943b-b59fb79ca55e@")]
  [UmlTaggedValue("Eco.DefaultStringRepresentation","self.EffectiveName")]
  [Preserve]
  public class AssociationEnd : ModelElement
  { 
    public string CalculateEffectiveName(bool usePluralSuffix)
    {
      if (Name != "")
        return Name;
      else
        return EffectiveNameIfNoNameSet(usePluralSuffix);
    }

    public bool IsDefaultNameAndNameTheSameOrIsNameEmpty()
    {
      return 
        string.IsNullOrEmpty(Name) || 
        Name == EffectiveNameIfNoNameSet(true);
    }

    private string EffectiveNameIfNoNameSet(bool usePluralSuffix)
    {
      System.Text.StringBuilder sb = new System.Text.StringBuilder();

      if (Participant != null)
        sb.Append(Participant.Name);

      if (usePluralSuffix && !Eco.UmlRt.Impl.MultiplicityImpl.GetMultiplicity(Multiplicity).IsSingle && Association != null && Association.Package_ != null)
        sb.Append(Association.Package_.PluralSuffix);

      if (!IsNavigable && OtherEnd != null && OtherEnd.IsNavigable)
        sb.Append(OtherEnd.EffectiveName);

      return sb.ToString();
    }

    public override string RuntimeNameDerive()
    {
      return GenerateValidRuntimeName(EffectiveName);
    }

    public bool EffectiveEmbedded
    {
      get
      {
        return
          Association.Class == null &&
          Eco.UmlRt.Impl.MultiplicityImpl.GetMultiplicity(Multiplicity).IsSingle &&
          GetTaggedValueBool(Eco.UmlRt.EcoTaggedValues.Embed.Tag);
      }
    }

    public override string GetSearchRepCol(int col)
    {
      switch (col)
      {
        case 1:
          return Participant?.Name;
        case 2:
          return OtherEnd?.EffectiveName;
        default:
          return base.GetSearchRepCol(col);
      }
    }

    public override void LateUniqify()
    {
      ModelElement owner = GetOwner();
      if (owner is Class)
      {
        string oldName = Name;

        // To avoid a fake conflict with this the object we need to do some contortions with string tricks.
        Name += "_TempUnlikelyNameToAvoidClashWithSelf";
        Name = ((Class)(owner)).GetUniqueName(oldName);
      }
    }

    #region ECO code: constructors and members

    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public AssociationEnd(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : base(serviceProvider)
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public AssociationEnd(Eco.ObjectImplementation.IContent content) : base(content)
    {}
	
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public AssociationEnd() : base()
    {
      eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
      ObjectCreated();
    }

	private void ObjectCreated()
	{
      this.id = Guid.NewGuid().ToString();
	}

    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      switch (index)
      {
        case Eco_LoopbackIndices.Ordering: 
          this.Ordering = (Eco.UmlRt.OrderingKind)value; 
          break;
        case Eco_LoopbackIndices.EffectiveName: 
          this.EffectiveName = (String)value; 
          break;
        default: 
          base.set_MemberByIndex(index, value); 
          break;
      }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }

    [UmlElement(Id="2696864e-4ee5-4d7e-830c-00c06ecb514d", Index=(int)Eco_LoopbackIndices.Visibility)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public ModelLayer.VisibilityKind Visibility
    {
      get
      {
        return ((ModelLayer.VisibilityKind)(this.eco_Content.get_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.Visibility, typeof(ModelLayer.VisibilityKind))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.Visibility, value, "Visibility");
      }
    }

    [UmlElement(Id="3be4817f-7c7c-4155-8d55-4e486728b330", Index=(int)Eco_LoopbackIndices.CodeComment)]
    [UmlTaggedValue("Eco.Length","-1")]
    [UmlTaggedValue("ModelLayer.DefaultValue","")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public string CodeComment
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.CodeComment, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.CodeComment, value, "CodeComment");
      }
    }

    [UmlElement(Id="400ce2fb-7153-4a11-866d-cf43eed5f404", Index=(int)Eco_LoopbackIndices.Ordering)]
    [UmlTaggedValue("persistence","transient")]
    [UmlTaggedValue("derived","True")]
    [UmlTaggedValue("Eco.DerivedSettable","True")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public Eco.UmlRt.OrderingKind Ordering
    {
      get
      {
        return ((Eco.UmlRt.OrderingKind)(this.eco_Content.get_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.Ordering, typeof(Eco.UmlRt.OrderingKind))));
      }
      set
      {
        OrderingReverseDeriving(value);
      }
    }

    [UmlElement(Id="5a78f074-30b8-45ef-81d5-c42e2cbdc341", Index=(int)Eco_LoopbackIndices.IsSingleLink)]
    [UmlTaggedValue("persistence","transient")]
    [UmlTaggedValue("derived","True")]
    [UmlTaggedValue("Eco.DerivationOCL","(self.Multiplicity='1') or (self.Multiplicity='0..1')")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public bool IsSingleLink
    {
      get
      {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.IsSingleLink, typeof(bool))));
      }
    }

    [UmlElement(Id="6e558fd0-bec7-4492-af9c-b682ffab2cc1", Index=(int)Eco_LoopbackIndices.Aggregation)]
    [UmlTaggedValue("ModelLayer.DefaultValue","None")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public Eco.UmlRt.AggregationKind Aggregation
    {
      get
      {
        return ((Eco.UmlRt.AggregationKind)(this.eco_Content.get_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.Aggregation, typeof(Eco.UmlRt.AggregationKind))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.Aggregation, value, "Aggregation");
      }
    }

    [UmlElement(Id="75ab80fd-4d62-469b-8c03-a14c511265ca", Index=(int)Eco_LoopbackIndices.SetterVisibility)]
    [UmlTaggedValue("ModelLayer.DefaultValue","Default")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public ModelLayer.SetterVisibilityKind SetterVisibility
    {
      get
      {
        return ((ModelLayer.SetterVisibilityKind)(this.eco_Content.get_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.SetterVisibility, typeof(ModelLayer.SetterVisibilityKind))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.SetterVisibility, value, "SetterVisibility");
      }
    }

    [UmlElement(Id="7d56ee2e-929e-4d1e-b3ce-589447a540f3", Index=(int)Eco_LoopbackIndices.EffectiveName)]
    [UmlTaggedValue("derived","True")]
    [UmlTaggedValue("persistence","transient")]
    [UmlTaggedValue("Eco.DerivedSettable","True")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public string EffectiveName
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.EffectiveName, typeof(string))));
      }
      set
      {
        EffectiveNameReverseDeriving(value);
      }
    }

    [UmlElement(Id="8104b610-d1e8-408f-b6cb-5104631b3f92", Index=(int)Eco_LoopbackIndices.id)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public string id
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.id, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.id, value, "id");
      }
    }

    [UmlElement(Id="db574d66-8723-41f3-8a37-29d55d5aaf9c", Index=(int)Eco_LoopbackIndices.IsNavigable)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public bool IsNavigable
    {
      get
      {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.IsNavigable, typeof(bool))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.IsNavigable, value, "IsNavigable");
      }
    }

    [UmlElement(Id="ddc0d616-7a9c-4e93-9bc4-f680ace358b1", Index=(int)Eco_LoopbackIndices.Multiplicity)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public string Multiplicity
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.Multiplicity, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.Multiplicity, value, "Multiplicity");
      }
    }

    [UmlElement("AssociationEnd", Id="29414a4c-040e-431c-98c8-c225ae0da6ff", Index=(int)Eco_LoopbackIndices.Association)]
    [UmlMetaAttribute("multiplicity","1")]
    [UmlMetaAttribute("association", typeof(CorePackage.A_4), Index = 0)]
    [UmlTaggedValue("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public ModelLayer.Association Association
    {
      get
      {
        return ((ModelLayer.Association)(this.eco_Content.get_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.Association, typeof(ModelLayer.Association))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.Association, value, "Association");
      }
    }

    [UmlElement("AssociationEnd", Id="c41a980e-c2a2-4aa6-b82a-d6f51cae1d28", Index=(int)Eco_LoopbackIndices.OtherEnd)]
    [UmlMetaAttribute("multiplicity","0..1")]
    [UmlMetaAttribute("association", typeof(CorePackage.Association_1), Index = 0)]
    [UmlTaggedValue("Eco.DerivationOCL","self.Association.AssociationEnd->excluding(self)->first")]
    [UmlTaggedValue("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public ModelLayer.AssociationEnd OtherEnd
    {
      get
      {
        return ((ModelLayer.AssociationEnd)(this.eco_Content.get_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.OtherEnd, typeof(ModelLayer.AssociationEnd))));
      }
    }

    [UmlElement("AssociationEnd", Id="ee503e42-5057-4a97-8b35-ab59d43a7778", Index=(int)Eco_LoopbackIndices.Participant)]
    [UmlMetaAttribute("multiplicity","1")]
    [UmlMetaAttribute("association", typeof(CorePackage.A_7), Index = 1)]
    [UmlTaggedValue("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public ModelLayer.Class Participant
    {
      get
      {
        return ((ModelLayer.Class)(this.eco_Content.get_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.Participant, typeof(ModelLayer.Class))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware((int)Eco_LoopbackIndices.Participant, value, "Participant");
      }
    }
	
    private void OrderingDerive(ref Eco.UmlRt.OrderingKind res)
    {
      res = GetTaggedValueBool(Eco.UmlRt.EcoTaggedValues.Ordered.Tag) ? OrderingKind.ordered : OrderingKind.unordered;
    }

    private void OrderingReverseDeriving(Eco.UmlRt.OrderingKind value)
    {
      // derived
      SetTaggedValue(Eco.UmlRt.EcoTaggedValues.Ordered.Tag, (value == OrderingKind.ordered).ToString());
    }

    private void EffectiveNameDerive(ref string res)
    {
      // derived
      res = CalculateEffectiveName(true);
    }

    private void EffectiveNameReverseDeriving(string value)
    {
      // derived
      if (value == EffectiveNameIfNoNameSet(true))
        Name = "";
      else
        Name = value;
    }

    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 11;
      public const int Visibility = 11;
      public const int CodeComment = 12;
      public const int Ordering = 13;
      public const int IsSingleLink = 14;
      public const int Aggregation = 15;
      public const int SetterVisibility = 16;
      public const int EffectiveName = 17;
      public const int id = 18;
      public const int IsNavigable = 19;
      public const int Multiplicity = 20;
      public const int Association = 21;
      public const int OtherEnd = 22;
      public const int Participant = 23;
      public const int Eco_MemberCount = 24;
    }
    #endregion
  }
}
