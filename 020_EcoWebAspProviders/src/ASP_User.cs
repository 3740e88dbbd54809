using System;
using System.CodeDom.Compiler;
using Eco;
using Eco.Handles;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.Persistence;
using Eco.Services;
using Eco.UmlCodeAttributes;
namespace Eco.Web.AspProviders
{
	[UmlElement(Id = "5542b2d4-ef80-4c61-9fcb-1bcc542c4158")]
	[Preserve()]
	[Checksum(1481890583)]
	public class ASP_User : Eco.ObjectImplementation.ILoopBack3, Eco.ObjectImplementation.ILoopBack2, Eco.ObjectImplementation.ILoopBack, Eco.ObjectRepresentation.IObjectProvider, Eco.ObjectRepresentation.IEcoObject, System.ComponentModel.INotifyPropertyChanged
	{
		protected Eco.ObjectImplementation.IContent eco_Content;
		public struct Eco_LoopbackIndices
		{
			
			public const int Eco_FirstMember = 0;
			public const int Name = 0;
			public const int TokenConfirmed = 1;
			public const int LastActivityDate = 2;
			public const int IsLockedOut = 3;
			public const int LastLoginDate = 4;
			public const int TokenPasswordReset = 5;
			public const int FailedPasswordAnswerAttemptWindowStart = 6;
			public const int FailedPasswordAnswerAttemptCount = 7;
			public const int FailedPasswordAttemptWindowStart = 8;
			public const int LastPasswordChangedDate = 9;
			public const int PasswordAnswer = 10;
			public const int ApplicationName = 11;
			public const int IsApproved = 12;
			public const int FailedPasswordAttemptCount = 13;
			public const int TokenPasswordResetCreateTime = 14;
			public const int TokenAccountConfirmation = 15;
			public const int CreationDate = 16;
			public const int Comment = 17;
			public const int LastLockedOutDate = 18;
			public const int PasswordQuestion = 19;
			public const int Password = 20;
			public const int IsOnLine = 21;
			public const int Email = 22;
			public const int SocialLoginUsers = 23;
			public const int RoleUser = 24;
			public const int Roles = 25;
			public const int Profile = 26;
			
			public const int Eco_MemberCount = 27;
		}
		
		
		[GeneratedCode("ECO", "7.2.0.0")]
		public ASP_User(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
		{
			Initialize(serviceProvider);
			try
			{
				ObjectCreated();
			}
			catch (System.Exception)
			{
				Deinitialize(serviceProvider);
				throw;
			}
		}
		
		[GeneratedCode("ECO", "7.2.0.0")]
		public ASP_User(Eco.ObjectImplementation.IContent content)
		{
			eco_Content = content;
			content.AssertLoopbackUnassigned();
		}
		
		[GeneratedCode("ECO", "7.2.0.0")]
		public ASP_User()
		{
			eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
			ObjectCreated();
		}
		
		private void ObjectCreated()
		{
			this.CreationDate = new System.DateTime(1902, 1, 1);
			this.LastActivityDate = new System.DateTime(1902, 1, 1);
			this.LastLoginDate = new System.DateTime(1902, 1, 1);
			this.FailedPasswordAnswerAttemptWindowStart = new System.DateTime(1902, 1, 1);
			this.FailedPasswordAttemptWindowStart = new System.DateTime(1902, 1, 1);
			this.LastPasswordChangedDate = new System.DateTime(1902, 1, 1);
			this.LastLockedOutDate = new System.DateTime(1902, 1, 1);
		}
		
		public static ASP_User GetUserSharedWithCore(EcoSpace ecoSpace, string username, string appname)
		{
			string coreChkNameExp = "";
			
			username = username.ToUpper();
			
			coreChkNameExp = ".toUpper()";
			
			IModifiableVariableList variables = ecoSpace.GetEcoService<IVariableFactoryService>().CreateVariableList();
			variables.AddConstant("vName", username);
			variables.AddConstant("vApplicationName", appname);
			
			string expression = System.String.Format("ASP_User.allInstances->select(u|(u.Name{0} = {1}) and (u.ApplicationName = {2}))", coreChkNameExp, "vName", "vApplicationName");
			
			IObjectList result = RetrieveObjectsSharedWithCore(ecoSpace, expression, variables, 2);
			
			if(result == null || result.Count == 0) return null;
			else if(result.Count == 1) return result[0].AsObject as ASP_User;
			else throw new System.ArgumentException("Ambiguous username");
		}
		
		public static bool UnlockUserAndSetNewPWD(EcoSpace es, string email, string password)
		{
			ASP_User usr = GetUserSharedWithCore(es, email, "/");
			if(usr == null) return false;
			
			usr.IsLockedOut = false;
			usr.FailedPasswordAttemptCount = 0;
			usr.Password = EncodePasswordSharedWithCore(password);
			EcoServiceHelper.GetPersistenceService(es).UpdateDatabaseWithList(new IEcoObject[] { usr});
			return true;
		}
		
		public static bool ValidateUserSharedWithCore(EcoSpace es, string email, string password)
		{
			bool userIsValid = false;
			
			try
			{
				ASP_User usr = GetUserSharedWithCore(es, email, "/");
				
				if(usr == null) return false;
				
				if(CheckPasswordSharedWithCore(password, usr.Password))
				{
					if(usr.IsLockedOut && PasswordAttemptWindow > 0)
					{
						if(usr.FailedPasswordAttemptWindowStart.AddMinutes(PasswordAttemptWindow) < System.DateTime.UtcNow)
						{
							usr.IsLockedOut = false;
							usr.FailedPasswordAttemptCount = 0;
						}
					}
					
					if(usr.IsApproved && !usr.IsLockedOut)
					{
						userIsValid = true;
						usr.LastLoginDate = System.DateTime.UtcNow;
					}
				}
				else
				{
					System.DateTime windowStart;		
					windowStart = default(System.DateTime);
					int failedPasswordAttemptCount = 0;
					
					failedPasswordAttemptCount = usr.FailedPasswordAttemptCount;
					windowStart = usr.FailedPasswordAttemptWindowStart;
					System.DateTime windowEnd = windowStart.AddMinutes(PasswordAttemptWindow);
					
					if((((failedPasswordAttemptCount == 0)) || (System.DateTime.UtcNow > windowEnd)))
					{
						usr.FailedPasswordAttemptCount = 1;
						usr.FailedPasswordAttemptWindowStart = System.DateTime.UtcNow;
					}
					else if(!(failedPasswordAttemptCount++ < MaxInvalidPasswordAttempts))
					{
						usr.IsLockedOut = true;
						usr.LastLockedOutDate = System.DateTime.UtcNow;
					}
					else
					{
						usr.FailedPasswordAttemptCount ++;
					}
				}
				
				IStateService stateService = es.GetEcoService<IStateService>();
				if(stateService.IsDirty(usr)) EcoServiceHelper.GetPersistenceService(es).UpdateDatabaseWithList(new IEcoObject[] { usr});
			}
			catch
			{
				throw;
			}
			
			return userIsValid;
		}
		
		[UmlElement(Id = "561c4d4a-4f8c-4619-9c0c-6709eabfd622")]
		public string ChangePwd(string oldpwd, string newpwd)
		{
			string result = "";
			
			if(CheckPasswordSharedWithCore(oldpwd, Password))
			{
				if(!System.String.IsNullOrEmpty(newpwd) && newpwd.Length > 5)
				{
					this.IsLockedOut = false;
					this.FailedPasswordAttemptCount = 0;
					this.Password = EncodePasswordSharedWithCore(newpwd);
					result = "pwd updated for user " + Email;
				}
				else result = "new pwd to short";
			}
			else result = "Old pwd did not match";
			
			return result;
		}
		
		public static bool CreateUserSharedWithCore(EcoSpace es, string email, string password)
		{
			ASP_User usr = GetUserSharedWithCore(es, email, "/");
			if(usr != null) return false;
			
			ASP_User nu = new ASP_User(es) 
						{
						Email = email,
						Password = EncodePasswordSharedWithCore(password),
						IsApproved = true,
						Name = email,
						ApplicationName = "/"
						};
			
			EcoServiceHelper.GetPersistenceService(es).UpdateDatabaseWithList(new IEcoObject[] { nu});
			return true;
		}
		
		private static bool CheckPasswordSharedWithCore(string password, string dbpassword)
		{
			return EncodePasswordSharedWithCore(password) == dbpassword;
		}
		
		private static string EncodePasswordSharedWithCore(string password)
		{
			string encodedPassword = password;
			
			System.Security.Cryptography.HMACSHA1 hash = new System.Security.Cryptography.HMACSHA1();
			
			hash.Key = HexToByteSharedWithCore(MachineKeyUsedAsHashSalt);
			
			encodedPassword = System.Convert.ToBase64String(hash.ComputeHash(System.Text.Encoding.Unicode.GetBytes(password)));
			
			return encodedPassword;
		}
		
		public static int PasswordAttemptWindow = 10;
		
		public static int MaxInvalidPasswordAttempts = 5;
		
		public static string MachineKeyUsedAsHashSalt = "ABCDABCDABCDABCDABCDABCDABCDABCDABCDABCDABCDABCDABCDABCDABCDABCD";
		
		private static byte[] HexToByteSharedWithCore(string hexString)
		{
			byte[] returnBytes = new byte[hexString.Length / 2];
			for(int i = 0; i < returnBytes.Length; i++)
				returnBytes[i] = System.Convert.ToByte(hexString.Substring(i * 2, 2), 16);
			return returnBytes;
		}
		
		[UmlElement(Id = "fb684d70-e3b7-49c8-a8bf-ba2ff3590553")]
		public void Unlock()
		{
			this.IsLockedOut = false;
		this.FailedPasswordAttemptCount = 0;
		}
		
		public static IObjectList RetrieveObjectsSharedWithCore(EcoSpace ecoSpace, string expression, IModifiableVariableList variables, int maxAnswers)
		{
			IObjectList retval = null;
			
			retval = EcoServiceHelper.GetOclPsService(ecoSpace).Execute(null, variables, expression, maxAnswers, 0);
			
			return retval;
		}
		
		public bool IsUserInRole(DefaultEcoSpace ecoSpace, string rolename)
		{
			IModifiableVariableList variables = ecoSpace.VariableFactory.CreateVariableList("vUser", Email);
			variables.AddConstant("vRole", rolename);
			IElement res = ecoSpace.Ocl.Evaluate("ASP_User.allinstances->select(u|u.Name.toUpper() = vUser.toUpper())->first.Roles->select(r|(r.Name = vRole))", variables);
			if(res is IObjectList) 
			{
				if((res as IObjectList).Count > 0) {
					return true;
				}
			}
			return false;
		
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
			return eco_Content.AsIObject();
		}
		
		[GeneratedCode("ECO", "7.2.0.0")]
		void Eco.ObjectImplementation.ILoopBack2.SetContent(Eco.ObjectImplementation.IContent content)
		{
			if(eco_Content != null)
			{
				throw new System.InvalidOperationException();
			}
			eco_Content = content;
		}
		
		[GeneratedCode("ECO", "7.2.0.0")]
		Eco.ObjectImplementation.IContent Eco.ObjectImplementation.ILoopBack3.GetContent()
		{
			return eco_Content;
		}
		
		/// <summary>
		/// Gets the object implementation as  object.
		/// </summary>
		[GeneratedCode("ECO", "7.2.0.0")]
		public virtual Eco.ObjectRepresentation.IObjectInstance AsIObject()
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
		
		[GeneratedCode("ECO", "7.2.0.0")]
		protected virtual void Initialize(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
		{
			
			if(eco_Content == null)
			{
				Eco.ObjectImplementation.IInternalObjectContentFactory objectContentFactory = serviceProvider.GetEcoService<Eco.ObjectImplementation.IInternalObjectContentFactory>();
				objectContentFactory.CreateContent(this);
				eco_Content.LoopbackValid();
			}
		}
		
		[GeneratedCode("ECO", "7.2.0.0")]
		protected virtual void Deinitialize(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
		{
			if(eco_Content == null)
			{
				Eco.ObjectImplementation.IInternalObjectContentFactory objectContentFactory = serviceProvider.GetEcoService<Eco.ObjectImplementation.IInternalObjectContentFactory>();
				objectContentFactory.CreateContentFailed(eco_Content, this);
				eco_Content = null;
			}
		}
		
		[UmlElement(Id = "09f168f4-cb79-4b36-83fe-7661fb3865a3", Index=0)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string Name
		{
			get
			{
				return ((string)(eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(0, value, "Name");
			}
		}
		
		[UmlElement(Id = "16066ab0-f836-444b-8327-af768c8734e9", Index=1)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public System.Nullable<bool> TokenConfirmed
		{
			get
			{
				return ((System.Nullable<bool>)(eco_Content.get_MemberByIndex_OfflineAware(1, typeof(System.Nullable<bool>))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(1, value, "TokenConfirmed");
			}
		}
		
		[UmlElement(Id = "1b8fa20c-6cc9-4170-87b2-64912c54d5c0", Index=2)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public System.DateTime LastActivityDate
		{
			get
			{
				return ((System.DateTime)(eco_Content.get_MemberByIndex_OfflineAware(2, typeof(System.DateTime))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(2, value, "LastActivityDate");
			}
		}
		
		[UmlElement(Id = "1f55efd0-4e1e-426d-ad5d-d338406c57e3", Index=3)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public bool IsLockedOut
		{
			get
			{
				return ((bool)(eco_Content.get_MemberByIndex_OfflineAware(3, typeof(bool))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(3, value, "IsLockedOut");
			}
		}
		
		[UmlElement(Id = "1ff45841-477b-403e-beb2-eb815badb298", Index=4)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public System.DateTime LastLoginDate
		{
			get
			{
				return ((System.DateTime)(eco_Content.get_MemberByIndex_OfflineAware(4, typeof(System.DateTime))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(4, value, "LastLoginDate");
			}
		}
		
		[UmlTaggedValue("Eco.AllowNULL", "True")]
		[UmlElement(Id = "26587ee4-8fe4-4b83-9eda-b2514da140e6", Index=5)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string TokenPasswordReset
		{
			get
			{
				return ((string)(eco_Content.get_MemberByIndex_OfflineAware(5, typeof(string))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(5, value, "TokenPasswordReset");
			}
		}
		
		[UmlElement(Id = "2af124df-6493-4971-96ef-b6f47a705aec", Index=6)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public System.DateTime FailedPasswordAnswerAttemptWindowStart
		{
			get
			{
				return ((System.DateTime)(eco_Content.get_MemberByIndex_OfflineAware(6, typeof(System.DateTime))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(6, value, "FailedPasswordAnswerAttemptWindowStart");
			}
		}
		
		[UmlElement(Id = "42d214bc-33f2-42b4-815b-e5e9d8d1d75c", Index=7)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public int FailedPasswordAnswerAttemptCount
		{
			get
			{
				return ((int)(eco_Content.get_MemberByIndex_OfflineAware(7, typeof(int))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(7, value, "FailedPasswordAnswerAttemptCount");
			}
		}
		
		[UmlElement(Id = "46d0c401-f164-40ea-8191-693d1bb77fdb", Index=8)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public System.DateTime FailedPasswordAttemptWindowStart
		{
			get
			{
				return ((System.DateTime)(eco_Content.get_MemberByIndex_OfflineAware(8, typeof(System.DateTime))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(8, value, "FailedPasswordAttemptWindowStart");
			}
		}
		
		[UmlElement(Id = "61dc4168-fd30-4f68-905e-3c0e42b781da", Index=9)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public System.DateTime LastPasswordChangedDate
		{
			get
			{
				return ((System.DateTime)(eco_Content.get_MemberByIndex_OfflineAware(9, typeof(System.DateTime))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(9, value, "LastPasswordChangedDate");
			}
		}
		
		[UmlElement(Id = "64a881f3-bb2a-4f08-8980-4e15964d46c4", Index=10)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string PasswordAnswer
		{
			get
			{
				return ((string)(eco_Content.get_MemberByIndex_OfflineAware(10, typeof(string))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(10, value, "PasswordAnswer");
			}
		}
		
		[UmlElement(Id = "6df4235b-65a9-4506-bb55-23aa22464eeb", Index=11)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string ApplicationName
		{
			get
			{
				return ((string)(eco_Content.get_MemberByIndex_OfflineAware(11, typeof(string))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(11, value, "ApplicationName");
			}
		}
		
		[UmlElement(Id = "8a644581-d93d-494d-bb7d-af517891e554", Index=12)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public bool IsApproved
		{
			get
			{
				return ((bool)(eco_Content.get_MemberByIndex_OfflineAware(12, typeof(bool))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(12, value, "IsApproved");
			}
		}
		
		[UmlElement(Id = "8ca01ed0-9557-4c4a-a62d-531f062fa10a", Index=13)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public int FailedPasswordAttemptCount
		{
			get
			{
				return ((int)(eco_Content.get_MemberByIndex_OfflineAware(13, typeof(int))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(13, value, "FailedPasswordAttemptCount");
			}
		}
		
		[UmlElement(Id = "ae16f79c-09a2-411f-b0b2-4ac468cb79a2", Index=14)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public System.Nullable<System.DateTime> TokenPasswordResetCreateTime
		{
			get
			{
				return ((System.Nullable<System.DateTime>)(eco_Content.get_MemberByIndex_OfflineAware(14, typeof(System.Nullable<System.DateTime>))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(14, value, "TokenPasswordResetCreateTime");
			}
		}
		
		[UmlTaggedValue("Eco.AllowNULL", "True")]
		[UmlElement(Id = "c21a9026-60a9-4468-bc4e-5c917de4cd25", Index=15)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string TokenAccountConfirmation
		{
			get
			{
				return ((string)(eco_Content.get_MemberByIndex_OfflineAware(15, typeof(string))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(15, value, "TokenAccountConfirmation");
			}
		}
		
		[UmlElement(Id = "c9a5e03e-d870-423e-b9b9-99f12174aea5", Index=16)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public System.DateTime CreationDate
		{
			get
			{
				return ((System.DateTime)(eco_Content.get_MemberByIndex_OfflineAware(16, typeof(System.DateTime))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(16, value, "CreationDate");
			}
		}
		
		[UmlElement(Id = "d17c4608-521d-4333-b541-536c8a3b2cd1", Index=17)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string Comment
		{
			get
			{
				return ((string)(eco_Content.get_MemberByIndex_OfflineAware(17, typeof(string))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(17, value, "Comment");
			}
		}
		
		[UmlElement(Id = "e38b71a6-6d9c-4bd7-a2e6-a1af92f1d78c", Index=18)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public System.DateTime LastLockedOutDate
		{
			get
			{
				return ((System.DateTime)(eco_Content.get_MemberByIndex_OfflineAware(18, typeof(System.DateTime))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(18, value, "LastLockedOutDate");
			}
		}
		
		[UmlElement(Id = "e7acc16d-2642-49fa-8c88-a3e4542bcbe7", Index=19)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string PasswordQuestion
		{
			get
			{
				return ((string)(eco_Content.get_MemberByIndex_OfflineAware(19, typeof(string))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(19, value, "PasswordQuestion");
			}
		}
		
		[UmlElement(Id = "e7e68e27-d520-462b-94a3-a6ba8b354dd8", Index=20)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string Password
		{
			get
			{
				return ((string)(eco_Content.get_MemberByIndex_OfflineAware(20, typeof(string))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(20, value, "Password");
			}
		}
		
		[UmlElement(Id = "eb943a4b-ca4e-4a6a-a35f-e3535318ce3f", Index=21)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public bool IsOnLine
		{
			get
			{
				return ((bool)(eco_Content.get_MemberByIndex_OfflineAware(21, typeof(bool))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(21, value, "IsOnLine");
			}
		}
		
		[UmlElement(Id = "f16ad74f-a56f-4060-9ce0-5afce0b82401", Index=22)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string Email
		{
			get
			{
				return ((string)(eco_Content.get_MemberByIndex_OfflineAware(22, typeof(string))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(22, value, "Email");
			}
		}
		
		[UmlMetaAttribute("association", typeof(EcoAspProviderPackage.ASP_UserLocalUserSocialLoginUserSocialLoginUsers), Index=1)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[UmlElement("AssociationEnd", Id = "5aecd3b8-1547-4808-8838-30c92c02e639", Index=23)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public Eco.ObjectImplementation.IEcoList<SocialLoginUser> SocialLoginUsers
		{
			get
			{
				return ((Eco.ObjectImplementation.IEcoList<SocialLoginUser>)(eco_Content.get_MemberByIndex_OfflineAware(23, typeof(Eco.ObjectImplementation.IEcoList<SocialLoginUser>))));
			}
		}
		
		[UmlMetaAttribute("association", typeof(EcoAspProviderPackage.ASP_RoleUserRoleUserASP_UserUser), Index=1)]
		[UmlTaggedValue("Eco.DerivationOCL", "ASP_RoleUser.AllInstances->select(u|(u.UserName = self.Name) and (u.ApplicationName = self.ApplicationName))->first")]
		[UmlMetaAttribute("multiplicity", "0..1")]
		[UmlElement("AssociationEnd", Id = "796fd689-2b12-44e9-892f-9a8c3f0c6c78", Index=24)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public ASP_RoleUser RoleUser
		{
			get
			{
				return ((ASP_RoleUser)(eco_Content.get_MemberByIndex_OfflineAware(24, typeof(ASP_RoleUser))));
			}
		}
		
		[UmlMetaAttribute("association", typeof(EcoAspProviderPackage.ASP_RoleRolesASP_UserUsers), Index=1)]
		[UmlTaggedValue("Eco.Embed", "False")]
		[UmlTaggedValue("Eco.DerivationOCL", "RoleUser.Roles")]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[UmlElement("AssociationEnd", Id = "cd7c73c5-b5cb-451f-9507-608a0ae7b95d", Index=25)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public Eco.ObjectImplementation.IEcoList<ASP_Role> Roles
		{
			get
			{
				return ((Eco.ObjectImplementation.IEcoList<ASP_Role>)(eco_Content.get_MemberByIndex_OfflineAware(25, typeof(Eco.ObjectImplementation.IEcoList<ASP_Role>))));
			}
		}
		
		[UmlMetaAttribute("association", typeof(EcoAspProviderPackage.ASP_ProfileProfileASP_UserUser), Index=1)]
		[UmlTaggedValue("Eco.Embed", "False")]
		[UmlTaggedValue("Eco.DerivationOCL", "ASP_Profile.AllInstances->select(u|(u.UserName = self.Name) and (u.ApplicationName = self.ApplicationName))->first")]
		[UmlMetaAttribute("multiplicity", "0..1")]
		[UmlElement("AssociationEnd", Id = "f3eef5ea-40ce-4ff9-9642-9561f84916e0", Index=26)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public ASP_Profile Profile
		{
			get
			{
				return ((ASP_Profile)(eco_Content.get_MemberByIndex_OfflineAware(26, typeof(ASP_Profile))));
			}
		}
	}
}
