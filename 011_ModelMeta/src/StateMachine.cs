/*
 * Declares a model object under ClassOwned that holds a list of State objects and an image stored
 * as a byte array. States is the Index=1 end of StateStatesStateMachineStateMachine, and
 * State.StateMachine is its 0..1 end, so each State refers back to at most one machine. Both
 * members are read through eco_Content by the index constants below, and the index overrides add
 * nothing to ClassOwned's handling.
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
  /// Class StateMachine
  /// </summary>
  [UmlElementAttribute(Id="f44a23d2-5b4f-4976-81c2-a76b29eba8b3")]
  public class StateMachine: ModelMeta.ClassOwned
  {
    /// <summary>
    /// Members at 13 and 14 follow the inherited ones, and Eco_MemberCount 15 is one past the last.
    /// Keep these literals equal to the Index values on the properties.
    /// </summary>
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 13;
      public const int ImageOfStateMachine = 13;
      public const int States = 14;
      public const int Eco_MemberCount = 15;
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public StateMachine(IEcoServiceProvider serviceProvider)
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
    public StateMachine(IContent content): base(content)
    {
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public StateMachine(): base()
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
    
    /// <summary>
    /// Tagged as an image blob with delayed fetch. The getter returns whatever byte array the store
    /// holds, and a null passes through the reference cast unchanged.
    /// </summary>
    [UmlElementAttribute(Id="2e3abcce-155a-4d3e-8a01-6ee5b477e874", Index=13)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    [UmlTaggedValueAttribute("Eco.BlobType", "Image")]
    [UmlTaggedValueAttribute("Eco.DelayedFetch", "True")]
    public byte[] ImageOfStateMachine
    {
        get
        {
                return (byte[]) eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ImageOfStateMachine, typeof(byte[]));
        }
        set
        {
                eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ImageOfStateMachine, value, "ImageOfStateMachine");
        }
    }
    
    [UmlElementAttribute("AssociationEnd", Id="d99627ae-f0be-4cc1-8297-96a592ef5097", Index=14)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    [UmlMetaAttributeAttribute("association", typeof(ModelMetaPackage.StateStatesStateMachineStateMachine), Index=1)]
    [UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [UmlTaggedValueAttribute("AutoFormMultiLink", "EmbedInDocument")]
    public IEcoList<State> States
    {
        // Read-only: there is no setter, so the list reference cannot be replaced here.
        get
        {
            return  (IEcoList<State>)this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.States, typeof(IEcoList<State>));
        }
    }
  }

  #endregion
}
