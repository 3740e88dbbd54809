namespace ModelMeta
{
  using System;
  using System.CodeDom.Compiler;
  using Eco;
  using Eco.ObjectImplementation;
  using Eco.ObjectRepresentation;
  using Eco.UmlCodeAttributes;
  
  [UmlTaggedValueAttribute("Eco.DefaultColor", "-939458816")]
  [UmlElementAttribute(Id="995f693c-4a4a-46c3-8398-734f030b7652")]
  public class ExecutingAction : ActionItem
  {
    [GeneratedCode("ECO", "7.0.0.0")]
    public ExecutingAction(IEcoServiceProvider serviceProvider) : 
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
    public ExecutingAction(IContent content) : 
        base(content)
    {
    }
    
    [GeneratedCode("ECO", "7.0.0.0")]
    public ExecutingAction()
    {
      eco_Content = new EcoOfflineValues();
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
    
    #region Eco_LoopbackIndices
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 12;

      public const int Eco_MemberCount = 12;
    }
    #endregion
  }
}
