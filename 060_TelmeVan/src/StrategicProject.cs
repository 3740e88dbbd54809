using System;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.ExceptionHandling;
using Eco.LinqExtender;
using Eco.UmlCodeAttributes;

namespace TelmeVan
{
  [global::Eco.UmlCodeAttributes.UmlElement(Id = "6f6e3296-02af-4cf6-ad4e-11560405f6eb")]
  [global::Eco.UmlCodeAttributes.PreserveAttribute]
  [global::Eco.UmlCodeAttributes.ChecksumAttribute(1052632321)]
  public class StrategicProject : global::Eco.ModelLayer.MdrSuper
  {
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public StrategicProject(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : base (serviceProvider)
    {
      try
      {
        ObjectCreated();
      }
      catch (global::System.Exception)
      {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public StrategicProject(global::Eco.ObjectImplementation.IContent content) : base(content)
    {
    }

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public StrategicProject() : base()
    {
      eco_Content = new global::Eco.ObjectImplementation.EcoOfflineValues();
      ObjectCreated();
    }

    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 2;
      public const int Name = 2;
      public const int Description = 3;
      public const int Id = 4;
      public const int Start = 5;
      public const int Stop = 6;
      public const int StrategicActivity = 7;
      public const int Eco_MemberCount = 8;
    }

    private void ObjectCreated()
    {
      Id = Guid.NewGuid().ToString();
    }

    [UmlElement(Id = "31116085-f628-458f-bb99-0b8401785251", Index = 2)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public string Name
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(2, ((object)(value)), "Name");
      }
    }

    [UmlElement(Id = "40e2c391-ce6e-420d-a453-319ab69ab982", Index = 3)]
    [UmlTaggedValue("Eco.Length", "-1")]
    [UmlTaggedValue("Eco.PMapper", "StringAsText")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public string Description
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(3, ((object)(value)), "Description");
      }
    }

    [UmlElement(Id = "444814aa-0835-42ef-800f-f541a131bb09", Index = 4)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public string Id
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(4, typeof(string))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(4, ((object)(value)), "Id");
      }
    }

    [UmlElement(Id = "520e0ebb-8d04-4a76-aade-4e2ce95394f3", Index = 5)]
    [UmlTaggedValue("persistence", "transient")]
    [UmlTaggedValue("derived", "True")]
    [UmlTaggedValue("Eco.DerivationOCL", "self.StrategicActivity.Start->minValue")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public System.DateTime Start
    {
      get
      {
        return ((System.DateTime)(eco_Content.get_MemberByIndex_OfflineAware(5, typeof(System.DateTime))));
      }
    }

    [UmlElement(Id = "6e25820f-9a57-4fde-b6d8-e93d5939a5f7", Index = 6)]
    [UmlTaggedValue("persistence", "transient")]
    [UmlTaggedValue("derived", "True")]
    [UmlTaggedValue("Eco.DerivationOCL", "self.StrategicActivity.Stop->maxValue")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public System.DateTime Stop
    {
      get
      {
        return ((System.DateTime)(eco_Content.get_MemberByIndex_OfflineAware(6, typeof(System.DateTime))));
      }
    }

    [UmlElement("AssociationEnd", Id = "eda77b14-ae42-4c3e-81f0-c6c7d779d3e1", Index = 7)]
    [UmlMetaAttribute("association", typeof(global::ExtendedModelLayerPackage.StrategicActivityStrategicActivityStrategicProjectStrategicProject), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public global::Eco.ObjectImplementation.IEcoList<StrategicActivity> StrategicActivity
    {
      get
      {
        return ((global::Eco.ObjectImplementation.IEcoList<StrategicActivity>)(eco_Content.get_MemberByIndex_OfflineAware(7, typeof(global::Eco.ObjectImplementation.IEcoList<StrategicActivity>))));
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
