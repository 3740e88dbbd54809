namespace ASPNETIdentity
{
	using System;
	using System.CodeDom.Compiler;
	using System.ComponentModel;
	using Eco.ObjectImplementation;
	using Eco.ObjectRepresentation;
	using Eco.UmlCodeAttributes;



	[UmlElement("Package", Id="eb18d545-8d55-4a15-b9ba-13e814742fec")]
	[UmlTaggedValue("Eco.DefaultSuperClass", "SysSuperclass")]
	[UmlTaggedValue("Eco.ModeledName", "ASPNETIdentity")]
	[GeneratedCode("ECO", "7.0.0.0")]
	[UmlMetaAttribute("ownedElement", typeof(SysUser))]
	[UmlMetaAttribute("ownedElement", typeof(SysUserRole))]
	[UmlMetaAttribute("ownedElement", typeof(SysSuperClass))]
	[UmlMetaAttribute("ownedElement", typeof(SysRole))]
	[UmlMetaAttribute("ownedElement", typeof(SysExternalLogin))]
	[UmlMetaAttribute("ownedElement", typeof(SysSingleton))]
	[UmlMetaAttribute("ownedElement", typeof(SysUserClaim))]
	[UmlTaggedValue("Eco.DefaultSuperClass", "SysSuperClass")]
	public abstract class ASPNETIdentityPackage
	{
		protected ASPNETIdentityPackage()
		{
		}


		[UmlElement("Association", Id="f285e989-16c8-4fc7-b9bc-9c6ff5ca5e0d")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public class SysUserClaimSysUserClaimsSysUserSysUser
		{
		}


		[UmlElement("Association", Id="b0f92c8e-057e-4fd4-90ab-39f1d755a876")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public class SysUserSysUsersSysRoleSysRoles
		{
		}


		[UmlElement("Association", Id="acbe9a76-8505-4796-a7d1-128dc0d52467")]
		[UmlTaggedValue("persistence", "transient")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public class SysUserCurrentUserSysSingletonSysSingletonsCurrentUser
		{


			[UmlElement("AssociationEnd", Id="b02cd4b6-43c2-4b20-9f81-bd82d0b9104b")]
			[UmlMetaAttribute("association", typeof(SysUserCurrentUserSysSingletonSysSingletonsCurrentUser), Index=1)]
			[UmlMetaAttribute("multiplicity", "0..*")]
			[GeneratedCode("ECO", "7.0.0.0")]
			public class SysSingletonsCurrentUser
			{
			}
		}


		[UmlElement("Association", Id="6f24b23b-4930-445d-ab8f-99fed6a51e16")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public class SysExternalLoginSysExternalLoginsSysUserSysUser
		{
		}
	}


	[UmlElement(Id="8ea431b6-73df-4536-a07a-751b01f5dd17")]
	public class SysExternalLogin
		: SysSuperClass
	{
	[GeneratedCode("ECO", "7.0.0.0")]
	public SysExternalLogin(IEcoServiceProvider serviceProvider)
	: 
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

	[GeneratedCode("ECO", "7.0.0.0")]
	public SysExternalLogin(IContent content)
	: 
		base(content)
	{
	}

	[GeneratedCode("ECO", "7.0.0.0")]
	public SysExternalLogin()
	{
		this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
	}

	[GeneratedCode("ECO", "7.0.0.0")]
	public override void set_MemberByIndex(int index, object value)
	{
		switch (index)
		{
			default:
			{
				base.set_MemberByIndex(index, value);
				break;
			}
		}
	}

	[GeneratedCode("ECO", "7.0.0.0")]
	public override object get_MemberByIndex(int index)
	{
		switch (index)
		{
			default:
			{
				return base.get_MemberByIndex(index);
			}
		}
	}


		[UmlElement(Id="172a11ee-84fb-412e-8f05-520d45d21416", Index=3)]
		[GeneratedCode("ECO", "7.0.0.0")]
		public string LoginProvider
		{
			get
			{
				return (string)this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string));
			}
			
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(3, value, "LoginProvider");
			}
		}


		[UmlElement(Id="780de44d-2a38-4d28-bc4a-3d59f8d52f98", Index=4)]
		[GeneratedCode("ECO", "7.0.0.0")]
		public string ProviderKey
		{
			get
			{
				return (string)this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(string));
			}
			
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(4, value, "ProviderKey");
			}
		}


		[UmlElement("AssociationEnd", Id="8847b309-9ee6-4258-8365-0b100f9c6108", Index=5)]
		[UmlMetaAttribute("association", typeof(ASPNETIdentityPackage.SysExternalLoginSysExternalLoginsSysUserSysUser), Index=0)]
		[UmlMetaAttribute("multiplicity", "0..1")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public SysUser SysUser
		{
			get
			{
				return (SysUser)this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(SysUser));
			}
			
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(5, value, "SysUser");
			}
		}
		public struct Eco_LoopbackIndices
		{
			public const Int32 Eco_FirstMember = 3;
			
			public const Int32 LoginProvider = 3;
			
			public const Int32 ProviderKey = 4;
			
			public const Int32 SysUser = 5;

			public const Int32 Eco_MemberCount = 6;
		}
	}


	[UmlElement(Id="56e1db7e-00b4-4273-bb39-1e8ad181328b")]
	public class SysRole
		: SysSuperClass
	{
	[GeneratedCode("ECO", "7.0.0.0")]
	public SysRole(IEcoServiceProvider serviceProvider)
	: 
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

	[GeneratedCode("ECO", "7.0.0.0")]
	public SysRole(IContent content)
	: 
		base(content)
	{
	}

	[GeneratedCode("ECO", "7.0.0.0")]
	public SysRole()
	{
		this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
	}

	[GeneratedCode("ECO", "7.0.0.0")]
	public override void set_MemberByIndex(int index, object value)
	{
		switch (index)
		{
			default:
			{
				base.set_MemberByIndex(index, value);
				break;
			}
		}
	}

	[GeneratedCode("ECO", "7.0.0.0")]
	public override object get_MemberByIndex(int index)
	{
		switch (index)
		{
			default:
			{
				return base.get_MemberByIndex(index);
			}
		}
	}


		[UmlElement(Id="59e869ad-6136-49a7-86d2-074a6595cdf9", Index=3)]
		[GeneratedCode("ECO", "7.0.0.0")]
		public string Name
		{
			get
			{
				return (string)this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string));
			}
			
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(3, value, "Name");
			}
		}


		[UmlElement("AssociationEnd", Id="2e115e1e-fcc5-432d-b68b-b8416b0b36db", Index=4)]
		[UmlMetaAttribute("association", typeof(ASPNETIdentityPackage.SysUserSysUsersSysRoleSysRoles), Index=0)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public IEcoList<SysUser> SysUsers
		{
			get
			{
				return (IEcoList<SysUser>)this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(IEcoList<SysUser>));
			}
		}
		public IEcoList<SysUserRole> SysUserRole
		{
			get
			{
				return (IEcoList<SysUserRole>)this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(IEcoList<SysUserRole>));
			}
		}
		public struct Eco_LoopbackIndices
		{
			public const Int32 Eco_FirstMember = 3;
			
			public const Int32 Name = 3;
			
			public const Int32 SysUsers = 4;
			
			public const Int32 SysUserRole = 5;

			public const Int32 Eco_MemberCount = 6;
		}
	}


	[UmlElement(Id="ad4cf46f-0195-4197-bef2-9f8dd89a3870")]
	[UmlTaggedValue("Eco.IsSingleton", "True")]
	public class SysSingleton
		: SysSuperClass
	{
	[GeneratedCode("ECO", "7.0.0.0")]
	public SysSingleton(IEcoServiceProvider serviceProvider)
	: 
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

	[GeneratedCode("ECO", "7.0.0.0")]
	public SysSingleton(IContent content)
	: 
		base(content)
	{
	}

	[GeneratedCode("ECO", "7.0.0.0")]
	public SysSingleton()
	{
		this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
	}

	[GeneratedCode("ECO", "7.0.0.0")]
	public override void set_MemberByIndex(int index, object value)
	{
		switch (index)
		{
			default:
			{
				base.set_MemberByIndex(index, value);
				break;
			}
		}
	}

	[GeneratedCode("ECO", "7.0.0.0")]
	public override object get_MemberByIndex(int index)
	{
		switch (index)
		{
			default:
			{
				return base.get_MemberByIndex(index);
			}
		}
	}


		[UmlElement("AssociationEnd", Id="c58f940a-682a-461e-9c0e-b8536f8381bf", Index=3)]
		[UmlMetaAttribute("association", typeof(ASPNETIdentityPackage.SysUserCurrentUserSysSingletonSysSingletonsCurrentUser), Index=0)]
		[UmlMetaAttribute("multiplicity", "0..1")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public SysUser CurrentUser
		{
			get
			{
				return (SysUser)this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(SysUser));
			}
			
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(3, value, "CurrentUser");
			}
		}
		public struct Eco_LoopbackIndices
		{
			public const Int32 Eco_FirstMember = 3;
			
			public const Int32 CurrentUser = 3;

			public const Int32 Eco_MemberCount = 4;
		}
	}


	[UmlElement(Id="305f131d-d82d-49fa-8735-f894e1d58636")]
	[UmlTaggedValue("Eco.TableMapping", "Children")]
	public abstract class SysSuperClass
		: ILoopBack3, ILoopBack2, ILoopBack, IObjectProvider, IEcoObject, INotifyPropertyChanged
	{
	protected IContent eco_Content;

	[GeneratedCode("ECO", "7.0.0.0")]
	protected SysSuperClass(IEcoServiceProvider serviceProvider)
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


	[GeneratedCode("ECO", "7.0.0.0")]
	protected SysSuperClass(IContent content)
	{
		this.eco_Content = content;
		content.AssertLoopbackUnassigned();
	}


	[GeneratedCode("ECO", "7.0.0.0")]
	public SysSuperClass()
	{
		this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
	}

	[GeneratedCode("ECO", "7.0.0.0")]
	public virtual void set_MemberByIndex(Int32 index, object value)
	{
		throw new System.IndexOutOfRangeException();
	}

	[GeneratedCode("ECO", "7.0.0.0")]
	public virtual object get_MemberByIndex(Int32 index)
	{
		throw new System.IndexOutOfRangeException();
	}

	[GeneratedCode("ECO", "7.0.0.0")]
	IObject IObjectProvider.AsIObject()
	{
		return this.eco_Content.AsIObject();
	}

	[GeneratedCode("ECO", "7.0.0.0")]
	void ILoopBack2.SetContent(IContent content)
	{
		if (this.eco_Content != null)
		{
			throw new System.InvalidOperationException();
		}

		this.eco_Content = content;
	}

	[GeneratedCode("ECO", "7.0.0.0")]
	IContent ILoopBack3.GetContent()
	{
		return this.eco_Content;
	}

	[GeneratedCode("ECO", "7.0.0.0")]
	public virtual IObjectInstance AsIObject()
	{
		return this.eco_Content.AsIObject();
	}

	event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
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
	protected virtual void Initialize(IEcoServiceProvider serviceProvider)
	{
		if (this.eco_Content == null)
		{
			Eco.ObjectImplementation.IInternalObjectContentFactory content = serviceProvider.GetEcoService<Eco.ObjectImplementation.IInternalObjectContentFactory>();
			content.CreateContent(this);
			this.eco_Content.LoopbackValid();
		}
	}

	[GeneratedCode("ECO", "7.0.0.0")]
	protected virtual void Deinitialize(IEcoServiceProvider serviceProvider)
	{
		if (this.eco_Content == null)
		{
			Eco.ObjectImplementation.IInternalObjectContentFactory content = serviceProvider.GetEcoService<Eco.ObjectImplementation.IInternalObjectContentFactory>();
			content.CreateContentFailed(this.eco_Content,this);
			this.eco_Content = null;
		}
	}
	

		[UmlElement(Id="0776a285-d6aa-4bd3-9410-336aa0e8a35b")]
		[UmlTaggedValue("Eco.Body", "CreateTime:=DateTime.Now;\r\nself.Guid.newGuid()")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public void OnCreate()
		{
			this.AsIObject().Invoke("OnCreate");
		}


		[UmlElement(Id="4ca4702c-1fa2-424c-8af7-bd252ed6e35f")]
		[UmlTaggedValue("Eco.Body", "self.ChangeTime:=DateTime.Now")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public void OnUpdate()
		{
			this.AsIObject().Invoke("OnUpdate");
		}


		[UmlElement(Id="595b61dd-b2d6-4010-9557-88d32ad9e4cd", Index=0)]
		[GeneratedCode("ECO", "7.0.0.0")]
		public System.DateTime ChangeTime
		{
			get
			{
				return (System.DateTime)this.eco_Content.get_MemberByIndex_OfflineAware(0, typeof(System.DateTime));
			}
			
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(0, value, "ChangeTime");
			}
		}


		[UmlElement(Id="6c4398ca-d6f8-4763-b162-77c675aa06dc", Index=1)]
		[GeneratedCode("ECO", "7.0.0.0")]
		public System.Guid Guid
		{
			get
			{
				return (System.Guid)this.eco_Content.get_MemberByIndex_OfflineAware(1, typeof(System.Guid));
			}
			
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(1, value, "Guid");
			}
		}


		[UmlElement(Id="89803d28-5552-457f-bc84-33f0bf1ba9eb", Index=2)]
		[GeneratedCode("ECO", "7.0.0.0")]
		public System.DateTime CreateTime
		{
			get
			{
				return (System.DateTime)this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(System.DateTime));
			}
			
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "CreateTime");
			}
		}
		public struct Eco_LoopbackIndices
		{
			public const Int32 Eco_FirstMember = 0;
			
			public const Int32 ChangeTime = 0;
			
			public const Int32 Guid = 1;
			
			public const Int32 CreateTime = 2;

			public const Int32 Eco_MemberCount = 3;
		}
	}


	[UmlElement(Id="0017d588-d3cf-433b-b763-93ae056419c3")]
	public class SysUser
		: SysSuperClass
	{
	[GeneratedCode("ECO", "7.0.0.0")]
	public SysUser(IEcoServiceProvider serviceProvider)
	: 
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

	[GeneratedCode("ECO", "7.0.0.0")]
	public SysUser(IContent content)
	: 
		base(content)
	{
	}

	[GeneratedCode("ECO", "7.0.0.0")]
	public SysUser()
	{
		this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
	}

	[GeneratedCode("ECO", "7.0.0.0")]
	public override void set_MemberByIndex(int index, object value)
	{
		switch (index)
		{
			default:
			{
				base.set_MemberByIndex(index, value);
				break;
			}
		}
	}

	[GeneratedCode("ECO", "7.0.0.0")]
	public override object get_MemberByIndex(int index)
	{
		switch (index)
		{
			default:
			{
				return base.get_MemberByIndex(index);
			}
		}
	}


		[UmlElement(Id="478748bb-b51a-466c-a099-ce7722d20731", Index=3)]
		[GeneratedCode("ECO", "7.0.0.0")]
		public System.Nullable<bool> SendMeNews
		{
			get
			{
				return (System.Nullable<bool>)this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(System.Nullable<bool>));
			}
			
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(3, value, "SendMeNews");
			}
		}


		[UmlElement(Id="6abf6cc3-a120-48a2-a612-4f1c13c95b60", Index=4)]
		[GeneratedCode("ECO", "7.0.0.0")]
		public System.Nullable<bool> IsAdmin
		{
			get
			{
				return (System.Nullable<bool>)this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(System.Nullable<bool>));
			}
			
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(4, value, "IsAdmin");
			}
		}


		[UmlElement(Id="89122322-2cab-435d-8720-ab8c961dc818", Index=5)]
		[GeneratedCode("ECO", "7.0.0.0")]
		public System.String Id
		{
			get
			{
				return (System.String)this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(System.String));
			}
			
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(5, value, "Id");
			}
		}


		[UmlElement(Id="977ffc63-785a-46d8-adc7-59b60a1ff106", Index=6)]
		[UmlTaggedValue("Eco.AllowNULL", "True")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public System.String PasswordHash
		{
			get
			{
				return (System.String)this.eco_Content.get_MemberByIndex_OfflineAware(6, typeof(System.String));
			}
			
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(6, value, "PasswordHash");
			}
		}


		[UmlElement(Id="9f49bb8e-ae50-4ec5-85e5-79c907bafdd3", Index=7)]
		[GeneratedCode("ECO", "7.0.0.0")]
		public System.String UserName
		{
			get
			{
				return (System.String)this.eco_Content.get_MemberByIndex_OfflineAware(7, typeof(System.String));
			}
			
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(7, value, "UserName");
			}
		}


		[UmlElement(Id="f735f6e1-6746-41d8-b1a2-f2084b7b12d2", Index=8)]
		[UmlTaggedValue("Eco.AllowNULL", "True")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public System.String SecurityStamp
		{
			get
			{
				return (System.String)this.eco_Content.get_MemberByIndex_OfflineAware(8, typeof(System.String));
			}
			
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(8, value, "SecurityStamp");
			}
		}


		[UmlElement("AssociationEnd", Id="11db81ec-1bbe-44ec-8b5b-3eabbb98d46a", Index=9)]
		[UmlMetaAttribute("association", typeof(ASPNETIdentityPackage.SysUserSysUsersSysRoleSysRoles), Index=1)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public IEcoList<SysRole> SysRoles
		{
			get
			{
				return (IEcoList<SysRole>)this.eco_Content.get_MemberByIndex_OfflineAware(9, typeof(IEcoList<SysRole>));
			}
		}
		public IEcoList<SysUserRole> SysUserRole
		{
			get
			{
				return (IEcoList<SysUserRole>)this.eco_Content.get_MemberByIndex_OfflineAware(10, typeof(IEcoList<SysUserRole>));
			}
		}


		[UmlElement("AssociationEnd", Id="1ff32c2d-8e59-4b68-8250-3f08182d12ba", Index=11)]
		[UmlMetaAttribute("association", typeof(ASPNETIdentityPackage.SysUserClaimSysUserClaimsSysUserSysUser), Index=1)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public IEcoList<SysUserClaim> SysUserClaims
		{
			get
			{
				return (IEcoList<SysUserClaim>)this.eco_Content.get_MemberByIndex_OfflineAware(11, typeof(IEcoList<SysUserClaim>));
			}
		}


		[UmlElement("AssociationEnd", Id="b08c5b53-7343-44df-8e77-52d2cfeb0e70", Index=12)]
		[UmlMetaAttribute("association", typeof(ASPNETIdentityPackage.SysExternalLoginSysExternalLoginsSysUserSysUser), Index=1)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public IEcoList<SysExternalLogin> SysExternalLogins
		{
			get
			{
				return (IEcoList<SysExternalLogin>)this.eco_Content.get_MemberByIndex_OfflineAware(12, typeof(IEcoList<SysExternalLogin>));
			}
		}
		public struct Eco_LoopbackIndices
		{
			public const Int32 Eco_FirstMember = 3;
			
			public const Int32 SendMeNews = 3;
			
			public const Int32 IsAdmin = 4;
			
			public const Int32 Id = 5;
			
			public const Int32 PasswordHash = 6;
			
			public const Int32 UserName = 7;
			
			public const Int32 SecurityStamp = 8;
			
			public const Int32 SysRoles = 9;
			
			public const Int32 SysUserRole = 10;
			
			public const Int32 SysUserClaims = 11;
			
			public const Int32 SysExternalLogins = 12;

			public const Int32 Eco_MemberCount = 13;
		}
	}
}
