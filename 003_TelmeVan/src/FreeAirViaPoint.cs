using System;
using Eco;
using System.CodeDom.Compiler;
using Eco.ObjectRepresentation;
using Eco.ObjectImplementation;
using Eco.ModelLayer;
using Eco.UmlCodeAttributes;

namespace TelmeVan
{
  #region FreeAirViaPoint

  [UmlElement(Id = "686bd703-c347-447b-9355-7724541ca709")]
  [UmlTaggedValue("Eco.DefaultColor", "-922748211")]
  [Preserve]
  [Checksum(1448225667)]
  public class FreeAirViaPoint : TelmeVan.BaseViaPoint
  {

    #region Constructors

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public FreeAirViaPoint(IEcoServiceProvider serviceProvider)
    : base(serviceProvider)
    {
      try
      {
        
      }
      catch (System.Exception)
      {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public FreeAirViaPoint(IContent content)
    : base(content)
    {
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public FreeAirViaPoint()
    {
      this.eco_Content = new EcoOfflineValues();
    }
#endregion

    #region Setters and Getters

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      switch (index)
      {
          default:
          base.set_MemberByIndex(index, value);
          break;
      }
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public override object get_MemberByIndex(int index)
    {
      switch (index)
      {
        default:
          return base.get_MemberByIndex(index);
      }
    }


    #endregion

    #region Loopback information
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 9;
      public const int Eco_MemberCount = 9;
    }
    #endregion
  }
  #endregion

}
