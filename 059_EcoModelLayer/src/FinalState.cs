using System.CodeDom.Compiler;
using Eco.UmlCodeAttributes;

namespace Eco.ModelLayer
{
  /// <summary>
  /// The final state of the statemachine.
  /// </summary>
  [UmlElement(Id = "f985f41c-6608-4b96-a74c-bae831072ea3")]
  [Preserve]
  public class FinalState : State
  {
    [GeneratedCode("ECO", "7.0.0.0")]
    public FinalState(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
            base(serviceProvider)
    {
      try
      {
      }
      catch (System.Exception)
      {
        Deinitialize(serviceProvider);
        throw;
      }
    }
    
    [GeneratedCode("ECO", "7.0.0.0")]
    public FinalState(Eco.ObjectImplementation.IContent content) : 
            base(content)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <code>FinalState</code> class.
    /// </summary>
    /// <remarks>
    /// Called by ECO at creation time, both for
    /// objects that are created new in the system
    /// and for objects that are created as wrappers
    /// for existing records in the database.<p/>
    /// This constructor is the preferred place to
    /// put initialization code.
    /// </remarks>
    [GeneratedCode("ECO", "7.0.0.0")]
    public FinalState()
    {
      eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
    }
    
    [GeneratedCode("ECO", "7.0.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      base.set_MemberByIndex(index, value);
    }
    
    [GeneratedCode("ECO", "7.0.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }
    
    //==========================================================================================
    // 
    // Initialization of loopback indices
    // 
    // ECO has generated the following a struct containing indices for all members in this class.
    // This allows for performant implementation of get_MemberByIndex and set_MemberByIndex.
    //==========================================================================================
    /// <summary>
    /// Containing minimum and maximum index values.
    /// </summary>
    [GeneratedCode("ECO", "7.0.0.0")]
    public struct Eco_LoopbackIndices
    {
      /// <summary>
      /// First index.
      /// </summary>
      public const int Eco_FirstMember = 19;

      /// <summary>
      /// Count of members.
      /// </summary>
      public const int Eco_MemberCount = 19;
    }
  }
}
