using System;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.ExceptionHandling;
using Eco.LinqExtender;
using Eco.UmlCodeAttributes;

namespace TelmeVan
{
  [global::Eco.UmlCodeAttributes.UmlElement(Id = "60efc8d7-9f19-4a1d-a572-63e9c12c48f8")]
  [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DefaultStringRepresentation", "self.Presentation")]
  [global::Eco.UmlCodeAttributes.PreserveAttribute]
  [global::Eco.UmlCodeAttributes.ChecksumAttribute(-1744347105)]
  public class SpanVariable : global::Eco.ModelLayer.ModelElement
  {
    public override void LateUniqify()
    {
      global::Eco.ModelLayer.ModelElement owner = GetOwner();
      if (owner is Span)
      {
        Name = GetUniqueNameInListAvoidClashWithSelf(Span.SpanVariables.AsIObjectList);
      }
    }

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public SpanVariable(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : base (serviceProvider)
    {
      try
      {
      }
      catch (global::System.Exception)
      {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public SpanVariable(global::Eco.ObjectImplementation.IContent content) : base(content)
    {
    }

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public SpanVariable() : base()
    {
      eco_Content = new global::Eco.ObjectImplementation.EcoOfflineValues();
    }

    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 11;
      public const int Presentation = 11;
      public const int TypeName = 12;
      public const int InitialValue = 13;
      public const int UserData = 14;
      public const int Span = 15;
      public const int Eco_MemberCount = 16;
    }

    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [UmlElement(Id = "549dbdfa-0d9d-463c-95fe-0d62fe53bbb2", Index = 11)]
    [UmlTaggedValue("derived", "True")]
    [UmlTaggedValue("Eco.DerivationOCL", "self.Name+\' : \'+self.TypeName+\r\nif self.InitialValue->isnullorempty then\r\n \'\'\r\nelse\r\n  \' = \'+self.InitialValue\r\nendif")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public string Presentation
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(11, typeof(string))));
      }
    }

    [UmlElement(Id = "89c9ecfa-08fe-49c3-a890-350081de399e", Index = 12)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public string TypeName
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(12, typeof(string))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(12, ((object)(value)), "TypeName");
      }
    }

    [UmlElement(Id = "aa0cc967-d492-48c0-bf86-d8a17794e703", Index = 13)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public string InitialValue
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(13, typeof(string))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(13, ((object)(value)), "InitialValue");
      }
    }

    [UmlElement(Id = "f8eaf847-5c9c-4fb0-8872-d428143440f7", Index = 14)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public string UserData
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(14, typeof(string))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(14, ((object)(value)), "UserData");
      }
    }

    [UmlElement("AssociationEnd", Id = "e1d038b0-2633-44c2-97f7-0debdaca1177", Index = 15)]
    [UmlMetaAttribute("association", typeof(global::ExtendedModelLayerPackage.SpanSpanSpanVariableSpanVariables), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public Span Span
    {
      get
      {
        return ((Span)(eco_Content.get_MemberByIndex_OfflineAware(15, typeof(Span))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(15, ((object)(value)), "Span");
      }
    }

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      base.set_MemberByIndex(index, value);
    }

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }
  }
}
