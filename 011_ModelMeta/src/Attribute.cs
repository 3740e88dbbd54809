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
  [UmlElement(Id="f79bce03-c683-4870-9a16-16ae651d5c45")]
  public class Attribute : ClassOwned
  {

    /// <summary>For internal use.</summary>
    [GeneratedCode("ECO", "7.0.0.0")]
    public Attribute(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) :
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
    public Attribute(Eco.ObjectImplementation.IContent content)
      :
      base(content)
    {
      }

    /// <summary>Initializes an instance of this class.</summary>
    [GeneratedCode("ECO", "7.0.0.0")]
    public Attribute()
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

    [UmlElement(Id="b101303c-a060-4f1f-9311-91b8996b29ba", Index=13)]
    [GeneratedCode("ECO", "7.0.0.0")]

    public bool IsDerived
    {
      get {
        return (bool)this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(bool));
        }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(13, value, "IsDerived");
        }
    }

    [UmlTaggedValue("Eco.AllowNULL","True")]
    [UmlElement(Id="c43d0bfd-2982-4932-a2cc-d743ef790b47", Index=14)]
    [GeneratedCode("ECO", "7.0.0.0")]

    public string Type
    {
      get {
        return (string)this.eco_Content.get_MemberByIndex_OfflineAware(14, typeof(string));
        }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(14, value, "Type");
        }
    }

    /// <summary>Use this to initialize a loopback field.</summary>
    public struct Eco_LoopbackIndices
    {
      /// <summary>The index of the first part member.</summary>
      public const int Eco_FirstMember = 13;
            		/// <summary>Corresponds to the IsDerived property.</summary>
		public const int IsDerived = 13;
		/// <summary>Corresponds to the Type property.</summary>
		public const int Type = 14;
      /// <summary>The number of members in the class.</summary>
      public const int Eco_MemberCount = 15;
    }
  }
}
