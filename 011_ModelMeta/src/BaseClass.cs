using System;
using System.CodeDom.Compiler;
using System.CodeDom.Compiler;
using Eco.Handles;
using System.ComponentModel;
using Eco.Handles;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlCodeAttributes;
using Eco.Persistence;
using ModelMeta;

namespace ModelMeta
{
  [UmlElement(Id="fef0c269-c6da-47dc-9ccb-4e8f39ee3c91")]
  [UmlTaggedValue("AutoFormClass","Skip")]
  public class BaseClass : ILoopBack3, ILoopBack2, ILoopBack, IObjectProvider, IEcoObject, INotifyPropertyChanged
  {
    /// <summary>For internal use.</summary>
    protected Eco.ObjectImplementation.IContent eco_Content;

    /// <summary>For internal use.</summary>
    [GeneratedCode("ECO", "7.0.0.0")]
    public BaseClass(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
    {
      Initialize(serviceProvider);
      try {
        }
      catch(Exception) {
        Deinitialize(serviceProvider);
        throw;
        }
      }

    /// <summary>For internal use.</summary>
    [GeneratedCode("ECO", "7.0.0.0")]
    public BaseClass(Eco.ObjectImplementation.IContent content)
    {
      this.eco_Content = content;
      content.AssertLoopbackUnassigned();
      }

    /// <summary>Initializes an instance of this class.</summary>
    [GeneratedCode("ECO", "7.0.0.0")]
    public BaseClass()
    {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
      }

    /// <summary>For internal use.</summary>
    [GeneratedCode("ECO", "7.0.0.0")]
    public virtual void set_MemberByIndex(int index, object value)
    {
      throw new IndexOutOfRangeException();
      }

    /// <summary>For internal use.</summary>
    [GeneratedCode("ECO", "7.0.0.0")]
    public virtual object get_MemberByIndex(int index)
    {
      throw new IndexOutOfRangeException();
      }

    [GeneratedCode("ECO", "7.0.0.0")]
    Eco.ObjectRepresentation.IObject Eco.ObjectRepresentation.IObjectProvider.AsIObject()
    {
      return this.eco_Content.AsIObject();
    }
    [GeneratedCode("ECO", "7.0.0.0")]
    void Eco.ObjectImplementation.ILoopBack2.SetContent(Eco.ObjectImplementation.IContent content)
    {
      if (this.eco_Content != null)
      {
        throw new InvalidOperationException();
      }
      this.eco_Content = content;
    }
    [GeneratedCode("ECO", "7.0.0.0")]
    Eco.ObjectImplementation.IContent Eco.ObjectImplementation.ILoopBack3.GetContent()
    {
      return this.eco_Content;
    }
    [GeneratedCode("ECO", "7.0.0.0")]
    public virtual Eco.ObjectRepresentation.IObjectInstance AsIObject()
    {
      return this.eco_Content.AsIObject();
    }
    event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
    {
      add
      {
        ((INotifyPropertyChanged)this.eco_Content).PropertyChanged += value;
      }
      remove
      {
        ((INotifyPropertyChanged)this.eco_Content).PropertyChanged -= value;
      }
    }
    [GeneratedCode("ECO", "7.0.0.0")]
    protected virtual void Initialize(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
    {
      if (this.eco_Content == null)
      {
        Eco.ObjectImplementation.IInternalObjectContentFactory loopback = serviceProvider.GetEcoService<Eco.ObjectImplementation.IInternalObjectContentFactory>();
        loopback.CreateContent(this);
        this.eco_Content.LoopbackValid();
      }
    }
    [GeneratedCode("ECO", "7.0.0.0")]
    protected virtual void Deinitialize(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
    {
      if (this.eco_Content == null)
      {
        Eco.ObjectImplementation.IInternalObjectContentFactory loopback = serviceProvider.GetEcoService<Eco.ObjectImplementation.IInternalObjectContentFactory>();
        loopback.CreateContentFailed(this.eco_Content, this);
        this.eco_Content = null;
      }
    }

    [UmlElement(Id="2fe1ae8b-e39d-42d6-8a4c-883532d5ff0f", Index=0)]
    [GeneratedCode("ECO", "7.0.0.0")]

    public string Id
    {
      get {
        return (string)this.eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string));
        }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(0, value, "Id");
        }
    }

    [UmlElement(Id="d342a9f3-38b6-4a28-b6b4-9fccd2c27aec")]
    [UmlTaggedValue("Eco.Body","self.Id:=Guid.NewGuid.ToString")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public void OnCreate()
    {
      AsIObject().Invoke("OnCreate");
    }

    /// <summary>Use this to initialize a loopback field.</summary>
    public struct Eco_LoopbackIndices
    {
      /// <summary>The index of the first part member.</summary>
      public const int Eco_FirstMember = 0;
            		/// <summary>Corresponds to the Id property.</summary>
		public const int Id = 0;
      /// <summary>The number of members in the class.</summary>
      public const int Eco_MemberCount = 1;
    }
  }
}
