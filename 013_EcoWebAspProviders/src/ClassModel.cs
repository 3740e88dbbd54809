/*
 * Defines Eco model classes for role membership, sessions, string profile values and users. None
 * of them keeps field data of its own: every property reads and writes an IContent object by a
 * fixed member index. The public constructor asks the service provider's
 * IInternalObjectContentFactory to create that content, and the content must be attached through
 * ILoopBack2.SetContent during that call. The protected constructor instead adopts a content that
 * already exists. Getters cast the boxed slot value to the declared type, and each nested
 * Eco_LoopbackIndices class lists the slot numbers that the attributes and accessors use.
 */
#pragma warning disable CS1591, CS0028, CS1573, CS0067, CS0169, CS0001, CS0108

using System;
using System.ComponentModel;
using Eco.ObjectRepresentation;
using Eco.ObjectImplementation;

namespace Eco.Web.AspProviders
{
  using System;
  using Eco.ObjectImplementation;
  using Eco.ObjectRepresentation;
  using Eco.UmlCodeAttributes;

  /// <summary>
  /// Links a user name and application name to a set of roles. The User end carries a derivation
  /// expression, so it follows whichever ASP_User currently has the same Name and ApplicationName.
  /// </summary>
  [UmlElementAttribute(Id = "c0a0a768-81b1-420b-9ad1-c9b23c3a714a")]
  public class ASP_RoleUser : ILoopBack2, ILoopBack, IObjectProvider, IEcoObject, System.ComponentModel.INotifyPropertyChanged
  {
    /// <summary>
    /// Single backing store for every modeled member. It is null until the factory or the protected
    /// constructor supplies it, and it is set at most once because SetContent refuses a second
    /// assignment.
    /// </summary>
    protected Eco.ObjectImplementation.IContent eco_Content;
    #region Eco.

    /// <summary>
    /// Initialize must run before anything else, because every property and AsIObject dereferences
    /// eco_Content.
    /// </summary>
    public ASP_RoleUser(IEcoServiceProvider serviceProvider)
    {
      this.Initialize(serviceProvider);
      try
      {
      }

      catch (System.Exception)
      {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }

    /// <summary>
    /// Adopts an existing content instead of creating one, so no factory is consulted. The content
    /// is checked with AssertLoopbackUnassigned before the object is used.
    /// </summary>
    protected ASP_RoleUser(IContent content)
    {
      eco_Content = content;
      content.AssertLoopbackUnassigned();
    }

    /// <summary>
    /// This class handles no member slots itself, so any index reaching this level throws
    /// IndexOutOfRangeException. The public properties bypass this method and call eco_Content
    /// directly.
    /// </summary>
    public virtual void set_MemberByIndex(int index, object value)
    {
      throw new System.IndexOutOfRangeException();
    }

    public virtual object get_MemberByIndex(int index)
    {
      throw new System.IndexOutOfRangeException();
    }

    /// <summary>
    /// Both AsIObject forms delegate to the content, so they throw NullReferenceException if called
    /// while eco_Content is still null.
    /// </summary>
    IObject IObjectProvider.AsIObject()
    {
      return eco_Content.AsIObject();
    }

    /// <summary>
    /// Lets the content be attached exactly once. A second call, with eco_Content already set,
    /// throws InvalidOperationException, so an object never swaps its content.
    /// </summary>
    void ILoopBack2.SetContent(Eco.ObjectImplementation.IContent content)
    {
      if ((eco_Content != null))
      {
        throw new System.InvalidOperationException();
      }
      eco_Content = content;
    }

    public virtual IObjectInstance AsIObject()
    {
      return eco_Content.AsIObject();
    }

    /// <summary>
    /// Subscriptions are forwarded to the content's own event, so change notifications are raised
    /// by the content. The cast throws InvalidCastException if the content does not implement
    /// INotifyPropertyChanged.
    /// </summary>
    event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
    {
      add
      {
        ((System.ComponentModel.INotifyPropertyChanged)(eco_Content)).PropertyChanged += value;
      }

      remove
      {
        ((System.ComponentModel.INotifyPropertyChanged)(eco_Content)).PropertyChanged -= value;
      }
    }

    /// <summary>
    /// Creates content only when none is attached. CreateContent receives this object and must
    /// attach the content during the call, because LoopbackValid on the following line dereferences
    /// eco_Content and throws NullReferenceException if it is still null.
    /// </summary>
    protected virtual void Initialize(IEcoServiceProvider serviceProvider)
    {
      if ((eco_Content is not object))
      {
        Eco.ObjectImplementation.IInternalObjectContentFactory contentFactory = serviceProvider.GetEcoService<Eco.ObjectImplementation.IInternalObjectContentFactory>();
        contentFactory.CreateContent(this);
        eco_Content.LoopbackValid();
      }
    }

    /// <summary>
    /// Passes the current eco_Content and this object to the factory's CreateContentFailed, then
    /// clears the field. The body runs only while eco_Content is null.
    /// </summary>
    protected virtual void Deinitialize(IEcoServiceProvider serviceProvider)
    {
      if ((eco_Content is not object))
      {
        Eco.ObjectImplementation.IInternalObjectContentFactory contentFactory = serviceProvider.GetEcoService<Eco.ObjectImplementation.IInternalObjectContentFactory>();
        contentFactory.CreateContentFailed(eco_Content, this);
        eco_Content = null;
      }
    }
    #endregion

    [UmlElementAttribute(Id = "78d5e7c0-4959-488f-a4ef-cdc7de3298e0", Index = 0)]
    public string UserName
    {
      get
      {
        // Slot 0 matches Eco_LoopbackIndices.UserName. The string cast returns null for a null
        // slot and throws InvalidCastException for a value of any other type.
        return ((string)(eco_Content.get_MemberByIndex(0)));
      }

      set
      {
        eco_Content.set_MemberByIndex(0, value);
      }
    }

    [UmlElementAttribute(Id = "a16014f0-0952-496f-8e49-4f14b3aa6940", Index = 1)]
    public string ApplicationName
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex(1)));
      }

      set
      {
        eco_Content.set_MemberByIndex(1, value);
      }
    }

    /// <summary>
    /// Derived by OCL as the first ASP_User whose Name equals this UserName and whose
    /// ApplicationName matches. The multiplicity is 0..1, so callers should be ready for no match.
    /// </summary>
    [UmlTaggedValueAttribute("Eco.DerivationOCL", "ASP_User.AllInstances->select(u|(u.Name = self.UserName) and (u.ApplicationName = self.ApplicationName))->first")]
    [UmlMetaAttributeAttribute("association", typeof(EcoAspProviderPackage.ASP_RoleUserRoleUserASP_UserUser), Index = 0)]
    [UmlElementAttribute("AssociationEnd", Id = "40cd6fb7-8c2a-4839-bd8c-301e2deeef8a", Index = 2)]
    [UmlMetaAttributeAttribute("multiplicity", "0..1")]
    public ASP_User User
    {
      get
      {
        return ((ASP_User)(eco_Content.get_MemberByIndex(2)));
      }

      set
      {
        eco_Content.set_MemberByIndex(2, value);
      }
    }

    /// <summary>
    /// There is no setter: the list object comes from slot 3, and membership is changed by editing
    /// the returned IEcoList, not by assigning the property.
    /// </summary>
    [UmlMetaAttributeAttribute("multiplicity", "*")]
    [UmlTaggedValueAttribute("Eco.Embed", "False")]
    [UmlMetaAttributeAttribute("association", typeof(EcoAspProviderPackage.ASP_RoleRolesASP_RoleUserRoleUsers), Index = 1)]
    [UmlElementAttribute("AssociationEnd", Id = "5dff9243-7f88-4399-abf5-cdf2f95fc224", Index = 3)]
    public IEcoList<ASP_Role> Roles
    {
      get
      {
        return ((IEcoList<ASP_Role>)(eco_Content.get_MemberByIndex(3)));
      }
    }

    /// <summary>
    /// Slot numbers for get_MemberByIndex and set_MemberByIndex. They must stay equal to the Index
    /// values in the UmlElementAttribute declarations and to the literals in the accessors.
    /// Eco_MemberCount is one past the last slot, here 3 + 1 = 4.
    /// </summary>
    public class Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 0;
      public const int UserName = 0;
      public const int ApplicationName = 1;
      public const int User = 2;
      public const int Roles = 3;
      public const int Eco_MemberCount = 4;
    }
  }

  /// <summary>
  /// Holds per-session state keyed by SessionId and ApplicationName: lock flag, lock id and date,
  /// timeout, creation and expiry dates, and an item string. It uses the same content-backed
  /// construction as ASP_RoleUser.
  /// </summary>
  [UmlElementAttribute(Id = "c6171c95-e5d6-4028-b935-0207e79c25fd")]
  public class ASP_Session : ILoopBack2, ILoopBack, IObjectProvider, IEcoObject, System.ComponentModel.INotifyPropertyChanged
  {
    protected Eco.ObjectImplementation.IContent eco_Content;
    #region Eco.

    /// <summary>
    /// The content is created before any member is touched. Initialize returns early if a content
    /// is already attached.
    /// </summary>
    public ASP_Session(IEcoServiceProvider serviceProvider)
    {
      this.Initialize(serviceProvider);
      try
      {
      }

      catch (System.Exception)
      {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }

    protected ASP_Session(IContent content)
    {
      eco_Content = content;
      content.AssertLoopbackUnassigned();
    }

    public virtual void set_MemberByIndex(int index, object value)
    {
      throw new System.IndexOutOfRangeException();
    }

    public virtual object get_MemberByIndex(int index)
    {
      throw new System.IndexOutOfRangeException();
    }

    IObject IObjectProvider.AsIObject()
    {
      return eco_Content.AsIObject();
    }

    /// <summary>
    /// Same one-time attachment rule as ASP_RoleUser: a second SetContent throws, which keeps a
    /// session object bound to a single content.
    /// </summary>
    void ILoopBack2.SetContent(Eco.ObjectImplementation.IContent content)
    {
      if ((eco_Content != null))
      {
        throw new System.InvalidOperationException();
      }
      eco_Content = content;
    }

    public virtual IObjectInstance AsIObject()
    {
      return eco_Content.AsIObject();
    }

    event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
    {
      add
      {
        ((System.ComponentModel.INotifyPropertyChanged)(eco_Content)).PropertyChanged += value;
      }

      remove
      {
        ((System.ComponentModel.INotifyPropertyChanged)(eco_Content)).PropertyChanged -= value;
      }
    }

    protected virtual void Initialize(IEcoServiceProvider serviceProvider)
    {
      if ((eco_Content is not object))
      {
        Eco.ObjectImplementation.IInternalObjectContentFactory contentFactory = serviceProvider.GetEcoService<Eco.ObjectImplementation.IInternalObjectContentFactory>();
        contentFactory.CreateContent(this);
        eco_Content.LoopbackValid();
      }
    }

    protected virtual void Deinitialize(IEcoServiceProvider serviceProvider)
    {
      if ((eco_Content is not object))
      {
        Eco.ObjectImplementation.IInternalObjectContentFactory contentFactory = serviceProvider.GetEcoService<Eco.ObjectImplementation.IInternalObjectContentFactory>();
        contentFactory.CreateContentFailed(eco_Content, this);
        eco_Content = null;
      }
    }
    #endregion

    [UmlElementAttribute(Id = "0dd9b7dd-f8c8-4a01-8f86-efe62197ba96", Index = 0)]
    public int Flags
    {
      get
      {
        // This is an unboxing cast. A null slot throws NullReferenceException, and a boxed value
        // of another type throws InvalidCastException, so the content must hold an int here.
        return ((int)(eco_Content.get_MemberByIndex(0)));
      }

      set
      {
        eco_Content.set_MemberByIndex(0, value);
      }
    }

    [UmlElementAttribute(Id = "19f1ae21-1b40-450b-92d1-b7bbf7f87c2e", Index = 1)]
    public System.DateTime LockDate
    {
      get
      {
        // DateTime is also unboxed here, so an unset slot fails in the same way as the int slots
        // rather than giving a default date.
        return ((System.DateTime)(eco_Content.get_MemberByIndex(1)));
      }

      set
      {
        eco_Content.set_MemberByIndex(1, value);
      }
    }

    /// <summary>
    /// These tagged values give Eco's persistence mapping the mapper name StringAsText and a length
    /// of -1 for this string.
    /// </summary>
    [UmlElementAttribute(Id = "3c1a883a-26f3-4bdd-b13d-cc2c7eb45c98", Index = 2)]
    [UmlTaggedValueAttribute("Eco.PMapper", "StringAsText")]
    [UmlTaggedValueAttribute("Eco.Length", "-1")]
    public string SessionItems
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex(2)));
      }

      set
      {
        eco_Content.set_MemberByIndex(2, value);
      }
    }

    [UmlElementAttribute(Id = "4536a9be-0038-4275-a5a5-0a518fecbdbb", Index = 3)]
    public System.DateTime Created
    {
      get
      {
        return ((System.DateTime)(eco_Content.get_MemberByIndex(3)));
      }

      set
      {
        eco_Content.set_MemberByIndex(3, value);
      }
    }

    [UmlElementAttribute(Id = "64a58510-d96b-45a1-9974-07b1441a70a7", Index = 4)]
    public int LockId
    {
      get
      {
        return ((int)(eco_Content.get_MemberByIndex(4)));
      }

      set
      {
        eco_Content.set_MemberByIndex(4, value);
      }
    }

    [UmlElementAttribute(Id = "7668aa61-c63c-4432-8038-b6cf5a37de93", Index = 5)]
    public int TimeOut
    {
      get
      {
        return ((int)(eco_Content.get_MemberByIndex(5)));
      }

      set
      {
        eco_Content.set_MemberByIndex(5, value);
      }
    }

    [UmlElementAttribute(Id = "87c639be-8201-40bc-95e3-1717dfd28330", Index = 6)]
    public System.DateTime Expires
    {
      get
      {
        return ((System.DateTime)(eco_Content.get_MemberByIndex(6)));
      }

      set
      {
        eco_Content.set_MemberByIndex(6, value);
      }
    }

    [UmlElementAttribute(Id = "a602b8c0-1076-4661-bf65-d0b9c9d6c60b", Index = 7)]
    public string SessionId
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex(7)));
      }

      set
      {
        eco_Content.set_MemberByIndex(7, value);
      }
    }

    [UmlElementAttribute(Id = "b117c766-9513-4dd2-899f-b14009b45d9b", Index = 8)]
    public bool Locked
    {
      get
      {
        return ((bool)(eco_Content.get_MemberByIndex(8)));
      }

      set
      {
        eco_Content.set_MemberByIndex(8, value);
      }
    }

    [UmlElementAttribute(Id = "c8174bd9-8cd9-443a-aa37-51b8d1b98d90", Index = 9)]
    public string ApplicationName
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex(9)));
      }

      set
      {
        eco_Content.set_MemberByIndex(9, value);
      }
    }

    /// <summary>
    /// Ten attribute slots, 0 through 9, listed in the same order as the properties.
    /// Eco_MemberCount = 10 is one past slot 9, used by ApplicationName.
    /// </summary>
    public class Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 0;
      public const int Flags = 0;
      public const int LockDate = 1;
      public const int SessionItems = 2;
      public const int Created = 3;
      public const int LockId = 4;
      public const int TimeOut = 5;
      public const int Expires = 6;
      public const int SessionId = 7;
      public const int Locked = 8;
      public const int ApplicationName = 9;
      public const int Eco_MemberCount = 10;
    }
  }

  /// <summary>
  /// A profile property value that holds a string. It extends ASP_ProfilePropValue and adds one
  /// slot after the slots the base class numbers.
  /// </summary>
  [UmlElementAttribute(Id = "8a793a2a-9742-4134-a6c6-d7a2cc6d6194")]
  public class ASP_StringPropValue : ASP_ProfilePropValue
  {
    #region Eco.

    /// <summary>
    /// All content creation happens in the base constructor, before this body runs.
    /// </summary>
    public ASP_StringPropValue(IEcoServiceProvider serviceProvider) : 
        base(serviceProvider)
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

    protected ASP_StringPropValue(IContent content) : 
        base(content)
    {
    }

    /// <summary>
    /// This class declares no slots of its own to handle here, so every index is forwarded to the
    /// base implementation, and the same is done for reads.
    /// </summary>
    public override void set_MemberByIndex(int index, object value)
    {
      base.set_MemberByIndex(index, value);
    }

    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }
    #endregion

    [UmlElementAttribute(Id = "31c40368-29b2-4210-8b88-a7fcfa6a10c7", Index = 2)]
    public string Value
    {
      get
      {
        // Index 2 follows the base class's slots; Eco_FirstMember = 2 below records where this
        // class's own slots begin.
        return ((string)(eco_Content.get_MemberByIndex(2)));
      }

      set
      {
        eco_Content.set_MemberByIndex(2, value);
      }
    }

    /// <summary>
    /// Overrides the base hook by returning Value boxed as object. Callers that use the base type
    /// therefore get the string, or null when the slot is empty.
    /// </summary>
    [UmlElementAttribute(Id = "abec9523-49c2-4756-b46d-eb8ca96adfa1")]
    public override object GetValue()
    {
      return this.Value;
    }

    /// <summary>
    /// Hides the base class's Eco_LoopbackIndices through the new modifier. Numbering starts at 2,
    /// and Eco_MemberCount = 3, which is the first member 2 plus one own member.
    /// </summary>
    public new class Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 2;
      public const int Value = 2;
      public const int Eco_MemberCount = 3;
    }
  }

  /// <summary>
  /// A membership user record: name, password and answer strings, lockout and approval flags,
  /// failed-attempt counters with their windows, activity dates and contact data. It also has
  /// derived links to its RoleUser, roles and profile.
  /// </summary>
  [UmlElementAttribute(Id = "5542b2d4-ef80-4c61-9fcb-1bcc542c4158")]
  public class ASP_User : ILoopBack2, ILoopBack, IObjectProvider, IEcoObject, System.ComponentModel.INotifyPropertyChanged
  {
    protected Eco.ObjectImplementation.IContent eco_Content;
    #region Eco.

    /// <summary>
    /// Follows the same construction sequence as the other classes. Every property below needs the
    /// content that Initialize attaches.
    /// </summary>
    public ASP_User(IEcoServiceProvider serviceProvider)
    {
      this.Initialize(serviceProvider);
      try
      {
      }

      catch (System.Exception)
      {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }

    protected ASP_User(IContent content)
    {
      eco_Content = content;
      content.AssertLoopbackUnassigned();
    }

    public virtual void set_MemberByIndex(int index, object value)
    {
      throw new System.IndexOutOfRangeException();
    }

    public virtual object get_MemberByIndex(int index)
    {
      throw new System.IndexOutOfRangeException();
    }

    IObject IObjectProvider.AsIObject()
    {
      return eco_Content.AsIObject();
    }

    void ILoopBack2.SetContent(Eco.ObjectImplementation.IContent content)
    {
      if ((eco_Content != null))
      {
        throw new System.InvalidOperationException();
      }
      eco_Content = content;
    }

    public virtual IObjectInstance AsIObject()
    {
      return eco_Content.AsIObject();
    }

    event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
    {
      add
      {
        ((System.ComponentModel.INotifyPropertyChanged)(eco_Content)).PropertyChanged += value;
      }

      remove
      {
        ((System.ComponentModel.INotifyPropertyChanged)(eco_Content)).PropertyChanged -= value;
      }
    }

    protected virtual void Initialize(IEcoServiceProvider serviceProvider)
    {
      if ((eco_Content is not object))
      {
        Eco.ObjectImplementation.IInternalObjectContentFactory contentFactory = serviceProvider.GetEcoService<Eco.ObjectImplementation.IInternalObjectContentFactory>();
        contentFactory.CreateContent(this);
        eco_Content.LoopbackValid();
      }
    }

    protected virtual void Deinitialize(IEcoServiceProvider serviceProvider)
    {
      if ((eco_Content is not object))
      {
        Eco.ObjectImplementation.IInternalObjectContentFactory contentFactory = serviceProvider.GetEcoService<Eco.ObjectImplementation.IInternalObjectContentFactory>();
        contentFactory.CreateContentFailed(eco_Content, this);
        eco_Content = null;
      }
    }
    #endregion

    [UmlElementAttribute(Id = "09f168f4-cb79-4b36-83fe-7661fb3865a3", Index = 0)]
    public string Name
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex(0)));
      }

      set
      {
        eco_Content.set_MemberByIndex(0, value);
      }
    }

    [UmlElementAttribute(Id = "1b8fa20c-6cc9-4170-87b2-64912c54d5c0", Index = 1)]
    public System.DateTime LastActivityDate
    {
      get
      {
        return ((System.DateTime)(eco_Content.get_MemberByIndex(1)));
      }

      set
      {
        eco_Content.set_MemberByIndex(1, value);
      }
    }

    [UmlElementAttribute(Id = "1f55efd0-4e1e-426d-ad5d-d338406c57e3", Index = 2)]
    public bool IsLockedOut
    {
      get
      {
        return ((bool)(eco_Content.get_MemberByIndex(2)));
      }

      set
      {
        eco_Content.set_MemberByIndex(2, value);
      }
    }

    [UmlElementAttribute(Id = "1ff45841-477b-403e-beb2-eb815badb298", Index = 3)]
    public System.DateTime LastLoginDate
    {
      get
      {
        return ((System.DateTime)(eco_Content.get_MemberByIndex(3)));
      }

      set
      {
        eco_Content.set_MemberByIndex(3, value);
      }
    }

    /// <summary>
    /// The password-answer window start and count use slots 4 and 5. The plain password window and
    /// count use slots 6 and 11. Each slot must keep its own number in Eco_LoopbackIndices.
    /// </summary>
    [UmlElementAttribute(Id = "2af124df-6493-4971-96ef-b6f47a705aec", Index = 4)]
    public System.DateTime FailedPasswordAnswerAttemptWindowStart
    {
      get
      {
        return ((System.DateTime)(eco_Content.get_MemberByIndex(4)));
      }

      set
      {
        eco_Content.set_MemberByIndex(4, value);
      }
    }

    [UmlElementAttribute(Id = "42d214bc-33f2-42b4-815b-e5e9d8d1d75c", Index = 5)]
    public int FailedPasswordAnswerAttemptCount
    {
      get
      {
        return ((int)(eco_Content.get_MemberByIndex(5)));
      }

      set
      {
        eco_Content.set_MemberByIndex(5, value);
      }
    }

    [UmlElementAttribute(Id = "46d0c401-f164-40ea-8191-693d1bb77fdb", Index = 6)]
    public System.DateTime FailedPasswordAttemptWindowStart
    {
      get
      {
        return ((System.DateTime)(eco_Content.get_MemberByIndex(6)));
      }

      set
      {
        eco_Content.set_MemberByIndex(6, value);
      }
    }

    [UmlElementAttribute(Id = "61dc4168-fd30-4f68-905e-3c0e42b781da", Index = 7)]
    public System.DateTime LastPasswordChangedDate
    {
      get
      {
        return ((System.DateTime)(eco_Content.get_MemberByIndex(7)));
      }

      set
      {
        eco_Content.set_MemberByIndex(7, value);
      }
    }

    [UmlElementAttribute(Id = "64a881f3-bb2a-4f08-8980-4e15964d46c4", Index = 8)]
    public string PasswordAnswer
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex(8)));
      }

      set
      {
        eco_Content.set_MemberByIndex(8, value);
      }
    }

    [UmlElementAttribute(Id = "6df4235b-65a9-4506-bb55-23aa22464eeb", Index = 9)]
    public string ApplicationName
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex(9)));
      }

      set
      {
        eco_Content.set_MemberByIndex(9, value);
      }
    }

    [UmlElementAttribute(Id = "8a644581-d93d-494d-bb7d-af517891e554", Index = 10)]
    public bool IsApproved
    {
      get
      {
        return ((bool)(eco_Content.get_MemberByIndex(10)));
      }

      set
      {
        eco_Content.set_MemberByIndex(10, value);
      }
    }

    [UmlElementAttribute(Id = "8ca01ed0-9557-4c4a-a62d-531f062fa10a", Index = 11)]
    public int FailedPasswordAttemptCount
    {
      get
      {
        return ((int)(eco_Content.get_MemberByIndex(11)));
      }

      set
      {
        eco_Content.set_MemberByIndex(11, value);
      }
    }

    [UmlElementAttribute(Id = "c9a5e03e-d870-423e-b9b9-99f12174aea5", Index = 12)]
    public System.DateTime CreationDate
    {
      get
      {
        return ((System.DateTime)(eco_Content.get_MemberByIndex(12)));
      }

      set
      {
        eco_Content.set_MemberByIndex(12, value);
      }
    }

    [UmlElementAttribute(Id = "d17c4608-521d-4333-b541-536c8a3b2cd1", Index = 13)]
    public string Comment
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex(13)));
      }

      set
      {
        eco_Content.set_MemberByIndex(13, value);
      }
    }

    [UmlElementAttribute(Id = "e38b71a6-6d9c-4bd7-a2e6-a1af92f1d78c", Index = 14)]
    public System.DateTime LastLockedOutDate
    {
      get
      {
        return ((System.DateTime)(eco_Content.get_MemberByIndex(14)));
      }

      set
      {
        eco_Content.set_MemberByIndex(14, value);
      }
    }

    [UmlElementAttribute(Id = "e7acc16d-2642-49fa-8c88-a3e4542bcbe7", Index = 15)]
    public string PasswordQuestion
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex(15)));
      }

      set
      {
        eco_Content.set_MemberByIndex(15, value);
      }
    }

    /// <summary>
    /// Stored as a plain string slot with no conversion in this class. ConvertToMembershipUser does
    /// not copy it.
    /// </summary>
    [UmlElementAttribute(Id = "e7e68e27-d520-462b-94a3-a6ba8b354dd8", Index = 16)]
    public string Password
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex(16)));
      }

      set
      {
        eco_Content.set_MemberByIndex(16, value);
      }
    }

    [UmlElementAttribute(Id = "eb943a4b-ca4e-4a6a-a35f-e3535318ce3f", Index = 17)]
    public bool IsOnLine
    {
      get
      {
        return ((bool)(eco_Content.get_MemberByIndex(17)));
      }

      set
      {
        eco_Content.set_MemberByIndex(17, value);
      }
    }

    [UmlElementAttribute(Id = "f16ad74f-a56f-4060-9ce0-5afce0b82401", Index = 18)]
    public string Email
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex(18)));
      }

      set
      {
        eco_Content.set_MemberByIndex(18, value);
      }
    }

    /// <summary>
    /// Derived by OCL as the first ASP_RoleUser with this Name as UserName and the same
    /// ApplicationName. It mirrors the User end on ASP_RoleUser, so changing Name or
    /// ApplicationName changes which record is found.
    /// </summary>
    [UmlTaggedValueAttribute("Eco.DerivationOCL", "ASP_RoleUser.AllInstances->select(u|(u.UserName = self.Name) and (u.ApplicationName = self.ApplicationName))->first")]
    [UmlMetaAttributeAttribute("association", typeof(EcoAspProviderPackage.ASP_RoleUserRoleUserASP_UserUser), Index = 1)]
    [UmlElementAttribute("AssociationEnd", Id = "796fd689-2b12-44e9-892f-9a8c3f0c6c78", Index = 19)]
    [UmlMetaAttributeAttribute("multiplicity", "0..1")]
    public ASP_RoleUser RoleUser
    {
      get
      {
        return ((ASP_RoleUser)(eco_Content.get_MemberByIndex(19)));
      }

      set
      {
        eco_Content.set_MemberByIndex(19, value);
      }
    }

    /// <summary>
    /// Derived as RoleUser.Roles, so the roles come from the matching ASP_RoleUser record. There is
    /// no setter: membership is changed on that record's Roles list.
    /// </summary>
    [UmlElementAttribute("AssociationEnd", Id = "cd7c73c5-b5cb-451f-9507-608a0ae7b95d", Index = 20)]
    [UmlTaggedValueAttribute("Eco.Embed", "False")]
    [UmlMetaAttributeAttribute("association", typeof(EcoAspProviderPackage.ASP_RoleRolesASP_UserUsers), Index = 1)]
    [UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [UmlTaggedValueAttribute("Eco.DerivationOCL", "RoleUser.Roles")]
    public IEcoList<ASP_Role> Roles
    {
      get
      {
        return ((IEcoList<ASP_Role>)(eco_Content.get_MemberByIndex(20)));
      }
    }

    /// <summary>
    /// Derived by OCL as the first ASP_Profile whose UserName equals Name and whose ApplicationName
    /// matches. Multiplicity is 0..1.
    /// </summary>
    [UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [UmlTaggedValueAttribute("Eco.DerivationOCL", "ASP_Profile.AllInstances->select(u|(u.UserName = self.Name) and (u.ApplicationName = self.ApplicationName))->first")]
    [UmlElementAttribute("AssociationEnd", Id = "f3eef5ea-40ce-4ff9-9642-9561f84916e0", Index = 21)]
    [UmlMetaAttributeAttribute("association", typeof(EcoAspProviderPackage.ASP_ProfileProfileASP_UserUser), Index = 1)]
    [UmlTaggedValueAttribute("Eco.Embed", "False")]
    public ASP_Profile Profile
    {
      get
      {
        return ((ASP_Profile)(eco_Content.get_MemberByIndex(21)));
      }

      set
      {
        eco_Content.set_MemberByIndex(21, value);
      }
    }

    /// <summary>
    /// Copies the stored fields into a new MembershipUser under the provider name
    /// EcoMembershipProvider. The provider user key is the id that Eco's external id service
    /// returns for this object. Password, PasswordAnswer, IsOnLine, ApplicationName and the
    /// failed-attempt fields are not passed.
    /// </summary>
    [UmlElementAttribute(Id = "da6fd7b2-e199-442b-8a98-c1c5358f3b1d")]
    public System.Web.Security.MembershipUser ConvertToMembershipUser()
    {
      System.Web.Security.MembershipUser user = new System.Web.Security.MembershipUser("EcoMembershipProvider", this.Name, Eco.Services.EcoServiceHelper.GetExternalIdService(this).IdForObject(this), this.Email, this.PasswordQuestion, this.Comment, this.IsApproved, this.IsLockedOut, this.CreationDate, this.LastLoginDate, this.LastActivityDate, this.LastPasswordChangedDate, this.LastLockedOutDate);
      return user;
    }

    /// <summary>
    /// Twenty-two slots: 0 to 18 are attributes, and 19 to 21 are the RoleUser, Roles and Profile
    /// association ends. Eco_MemberCount = 22.
    /// </summary>
    public class Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 0;
      public const int Name = 0;
      public const int LastActivityDate = 1;
      public const int IsLockedOut = 2;
      public const int LastLoginDate = 3;
      public const int FailedPasswordAnswerAttemptWindowStart = 4;
      public const int FailedPasswordAnswerAttemptCount = 5;
      public const int FailedPasswordAttemptWindowStart = 6;
      public const int LastPasswordChangedDate = 7;
      public const int PasswordAnswer = 8;
      public const int ApplicationName = 9;
      public const int IsApproved = 10;
      public const int FailedPasswordAttemptCount = 11;
      public const int CreationDate = 12;
      public const int Comment = 13;
      public const int LastLockedOutDate = 14;
      public const int PasswordQuestion = 15;
      public const int Password = 16;
      public const int IsOnLine = 17;
      public const int Email = 18;
      public const int RoleUser = 19;
      public const int Roles = 20;
      public const int Profile = 21;
      public const int Eco_MemberCount = 22;
    }
  }
}
