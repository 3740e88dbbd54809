using System;
using Eco;
using System.CodeDom.Compiler;
using Eco.ObjectRepresentation;
using Eco.ObjectImplementation;
using Eco.ModelLayer;
using Eco.UmlCodeAttributes;

namespace TelmeVan
{
  #region GeneralizationConnection

  [UmlElement(Id = "4dd353c7-733e-448b-89cd-13ce8f9c0bf4")]
  [UmlTaggedValue("Eco.DefaultColor", "-922748211")]
  [Preserve]
  [Checksum(-1971833168)]
  public class GeneralizationConnection : TelmeVan.RootedPoint
  {

    #region Constructors

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public GeneralizationConnection(IEcoServiceProvider serviceProvider)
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
    public GeneralizationConnection(IContent content)
    : base(content)
    {
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public GeneralizationConnection()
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


    [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "{a42b1254-8292-4b55-9bce-2bcba7b3a557}", Index = 13)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.GeneralizationConnectionClass), Index = 1)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "1")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public Eco.ModelLayer.Class Class
    {
      get
      {
        return ((Eco.ModelLayer.Class)(this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(Eco.ModelLayer.Class))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(13, ((object)(value)), "Class");
      }
    }


    [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "a95799e1-aedc-4d0f-b507-a7094de40b39", Index = 14)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.PlacedClassPlacedClassGeneralizationConnectionGeneralizationConnection), Index = 1)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "1")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public TelmeVan.PlacedClass PlacedClass
    {
      get
      {
        return ((TelmeVan.PlacedClass)(this.eco_Content.get_MemberByIndex_OfflineAware(14, typeof(TelmeVan.PlacedClass))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(14, ((object)(value)), "PlacedClass");
      }
    }

    #endregion

    #region Loopback information
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 13;
      // Eco.ModelLayer.Class
      public const int Class = global::TelmeVan.GeneralizationConnection.Eco_LoopbackIndices.Eco_FirstMember+0;
      // TelmeVan.PlacedClass
      public const int PlacedClass = global::TelmeVan.GeneralizationConnection.Eco_LoopbackIndices.Eco_FirstMember+1;
      public const int Eco_MemberCount = 15;
    }
    #endregion
  }
  #endregion

}
