using System;
using System.ComponentModel;
using System.Linq;
using System.Security.Permissions;
using Eco;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using System.CodeDom.Compiler;
using Eco.Services;
using Eco.UmlCodeAttributes;
#pragma warning disable 1591
#pragma warning restore 1591
namespace PackageLocalServers
{
	/// <summary>
	/// Represents the ECO class PackageLocalServers.LocalServerRootSingleton.
	/// </summary>
	[UmlElement(Id="7ef1c07c-8713-496b-bc47-67eeb5b1a8e8")]
	[UmlTaggedValue(key: "Eco.IsSingleton", value: "True")]
	[Preserve()]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	[Checksum(1153013363)]
	public class LocalServerRootSingleton : ILoopBack3, IObjectProvider, INotifyPropertyChanged
	{
		/// <summary>
		/// Provides member indices to be used with eco_MemberByIndex.
		/// </summary>
		public new struct Eco_LoopbackIndices
		{
			/// <summary>
			/// Index of the property <see cref="PackageLocalServers.LocalServerRootSingleton.CurrentOperation"/>.
			/// </summary>
			public const int CurrentOperation = 0;

			/// <summary>
			/// Index of the property <see cref="PackageLocalServers.LocalServerRootSingleton.ProgressTurnkey"/>.
			/// </summary>
			public const int ProgressTurnkey = 1;

			/// <summary>
			/// Index of the property <see cref="PackageLocalServers.LocalServerRootSingleton.TurnkeyVersion"/>.
			/// </summary>
			public const int TurnkeyVersion = 2;

			/// <summary>
			/// Index of the property <see cref="PackageLocalServers.LocalServerRootSingleton.ServerVersionUrl"/>.
			/// </summary>
			public const int ServerVersionUrl = 3;

			/// <summary>
			/// Index of the property <see cref="PackageLocalServers.LocalServerRootSingleton.ServerVersion"/>.
			/// </summary>
			public const int ServerVersion = 4;

			/// <summary>
			/// Index of the property <see cref="PackageLocalServers.LocalServerRootSingleton.AzureCliPath"/>.
			/// </summary>
			public const int AzureCliPath = 5;

			/// <summary>
			/// Index of the property <see cref="PackageLocalServers.LocalServerRootSingleton.TurnkeyVersionUrl"/>.
			/// </summary>
			public const int TurnkeyVersionUrl = 6;

			/// <summary>
			/// Index of the property <see cref="PackageLocalServers.LocalServerRootSingleton.ProgressServer"/>.
			/// </summary>
			public const int ProgressServer = 7;

			/// <summary>
			/// Index of the property <see cref="PackageLocalServers.LocalServerRootSingleton.LocalServers"/>.
			/// </summary>
			public const int LocalServers = 8;

			/// <summary>
			/// Index of the property <see cref="PackageLocalServers.LocalServerRootSingleton.AzureTennants"/>.
			/// </summary>
			public const int AzureTennants = 9;

			/// <summary>
			/// Index of the first property of PackageLocalServers.LocalServerRootSingleton.
			/// </summary>
			public new const int Eco_FirstMember = 0;

			/// <summary>
			/// Number of properties in PackageLocalServers.LocalServerRootSingleton.
			/// </summary>
			public new const int Eco_MemberCount = 10;
		}

		protected IContent eco_Content;

		[UmlElement(Id = "015ccd0b-ae20-4dcb-a27a-c3916e914218")]
		public void DownloadLatest()
		{
			// ECO_AFTER_BLOCK - Write your own code below 
			Eco.Modlr.ModelEditor.LocalServersUC.DownloadLatest(this);
			// ECO_AFTER_BLOCK - Write your own code above
		}

		[UmlElement(Id="e6bb7608-74e6-42c1-bb09-72d037d66069")]
		public void EnsureDevCerts()
		{
			// ECO_AFTER_BLOCK - Write your own code below 
			Eco.Modlr.ModelEditor.LocalServersUC.EnsureDevCerts();
			// ECO_AFTER_BLOCK - Write your own code above
		}

		[UmlElement(Id="3adfdb47-9301-4332-bd4a-205817e9c1ed")]
		public void RevertChanges()
		{
			// ECO_AFTER_BLOCK - Write your own code below 
			EcoServiceHelper.GetPersistenceService(this.ServiceProvider()).DiscardChanges(EcoServiceHelper.GetDirtyListService(this.ServiceProvider()).AllDirtyObjects());
			// ECO_AFTER_BLOCK - Write your own code above
		}

		[UmlElement(Id="74cfe871-94de-4a21-815e-ddf007cbe37f")]
		public void PickPathAzureCli()
		{
		}

		[UmlElement(Id="e78902b0-0296-465a-be34-b3073656f143")]
		public void LoginToAzureFindTennants()
		{
			// ECO_AFTER_BLOCK - Write your own code below 
			Eco.Modlr.ModelEditor.AzureUC.LoginToAzureFindTennants(this);
			// ECO_AFTER_BLOCK - Write your own code above
		}

		/// <summary>
		/// Initializes a new instance of <see cref="PackageLocalServers.LocalServerRootSingleton"/>. The content is allocated from the transaction's data source
		/// by invoking <see cref="IEcoServiceProvider.GetEcoService{T}"/> for the service <see cref="IInternalObjectContentFactory"/>.
		/// </summary>
		/// <param name="serviceProvider">The <see cref="IEcoServiceProvider"/> from which the transactional Session of this object is serviced.</param>
		[GeneratedCode("ECO", "7.2.0.0")]
		public LocalServerRootSingleton(IEcoServiceProvider serviceProvider)
		{
			Initialize(serviceProvider);
			try
			{
				// ECO_BEFORE_BLOCK - Write your own code below
				// ECO_BEFORE_BLOCK - Write your own code above
			} // NoCodePath
			catch (Exception)
			{
				Deinitialize(serviceProvider);
				throw;
			}
		}

		/// <summary>
		/// Initializes a new instance of <see cref="PackageLocalServers.LocalServerRootSingleton"/> with the specifed ECO content.
		/// It is not cooperating with the ECO framework and should not be used in application code.
		/// It is used internally by ECO to materialize objects.
		/// </summary>
		/// <param name="content">The content. <see cref="IContent.Loopback"/> is assigned to this newly created instance.</param>
		[GeneratedCode("ECO", "7.2.0.0")]
		public LocalServerRootSingleton(IContent content)
		{
			eco_Content = content;
			content.AssertLoopbackUnassigned();
		}

		/// <summary>
		/// Initializes a new instance of <see cref="PackageLocalServers.LocalServerRootSingleton"/> as offline. The content is allocated from <see cref="EcoOfflineValues"/> using the default constructor.
		/// </summary>
		[GeneratedCode("ECO", "7.2.0.0")]
		public LocalServerRootSingleton()
		{
			eco_Content = new EcoOfflineValues();
		}

		/// <summary>
		///  Sets the member given by index with the specified value.
		/// </summary>
		/// <param name="index">The member index. Use member indices defined by <see cref="Eco_LoopbackIndices"/>.</param>
		/// <param name="value">The value to be set.</param>
		/// <exception cref="IndexOutOfRangeException">When the index doesn't correspond to a member value.</exception>
		/// <exception cref="InvalidCastException">When the value does not match the type defined for the member.</exception>
		[GeneratedCode("ECO", "7.2.0.0")]
		public virtual void set_MemberByIndex(int index, object value)
		{
			throw new IndexOutOfRangeException();
		}

		/// <summary>
		///  Gets the member given by index.
		/// </summary>
		/// <param name="index">The member index. Use member indices defined by <see cref="Eco_LoopbackIndices"/>.</param>
		/// <exception cref="IndexOutOfRangeException">When the index doesn't correspond to a member value.</exception>
		[GeneratedCode("ECO", "7.2.0.0")]
		public virtual object get_MemberByIndex(int index)
		{
			throw new IndexOutOfRangeException();
		}

		/// <summary>
		/// Returns the <see cref="IObjectInstance"/> representation of this instance.
		/// </summary>
		/// <returns>The ECO representation of the PackageLocalServers.LocalServerRootSingleton.</returns>
		[GeneratedCode("ECO", "7.2.0.0")]
		IObject IObjectProvider.AsIObject()
		{
			return eco_Content.AsIObject();
		}

		[GeneratedCode("ECO", "7.2.0.0")]
		void ILoopBack2.SetContent(IContent content)
		{
			if (eco_Content != null)
				throw new InvalidOperationException();
			eco_Content = content;
		}

		[GeneratedCode("ECO", "7.2.0.0")]
		IContent ILoopBack3.GetContent()
		{
			return eco_Content;
		}

		event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
		{
			add { ((INotifyPropertyChanged)eco_Content).PropertyChanged += value; }
			remove { ((INotifyPropertyChanged)eco_Content).PropertyChanged -= value; }
		}

		/// <summary>
		/// Returns the <see cref="IObjectInstance"/> representation of this instance.
		/// </summary>
		/// <returns>The ECO representation of the <see cref="PackageLocalServers.LocalServerRootSingleton"/>.</returns>
		[GeneratedCode("ECO", "7.2.0.0")]
		public virtual IObjectInstance AsIObject()
		{
			return eco_Content.AsIObject();
		}

		[GeneratedCode("ECO", "7.2.0.0")]
		protected virtual void Initialize(IEcoServiceProvider serviceProvider)
		{
			if (eco_Content == null)
			{
				IInternalObjectContentFactory contentFactory = serviceProvider.GetEcoService<IInternalObjectContentFactory>();
				contentFactory.CreateContent(this);
				eco_Content.LoopbackValid();
			}
		}

		[GeneratedCode("ECO", "7.2.0.0")]
		protected virtual void Deinitialize(IEcoServiceProvider serviceProvider)
		{
			if (eco_Content == null)
			{
				IInternalObjectContentFactory contentFactory = serviceProvider.GetEcoService<IInternalObjectContentFactory>();
				contentFactory.CreateContentFailed(eco_Content, this);
				eco_Content = null;
			}
		}

		/// <summary>
		/// Show current operation in turnkey
		/// </summary>
		[UmlTaggedValue(key: "Eco.AllowNULL", value: "True")]
		[UmlElement(Id="30eacdd5-b555-4b5c-adf8-b222b6a47d99", Index=0)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string CurrentOperation
		{
            get
			{
				return (string)/*trans(*/eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.CurrentOperation, typeof(string))/*)*/;
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.CurrentOperation, /*trans(*/value/*)*/, "CurrentOperation");
			}
		}

		[UmlElement(Id="4f5eeb64-0153-4baf-b8d2-aa6b2f4359be", Index=1)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public int ProgressTurnkey
		{
            get
			{
				return (int)/*trans(*/eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ProgressTurnkey, typeof(int))/*)*/;
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ProgressTurnkey, /*trans(*/value/*)*/, "ProgressTurnkey");
			}
		}

		[UmlTaggedValue(key: "Eco.AllowNULL", value: "True")]
		[UmlElement(Id="65492fe6-4800-4b1a-a32e-e2d311663cc0", Index=2)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string TurnkeyVersion
		{
            get
			{
				return (string)/*trans(*/eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.TurnkeyVersion, typeof(string))/*)*/;
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.TurnkeyVersion, /*trans(*/value/*)*/, "TurnkeyVersion");
			}
		}

		[UmlTaggedValue(key: "Eco.AllowNULL", value: "True")]
		[UmlElement(Id="85bf78da-28ad-41f1-a44e-d94390a32281", Index=3)]
		[UmlTaggedValue(key: "derived", value: "True")]
		[UmlTaggedValue(key: "Eco.DerivationOCL", value: "'https://downloads.example/PublicDownloads/NorviRenServerCore_'+self.ServerVersion+'.zip'")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string ServerVersionUrl
		{
            get
			{
				return (string)/*trans(*/eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ServerVersionUrl, typeof(string))/*)*/;
			}
		}

		[UmlTaggedValue(key: "Eco.AllowNULL", value: "True")]
		[UmlElement(Id="8f1dde0a-2072-49d0-9e95-80b33a4512d8", Index=4)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string ServerVersion
		{
            get
			{
				return (string)/*trans(*/eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ServerVersion, typeof(string))/*)*/;
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ServerVersion, /*trans(*/value/*)*/, "ServerVersion");
			}
		}

		/// <summary>
		/// Path to azure.cmd or azure
		/// </summary>
		[UmlTaggedValue(key: "Eco.AllowNULL", value: "True")]
		[UmlElement(Id = "b5936d00-8050-49f4-9268-59f35edbbcce", Index=5)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string AzureCliPath
		{
            get
			{
				return (string)/*trans(*/eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AzureCliPath, typeof(string))/*)*/;
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AzureCliPath, /*trans(*/value/*)*/, "AzureCliPath");
			}
		}

		[UmlTaggedValue(key: "Eco.AllowNULL", value: "True")]
		[UmlElement(Id="d96e54a3-bfa2-4033-8ffe-eac4ee354095", Index=6)]
		[UmlTaggedValue(key: "derived", value: "True")]
		[UmlTaggedValue(key: "Eco.DerivationOCL", value: "'https://downloads.example/PublicDownloads/NorviRenTurnkeyCore_'+self.TurnkeyVersion+'.zip'")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string TurnkeyVersionUrl
		{
            get
			{
				return (string)/*trans(*/eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.TurnkeyVersionUrl, typeof(string))/*)*/;
			}
		}

		[UmlElement(Id="dde24210-3840-4058-8797-f4bac68ffc19", Index=7)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public int ProgressServer
		{
            get
			{
				return (int)/*trans(*/eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ProgressServer, typeof(int))/*)*/;
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ProgressServer, /*trans(*/value/*)*/, "ProgressServer");
			}
		}

		[UmlElement("AssociationEnd", Id="77079432-ee67-44d4-85e4-490ae60a6560", Index=8)]
		[UmlMetaAttribute("association", typeof(PackageLocalServersPackage.LocalServerRootSingletonOwnerLocalServerLocalServers), Index=1)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public IEcoList<LocalServer> LocalServers
		{
            get
			{
				return (IEcoList<LocalServer>)/*trans(*/eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.LocalServers, typeof(IEcoList<LocalServer>))/*)*/;
			}
		}

		[UmlElement("AssociationEnd", Id="809968d1-afb7-46a9-aa32-32c6f0a4a31d", Index=9)]
		[UmlMetaAttribute("association", typeof(PackageLocalServersPackage.LocalServerRootSingletonLocalServerRootSingletonAzureTennantAzureTennants), Index=1)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public IEcoList<AzureTennant> AzureTennants
		{
            get
			{
				return (IEcoList<AzureTennant>)/*trans(*/eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AzureTennants, typeof(IEcoList<AzureTennant>))/*)*/;
			}
		}
	} // EndClass
} // EndNamespace
