using System;
using System.CodeDom.Compiler;
using Eco.ObjectImplementation;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;
using Eco.UmlCodeAttributes;
///Place your solution specific using statements here

namespace ModelMeta
{
  /// <summary>
  /// Code representation of the <c><a href="ecoNetGeneratedCode://Method">Method</a></c> class.
  /// </summary>
  [UmlElement(Id = "c77253f5-4747-4b5f-9ee9-f210769e389d")]
  public class Method : ClassOwned
  {
    #region Code body
    #endregion //Code body
    #region Constructors
    /// <summary>
    /// Creation constructor used to create object from another serviceprovider as in;
    /// var object = new <c>Method</c>(serviceProvider);
    /// </summary>
    /// <param name="serviceProvider">The IEcoServiceProvider from where the object will be created</param>
    [GeneratedCode("ECO", "7.0.0.0")]
    public Method(IEcoServiceProvider serviceProvider) : 
        base(serviceProvider)
    {
      ///Add your code to the constructor here
      try
      {
      }
      catch (System.Exception)
      {
        ///Remove the call to <c>Deinitialize</c> if the rollback of the creation is not wanted
        Deinitialize(serviceProvider);
        throw;
      }
    }    
    /// <summary>
    /// Creation constructor is used internally by the <c>ResolveIObject</c>.
    /// </summary>
    /// <param name="content">The backing content for the object.</param>
    [GeneratedCode("ECO", "7.0.0.0")]
    public Method(Eco.ObjectImplementation.IContent content) : 
        base(content)
    {
    }    
    [GeneratedCode("ECO", "7.0.0.0")]
    public Method() : 
        base()
    {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
    }
    #endregion Constructors
    #region Properties
    #endregion Properties
    #region Operations
    #endregion Operations
    #region Statepart
    #region Statics
    #endregion Statics
    #region Events
    #endregion Events
    #endregion Statepart
    /// <summary>
    /// Utility struct to access loopback information about this class.
    /// </summary>
    public new struct Eco_LoopbackIndices
    {
      /// <summary>
      /// The index of the first member declared in this class.
      /// </summary>
      public const Int32 Eco_FirstMember = 13;
      /// <summary>
      /// The member count including all inherited members.
      /// </summary>
      public const Int32 Eco_MemberCount = 13;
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
  }
}
