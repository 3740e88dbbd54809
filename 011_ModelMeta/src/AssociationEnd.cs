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
  [UmlElement(Id="eda7de4f-f2ea-4fa1-80de-18841aa004eb")]
  public class AssociationEnd : ClassOwned
  {

    /// <summary>For internal use.</summary>
    [GeneratedCode("ECO", "7.0.0.0")]
    public AssociationEnd(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) :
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
    public AssociationEnd(Eco.ObjectImplementation.IContent content)
      :
      base(content)
    {
      }

    /// <summary>Initializes an instance of this class.</summary>
    [GeneratedCode("ECO", "7.0.0.0")]
    public AssociationEnd()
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

    [UmlElement(Id="01f27918-ce0a-4d78-a1d4-41924da69b1c", Index=13)]
    [GeneratedCode("ECO", "7.0.0.0")]

    public bool IsSingle
    {
      get {
        return (bool)this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(bool));
        }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(13, value, "IsSingle");
        }
    }

    [UmlElement(Id="38649a5e-8abc-4199-8c65-3a3ce4fe82fc", Index=14)]
    [GeneratedCode("ECO", "7.0.0.0")]

    public bool IsDerived
    {
      get {
        return (bool)this.eco_Content.get_MemberByIndex_OfflineAware(14, typeof(bool));
        }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(14, value, "IsDerived");
        }
    }

    [UmlElement("AssociationEnd", Id="17973d65-d562-4006-a6ff-f5903c7cf14a", Index=15)]
    [UmlMetaAttribute("association", typeof(ModelMetaPackage.AssociationEndEnd1AssociationEndEnd2), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.Embed","False")]
    [GeneratedCode("ECO", "7.0.0.0")]

    public AssociationEnd End2
    {
      get {
        return (AssociationEnd)this.eco_Content.get_MemberByIndex_OfflineAware(15, typeof(AssociationEnd));
        }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(15, value, "End2");
        }
    }

    [UmlElement("AssociationEnd", Id="1eca4599-c48a-4a73-8a92-d140138fb9a6", Index=16)]
    [UmlMetaAttribute("association", typeof(ModelMetaPackage.AssociationEndAssociationEnd_childrenAssociationEndOtherEnd), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.DerivationOCL","if self.end2->isempty then\r\n self.end1\r\nelse\r\n self.end2\r\nendif")]
    [GeneratedCode("ECO", "7.0.0.0")]

    public AssociationEnd OtherEnd
    {
      get {
        return (AssociationEnd)this.eco_Content.get_MemberByIndex_OfflineAware(16, typeof(AssociationEnd));
        }
    }

    [UmlElement("AssociationEnd", Id="8ba62da8-8522-43b8-97c5-13a44d950ec8", Index=17)]
    [UmlMetaAttribute("association", typeof(ModelMetaPackage.AssociationEndEnd1AssociationEndEnd2), Index=1)]
    [UmlMetaAttribute("multiplicity", "1")]
    [GeneratedCode("ECO", "7.0.0.0")]

    public AssociationEnd End1
    {
      get {
        return (AssociationEnd)this.eco_Content.get_MemberByIndex_OfflineAware(17, typeof(AssociationEnd));
        }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(17, value, "End1");
        }
    }

    [UmlElement("AssociationEnd", Id="9fac25a2-b2ed-448a-81e6-979271a3c657", Index=18)]
    [UmlMetaAttribute("association", typeof(ModelMetaPackage.ClassAssociationClassAssociationEndParticipatingEnds), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [GeneratedCode("ECO", "7.0.0.0")]

    public Class AssociationClass
    {
      get {
        return (Class)this.eco_Content.get_MemberByIndex_OfflineAware(18, typeof(Class));
        }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(18, value, "AssociationClass");
        }
    }

    /// <summary>Use this to initialize a loopback field.</summary>
    public struct Eco_LoopbackIndices
    {
      /// <summary>The index of the first part member.</summary>
      public const int Eco_FirstMember = 13;
            		/// <summary>Corresponds to the IsSingle property.</summary>
		public const int IsSingle = 13;
		/// <summary>Corresponds to the IsDerived property.</summary>
		public const int IsDerived = 14;
		/// <summary>Corresponds to the End2 property.</summary>
		public const int End2 = 15;
		/// <summary>Corresponds to the OtherEnd property.</summary>
		public const int OtherEnd = 16;
		/// <summary>Corresponds to the End1 property.</summary>
		public const int End1 = 17;
		/// <summary>Corresponds to the AssociationClass property.</summary>
		public const int AssociationClass = 18;
      /// <summary>The number of members in the class.</summary>
      public const int Eco_MemberCount = 19;
    }
  }
}
