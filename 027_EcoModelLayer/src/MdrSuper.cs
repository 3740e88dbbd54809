namespace Eco.ModelLayer
{
  using System.CodeDom.Compiler;

  [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DefaultColor", "-939458816")]
  [Eco.UmlCodeAttributes.UmlElementAttribute(Id="91be614e-910e-461f-ba07-ec235468d3db")]
  [Eco.UmlCodeAttributes.PreserveAttribute()]
  [Eco.UmlCodeAttributes.ChecksumAttribute(-2051036658)]
  public abstract partial class MdrSuper : Eco.ObjectImplementation.ILoopBack3, Eco.ObjectImplementation.ILoopBack2, Eco.ObjectImplementation.ILoopBack, Eco.ObjectRepresentation.IObjectProvider, Eco.ObjectRepresentation.IEcoObject, System.ComponentModel.INotifyPropertyChanged
  {

    protected Eco.ObjectImplementation.IContent eco_Content;

    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 0;
      public const int SearchRepCol1 = 0;
      public const int SearchRepCol2 = 1;
      public const int Eco_MemberCount = 2;
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    protected MdrSuper(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
    {
      this.Initialize(serviceProvider);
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
    protected MdrSuper(Eco.ObjectImplementation.IContent content)
    {
      this.eco_Content = content;
      content.AssertLoopbackUnassigned();
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public MdrSuper()
    {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public virtual void set_MemberByIndex(int index, object value)
    {
      throw new System.IndexOutOfRangeException();
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public virtual object get_MemberByIndex(int index)
    {
      throw new System.IndexOutOfRangeException();
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    Eco.ObjectRepresentation.IObject Eco.ObjectRepresentation.IObjectProvider.AsIObject()
    {
      return this.eco_Content.AsIObject();
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    void Eco.ObjectImplementation.ILoopBack2.SetContent(Eco.ObjectImplementation.IContent content)
    {
      if ((this.eco_Content != null))
      {
        throw new System.InvalidOperationException();
      }
      this.eco_Content = content;
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    Eco.ObjectImplementation.IContent Eco.ObjectImplementation.ILoopBack3.GetContent()
    {
      return this.eco_Content;
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public virtual Eco.ObjectRepresentation.IObjectInstance AsIObject()
    {
      return this.eco_Content.AsIObject();
    }

    event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
    {
      add
      {
        ((System.ComponentModel.INotifyPropertyChanged)(this.eco_Content)).PropertyChanged += value;
      }
      remove
      {
        ((System.ComponentModel.INotifyPropertyChanged)(this.eco_Content)).PropertyChanged -= value;
      }
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    protected virtual void Initialize(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
    {
      if ((this.eco_Content == null))
      {
        Eco.ObjectImplementation.IInternalObjectContentFactory serviceForFactory = serviceProvider.GetEcoService<Eco.ObjectImplementation.IInternalObjectContentFactory>();
        serviceForFactory.CreateContent(this);
        this.eco_Content.LoopbackValid();
      }
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    protected virtual void Deinitialize(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
    {
      if ((this.eco_Content == null))
      {
        Eco.ObjectImplementation.IInternalObjectContentFactory serviceForFactory = serviceProvider.GetEcoService<Eco.ObjectImplementation.IInternalObjectContentFactory>();
        serviceForFactory.CreateContentFailed(this.eco_Content, this);
        this.eco_Content = null;
      }
    }

    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="10f5f8bd-4a19-4296-a842-3d9d401683cd", Index=0)]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("persistence", "transient")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string SearchRepCol1
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string))));
      }
    }

    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="e82de595-0412-4912-b090-f1a2551d75ba", Index=1)]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("persistence", "transient")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string SearchRepCol2
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(1, typeof(string))));
      }
    }
  }
}
