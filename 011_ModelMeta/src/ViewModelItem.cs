/*
 * Declares the shared base for ViewModel and ViewModelColumn, adding one member to
 * ItemWithExpression: a derived, transient, nullable string QualifiedPresentation with no setter.
 * Both subclasses compute their own index constants from its Eco_MemberCount of 9. Changing that
 * count shifts every computed index in those classes, while their literal Index attributes stay
 * where they are.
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
  /// Class ViewModelItem
  /// </summary>
  [UmlElementAttribute(Id="0c79a26c-c351-4d9c-83e4-d5033e5a982a")]
  [UmlTaggedValueAttribute("Eco.DefaultColor", "-922747008")]
  [UmlTaggedValueAttribute("Eco.DefaultStringRepresentation", "self.Name")]
  [UmlTaggedValueAttribute("AutoFormClass", "Skip")]
  public class ViewModelItem: ModelMeta.ItemWithExpression
  {
    /// <summary>
    /// QualifiedPresentation takes slot 8, after the inherited ones. ViewModel and ViewModelColumn
    /// use the total of 9 as their starting index.
    /// </summary>
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 8;
      public const int QualifiedPresentation = 8;
      public const int Eco_MemberCount = 9;
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public ViewModelItem(IEcoServiceProvider serviceProvider)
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
    public ViewModelItem(IContent content): base(content)
    {
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public ViewModelItem(): base()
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
    /// Tagged as derived with the OCL self.Presentation and transient persistence, so only a getter
    /// exists. ViewModelColumn's class-level tag gives this member a different expression.
    /// </summary>
    [UmlElementAttribute(Id="033312d8-b6a9-4868-be76-6a0b8eae540f", Index=8)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    [UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    [UmlTaggedValueAttribute("Eco.DerivationOCL", "self.Presentation")]
    [UmlTaggedValueAttribute("derived", "True")]
    [UmlTaggedValueAttribute("persistence", "transient")]
    public string QualifiedPresentation
    {
        get
        {
                return (string) eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.QualifiedPresentation, typeof(string));
        }
    }
  }

  #endregion
}
