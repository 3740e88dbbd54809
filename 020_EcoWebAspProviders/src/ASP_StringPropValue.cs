using System;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;
using System.CodeDom.Compiler;

#pragma warning disable 0108
// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
// ReSharper disable RedundantNameQualifier
// ReSharper disable MaximumChainedReferences
// ReSharper disable RedundantUsingDirective
// ReSharper disable CSharpWarnings::CS1591


namespace Eco.Web.AspProviders
{
  [UmlElement(Id="8a793a2a-9742-4134-a6c6-d7a2cc6d6194")]
  [Preserve]
  [Checksum(168355709)]
  public class ASP_StringPropValue: ASP_ProfilePropValue
  {
    [UmlElement(Id="abec9523-49c2-4756-b46d-eb8ca96adfa1")]
    public override object GetValue()
    {
      return Value;
    }
    
    [GeneratedCode("ECO", "7.2.0.0")]
    public ASP_StringPropValue(IEcoServiceProvider serviceProvider) : base(serviceProvider)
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
    
    [GeneratedCode("ECO", "7.2.0.0")]
    public ASP_StringPropValue(Eco.ObjectImplementation.IContent content) : base(content)
    {
    }
    
    [GeneratedCode("ECO", "7.2.0.0")]
    public ASP_StringPropValue()
    {
      eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
    }
    
    [GeneratedCode("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      base.set_MemberByIndex(index, value);
    }
    
    [GeneratedCode("ECO", "7.2.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }
    
    [UmlElement(Id="31c40368-29b2-4210-8b88-a7fcfa6a10c7", Index=2)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string Value
    {
      get
      {
        return (string) eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(2, value, "Value");
      }
    }
    
    public struct Eco_LoopbackIndices
    {
      
      public const int Eco_FirstMember = 2;
      
      public const int Value = 2;
      
      public const int Eco_MemberCount = 3;
    }
  }
}
