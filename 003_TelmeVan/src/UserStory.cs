namespace TelmeVan
{
  [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "9507e007-f13a-4314-952c-202b9de31402")]
  [Eco.UmlCodeAttributes.PreserveAttribute()]
  [Eco.UmlCodeAttributes.ChecksumAttribute(-449584256)]
  public class UserStory : Eco.ModelLayer.ModelElement
  {
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public UserStory(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
        base(serviceProvider)
    {
      try 
      {
        ObjectCreated();
      }
      catch (System.Exception)
      {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public UserStory(Eco.ObjectImplementation.IContent content) : 
        base(content)
    {
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public UserStory() : 
        base()
    {
      eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
      ObjectCreated();
    }
    
    private void ObjectCreated()
    {
      this.id = System.Guid.NewGuid().ToString();
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      switch (index)
      {
      default:
        break;
      }
      base.set_MemberByIndex(index, value);
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "0c85c521-db08-4830-ad36-963231d6ac35", Index = 11)]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Length", "-1")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.PMapper", "StringAsText")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string Story
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(11, typeof(string))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(11, value, "Story");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "e5ce9fd2-2a7a-4521-bb8f-8c2c9806823b", Index = 12)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string id
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(12, typeof(string))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(12, value, "id");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "e3b0df52-2c89-456b-b570-b959a4e8cab0", Index = 13)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.ActorActorUserStoryUserStory), Index=0)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public TelmeVan.Actor Actor
    {
      get
      {
        return ((TelmeVan.Actor)(eco_Content.get_MemberByIndex_OfflineAware(13, typeof(TelmeVan.Actor))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(13, value, "Actor");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "f5dbb849-56c8-4e72-9f9c-3509c7c0dd87", Index = 14)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.VACStepVACStepUserStoryUserStory), Index=0)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public TelmeVan.VACStep VACStep
    {
      get
      {
        return ((TelmeVan.VACStep)(eco_Content.get_MemberByIndex_OfflineAware(14, typeof(TelmeVan.VACStep))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(14, value, "VACStep");
      }
    }
    
    public struct Eco_LoopbackIndices
    {
      
      public const int Eco_FirstMember = 11;
      
      public const int Story = 11;
      
      public const int id = 12;
      
      public const int Actor = 13;
      
      public const int VACStep = 14;
      
      public const int Eco_MemberCount = 15;
    }
  }
}
