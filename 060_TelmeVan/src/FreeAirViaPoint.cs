using System;
using System.CodeDom.Compiler;
using System.Windows;
using Eco.ObjectImplementation;
using Eco.ModelLayer;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.ServerFramework;
using Eco.UmlCodeAttributes;
using Eco.ModelLayerRepresentation;
using Eco_Default = Eco.ModelLayer.DefaultGenerationState;
using LinqExtender = Eco.LinqExtender.CollectionBaseMetaInformation;

namespace TelmeVan
{
  #region Class Content
  #region FreeAirViaPoint Class
  /// <summary>
  /// Bend point with no members of its own. Everything it stores comes from BaseViaPoint, which
  /// uses indices 0 to 8.
  /// </summary>
  [UmlElement(Id="686bd703-c347-447b-9355-7724541ca709")]
  [UmlTaggedValue("Eco.DefaultColor", "-922748211")]
  [Preserve]
  [Checksum(1448225667)]
  public class FreeAirViaPoint : BaseViaPoint
  {
    /// <summary>This constructor is used by the persistence framework</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public FreeAirViaPoint(IEcoServiceProvider serviceProvider) : base(serviceProvider)
    {
      // The try block is empty, so only Deinitialize and rethrow would run if code added here
      // throws.
      try
      {
      }
      catch(Exception)
      {
        Deinitialize(serviceProvider);
        throw;
      }
    }

    /// <summary>This constructor is used when creating offline objects</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public FreeAirViaPoint(IContent content) : base(content)
    {
    }

    /// <summary>This constructor is used with simple Eco demo/prototype apps (see method ObjectCreated).</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public FreeAirViaPoint() : base()
    {
      // Offline store for use without a service provider; there is no ObjectCreated step here.
      eco_Content = new EcoOfflineValues();
    }

    #region Member setters and getters
    #endregion
    /// <summary>
    /// There are no own members, so Eco_FirstMember and Eco_MemberCount are both 9, the first index
    /// after the BaseViaPoint members.
    /// </summary>
    public struct Eco_LoopbackIndices
    {
      #region Loopback index constants
	/// <summary>The index value of the first own member</summary>
	public const int Eco_FirstMember = 9;
	/// <summary>The number of own members</summary>
	public const int Eco_MemberCount = 9;
      #endregion
    }

	#region Override implementation section
	/// <summary>DO NOT TOUCH: This method only exists for backwards compatibility</summary>
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
  public override void set_MemberByIndex(int index, object value) { base.set_MemberByIndex(index, value); }
  /// <summary>DO NOT TOUCH: This method only exists for backwards compatibility</summary>
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
  public override object get_MemberByIndex(int index) { return base.get_MemberByIndex(index); }
	#endregion
  }

  #endregion
  #endregion
}
