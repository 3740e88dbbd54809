namespace Eco.ModelLayer {
  using System;
  using System.CodeDom.Compiler;
  using System.Linq.Expressions;
  using Eco.ObjectRepresentation;
  using Eco.ObjectImplementation;
  using Eco.UmlCodeAttributes;
  using Eco.UmlRt;
  using Eco.UmlRt.Filter;
  
  
  [UmlElement(Id="a05ffda9-3882-4702-8aa1-57a935c8e782")]
  [UmlMetaAttribute("constraint", "duplicate state name=self.Container.vertex->select(v|v.Name = self" +
      ".name)->size = 1@Error@@False@1fd25ba1-0aad-46da-a79b-fb45c0df598a@")]
  [Eco.UmlCodeAttributes.Preserve()]
  public class Vertex : ModelElement {
    
    public void PreDelete() {
        while (Outgoing.Count > 0) Outgoing[0].AsIObject().Delete();
        while (Incoming.Count > 0) Incoming[0].AsIObject().Delete();
    }
    
    /// <summary>
    /// Presentation text when used in lists etc
    /// </summary>
    public string PresentationString {

        get
        {
          var res = Name;
          if (this is PseudoState)
            res = "Start";
          else if (this is FinalState)
            res = "Final";
          if (Container != null && Container.StateMachine == null)
            res = Container.Name + "." + res;
          return res;
        }
    }
    
    [GeneratedCode("ECO", "7.0.0.0")]
    public Vertex(IEcoServiceProvider serviceProvider) : 
        base(serviceProvider) {
      try {
        this.ObjectCreated();
      }
      catch (System.Exception) {
        Deinitialize(serviceProvider);
        throw;
      }
    }
    
    [GeneratedCode("ECO", "7.0.0.0")]
    public Vertex(IContent content) : 
        base(content) {
    }
    
    [GeneratedCode("ECO", "7.0.0.0")]
    public Vertex() : 
        base() {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
      this.ObjectCreated();
    }
    
    private void ObjectCreated() {
      this.id = System.Guid.NewGuid().ToString();
    }
    
    [GeneratedCode("ECO", "7.0.0.0")]
    public override void set_MemberByIndex(int index, object value) {
      base.set_MemberByIndex(index, value);
    }
    
    [GeneratedCode("ECO", "7.0.0.0")]
    public override object get_MemberByIndex(int index) {
      return base.get_MemberByIndex(index);
    }
    
    public struct Eco_LoopbackIndices {
      
      public const int Eco_FirstMember = 11;
      
      public const int CodeComment = 11;
      
      public const int id = 12;
      
      public const int Container = 13;
      
      public const int Outgoing = 14;
      
      public const int Incoming = 15;
      
      public const int Eco_MemberCount = 16;
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="0a34736a-dd1b-4154-b8d9-01dedd88cf80", Index=11)]
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [UmlTaggedValue("Eco.Length", "-1")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public string CodeComment {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(11, typeof(string))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(11, value, "CodeComment");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="0ffede07-f715-453a-bca4-d4e382d91112", Index=12)]
    [GeneratedCode("ECO", "7.0.0.0")]
    public string id {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(12, typeof(string))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(12, value, "id");
      }
    }
    
    [UmlElement("AssociationEnd", Id="15fcc605-9a65-4c23-b3b4-7a5b11ccc7da", Index=13)]
    [UmlMetaAttribute("association", typeof(ModelLayer.StateMachinesPackage.A_13), Index=1)]
    [UmlMetaAttribute("multiplicity", "1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public Region Container {
      get {
        return ((Region)(this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(Region))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(13, value, "Container");
      }
    }
    
    [UmlElement("AssociationEnd", Id="186ad040-451a-4079-b997-49bfc0252825", Index=14)]
    [UmlMetaAttribute("association", typeof(ModelLayer.StateMachinesPackage.A_14), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public IEcoList<Transition> Outgoing {
      get {
        return ((IEcoList<Transition>)(this.eco_Content.get_MemberByIndex_OfflineAware(14, typeof(IEcoList<Transition>))));
      }
    }
    
    [UmlElement("AssociationEnd", Id="1eebfbdc-f2c3-453a-8f70-7efe1ac0e781", Index=15)]
    [UmlMetaAttribute("association", typeof(ModelLayer.StateMachinesPackage.A_15), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public IEcoList<Transition> Incoming {
      get {
        return ((IEcoList<Transition>)(this.eco_Content.get_MemberByIndex_OfflineAware(15, typeof(IEcoList<Transition>))));
      }
    }
  }
}
