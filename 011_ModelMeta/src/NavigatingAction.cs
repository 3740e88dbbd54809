/*
 * Declares a model object that extends ActionItem with a nullable string TargetVMName and a
 * single-valued link TargetVM to a ViewModel. Both properties read and write through eco_Content
 * using the index constants in Eco_LoopbackIndices, and the index-based overrides pass every index
 * on to ActionItem. TargetVM is the Index=1 end of ViewModelTargetVMNavigatingActionShownBy, whose
 * Index=0 end is ViewModel.ShownBy, so one ViewModel can be the target of many NavigatingAction
 * objects.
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
  /// Class NavigatingAction
  /// </summary>
  [UmlElementAttribute(Id="f2bb99f7-72c1-4f07-a029-c6bf0fb325c4")]
  [UmlTaggedValueAttribute("Eco.DefaultColor", "-939458816")]
  public class NavigatingAction: ModelMeta.ActionItem
  {
    /// <summary>
    /// Slots for this class's own members: 12 and 13 come after the inherited ones, and
    /// Eco_MemberCount 14 is one past the last. These are literals, so they must be changed by hand
    /// if ActionItem's member count changes, and they must equal the Index in each property's
    /// UmlElementAttribute.
    /// </summary>
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 12;
      public const int TargetVMName = 12;
      public const int TargetVM = 13;
      public const int Eco_MemberCount = 14;
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public NavigatingAction(IEcoServiceProvider serviceProvider)
      : base(serviceProvider)
    {
      // An exception thrown inside this try makes Deinitialize run with the same provider, and
      // throw; then rethrows it with its stack trace intact.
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
    public NavigatingAction(IContent content): base(content)
    {
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public NavigatingAction(): base()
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
    
    [UmlElementAttribute(Id="c74b8fe6-1f23-4680-9d7a-ca7d9b8fa4a9", Index=12)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    [UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    public string TargetVMName
    {
        get
        {
                return (string) eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.TargetVMName, typeof(string));
        }
        set
        {
                eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.TargetVMName, value, "TargetVMName");
        }
    }
    
    [UmlElementAttribute("AssociationEnd", Id="a2978986-b08f-468e-b6e3-d12e27df0521", Index=13)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    [UmlMetaAttributeAttribute("association", typeof(ModelMetaPackage.ViewModelTargetVMNavigatingActionShownBy), Index=1)]
    [UmlMetaAttributeAttribute("multiplicity", "1")]
    public ViewModel TargetVM
    {
        get
        {
                return (ViewModel) eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.TargetVM, typeof(ViewModel));
        }
        set
        {
                eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.TargetVM, value, "TargetVM");
        }
    }
  }

  #endregion
}
