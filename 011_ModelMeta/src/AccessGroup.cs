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
  [UmlElement(Id="9ce7212f-ac3b-4082-b0ea-abf4707c6455")]
  public class AccessGroup : ItemWithExpression
  {

    /// <summary>For internal use.</summary>
    [GeneratedCode("ECO", "7.0.0.0")]
    public AccessGroup(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) :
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
    public AccessGroup(Eco.ObjectImplementation.IContent content)
      :
      base(content)
    {
      }

    /// <summary>Initializes an instance of this class.</summary>
    [GeneratedCode("ECO", "7.0.0.0")]
    public AccessGroup()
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

    [UmlElement("AssociationEnd", Id="445113ef-31ee-4764-9691-49e8933d4904", Index=8)]
    [UmlMetaAttribute("association", typeof(ModelMetaPackage.AccessGroupActionUsage), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [GeneratedCode("ECO", "7.0.0.0")]

    public IEcoList<ActionItem> ActionItems
    {
      get {
        return (IEcoList<ActionItem>)this.eco_Content.get_MemberByIndex_OfflineAware(8, typeof(IEcoList<ActionItem>));
        }
    }

    [UmlElement("AssociationEnd", Id="bfacf9e8-06df-4b76-abe9-6e95828edd36", Index=9)]
    [UmlMetaAttribute("association", typeof(ModelMetaPackage.AccessGroupViewModelUsage), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [GeneratedCode("ECO", "7.0.0.0")]

    public IEcoList<ViewModel> ViewModels
    {
      get {
        return (IEcoList<ViewModel>)this.eco_Content.get_MemberByIndex_OfflineAware(9, typeof(IEcoList<ViewModel>));
        }
    }

    /// <summary>Use this to initialize a loopback field.</summary>
    public struct Eco_LoopbackIndices
    {
      /// <summary>The index of the first part member.</summary>
      public const int Eco_FirstMember = 8;
            		/// <summary>Corresponds to the ActionItems property.</summary>
		public const int ActionItems = 8;
		/// <summary>Corresponds to the ViewModels property.</summary>
		public const int ViewModels = 9;
      /// <summary>The number of members in the class.</summary>
      public const int Eco_MemberCount = 10;
    }
  }
}
