/*
 * Declares a model object under ClassOwned with a single optional link to the State it belongs to.
 * State is the Index=0 end of TriggerTriggersStateState, whose other end is State.Triggers, so a
 * State may list many triggers while each trigger refers to at most one State. The getter and
 * setter go through eco_Content using the index constant below.
 */
namespace ModelMeta
{
  using System;
  using System.Timers;
  

  using Eco.Handles;
  
  using Eco.UmlCodeAttributes;
  using Eco.UmlRt;

  using Eco.ObjectImplementation;
  
  using Eco.ObjectRepresentation;

  #region Eco generated

  /// <summary>
  /// Class Trigger
  /// </summary>
  [UmlElementAttribute(Id="a95c0aee-7dcc-455f-9a9a-806f65a67414")]
  public class Trigger: ModelMeta.ClassOwned
  {
    /// <summary>
    /// One own member at 13 and a total of 14. The literal must match Index=13 on the State
    /// property and must change if ClassOwned gains or loses members.
    /// </summary>
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 13;
      public const int State = 13;
      public const int Eco_MemberCount = 14;
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public Trigger(IEcoServiceProvider serviceProvider)
      : base(serviceProvider)
    {
      try
      {
      }
      catch (Exception)
      {      
        Deinitialize(serviceProvider);
        throw;
      }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public Trigger(IContent content): base(content)
    {
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public Trigger(): base()
    {
      eco_Content = new EcoOfflineValues();
    }

    

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      base.set_MemberByIndex(index, value);
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }
    
    [UmlElementAttribute("AssociationEnd", Id="5a7da377-1bd0-4e2a-bf1c-caf9677b470d", Index=13)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    [UmlMetaAttributeAttribute("association", typeof(ModelMetaPackage.TriggerTriggersStateState), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "0..1")]
    public State State
    {
        get
        {
                return (State) eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.State, typeof(State));
        }
        // The setter passes the value together with the property's own name. Setting null is
        // within the declared 0..1 multiplicity.
        set
        {
                eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.State, value, "State");
        }
    }
  }

  #endregion
}
