using System;
using System.CodeDom.Compiler;
using System.CodeDom.Compiler;
using Eco.Handles;
using Eco.Handles;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlCodeAttributes;
using Eco.Persistence;
using ModelMeta;

namespace ModelMeta
{
  [UmlElement(Id="b23d41da-9e19-4f4d-89d1-b43654d06289")]
  [UmlTaggedValue("Eco.DefaultColor","-939458816")]
  [UmlTaggedValue("AutoFormClass","Skip")]
  public class ActionItem : ItemWithExpression
  {

    /// <summary>For internal use.</summary>
    [GeneratedCode("ECO", "7.0.0.0")]
    public ActionItem(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) :
      base(serviceProvider)
    {
      try {
        }
      catch(Exception) {
        Deinitialize(serviceProvider);
        throw;
        }
      }

    /// <summary>For internal use.</summary>
    [GeneratedCode("ECO", "7.0.0.0")]
    public ActionItem(Eco.ObjectImplementation.IContent content)
      :
      base(content)
    {
      }

    /// <summary>Initializes an instance of this class.</summary>
    [GeneratedCode("ECO", "7.0.0.0")]
    public ActionItem()
    {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
      }

    /// <summary>For internal use.</summary>
    [GeneratedCode("ECO", "7.0.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      base.set_MemberByIndex(index, value);
      }

    /// <summary>For internal use.</summary>
    [GeneratedCode("ECO", "7.0.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
      }

    [UmlElement("AssociationEnd", Id="0292c479-16a5-4636-8c71-70276298ad6d", Index=8)]
    [UmlMetaAttribute("association", typeof(ModelMetaPackage.ActionItemCallsActionViewModelColumnViewModelColumns), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [GeneratedCode("ECO", "7.0.0.0")]

    public IEcoList<ViewModelColumn> ViewModelColumns
    {
      get {
        return (IEcoList<ViewModelColumn>)this.eco_Content.get_MemberByIndex_OfflineAware(8, typeof(IEcoList<ViewModelColumn>));
        }
    }

    [UmlElement("AssociationEnd", Id="2983a8e5-7e1d-4ad8-a030-3bb6dd54cc7c", Index=9)]
    [UmlMetaAttribute("association", typeof(ModelMetaPackage.ActionItemActionItemVMActionUsageVMActionUsages), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("AutoFormMultiLink","EmbedInDocument")]
    [GeneratedCode("ECO", "7.0.0.0")]

    public IEcoList<VMActionUsage> VMActionUsages
    {
      get {
        return (IEcoList<VMActionUsage>)this.eco_Content.get_MemberByIndex_OfflineAware(9, typeof(IEcoList<VMActionUsage>));
        }
    }

    [UmlElement("AssociationEnd", Id="73c27326-5a89-408e-97f7-f462eb7a732d", Index=10)]
    [UmlMetaAttribute("association", typeof(ModelMetaPackage.ClassClassActionForActionItemClassActions), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [GeneratedCode("ECO", "7.0.0.0")]

    public Class ClassActionFor
    {
      get {
        return (Class)this.eco_Content.get_MemberByIndex_OfflineAware(10, typeof(Class));
        }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(10, value, "ClassActionFor");
        }
    }

    [UmlElement("AssociationEnd", Id="b0a5096b-9767-4d44-bf73-0838a9ddeeee", Index=11)]
    [UmlMetaAttribute("association", typeof(ModelMetaPackage.AccessGroupActionUsage), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [GeneratedCode("ECO", "7.0.0.0")]

    public IEcoList<AccessGroup> AccessGroups
    {
      get {
        return (IEcoList<AccessGroup>)this.eco_Content.get_MemberByIndex_OfflineAware(11, typeof(IEcoList<AccessGroup>));
        }
    }

    /// <summary>Use this to initialize a loopback field.</summary>
    public struct Eco_LoopbackIndices
    {
      /// <summary>The index of the first part member.</summary>
      public const int Eco_FirstMember = 8;
            		/// <summary>Corresponds to the ViewModelColumns property.</summary>
		public const int ViewModelColumns = 8;
		/// <summary>Corresponds to the VMActionUsages property.</summary>
		public const int VMActionUsages = 9;
		/// <summary>Corresponds to the ClassActionFor property.</summary>
		public const int ClassActionFor = 10;
		/// <summary>Corresponds to the AccessGroups property.</summary>
		public const int AccessGroups = 11;
      /// <summary>The number of members in the class.</summary>
      public const int Eco_MemberCount = 12;
    }
  }
}
