using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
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
	/// Represents the ECO class PackageLocalServers.LocalServer.
	/// </summary>
	[UmlElement(Id="bff61f6c-cc26-49e7-8fa7-267e3d35dc45")]
	[Preserve()]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	[Checksum(-119443904)]
	public class LocalServer : ILoopBack3, IObjectProvider, INotifyPropertyChanged
	{
		/// <summary>
		/// Provides member indices to be used with eco_MemberByIndex.
		/// </summary>
		public new struct Eco_LoopbackIndices
		{
			/// <summary>
			/// Index of the property <see cref="PackageLocalServers.LocalServer.NameWhenCreated"/>.
			/// </summary>
			public const int NameWhenCreated = 0;

			/// <summary>
			/// Index of the property <see cref="PackageLocalServers.LocalServer.FilePath"/>.
			/// </summary>
			public const int FilePath = 1;

			/// <summary>
			/// Index of the property <see cref="PackageLocalServers.LocalServer.TurnkeyVersion"/>.
			/// </summary>
			public const int TurnkeyVersion = 2;

			/// <summary>
			/// Index of the property <see cref="PackageLocalServers.LocalServer.ServerVersion"/>.
			/// </summary>
			public const int ServerVersion = 3;

			/// <summary>
			/// Index of the property <see cref="PackageLocalServers.LocalServer.PortTurnkey"/>.
			/// </summary>
			public const int PortTurnkey = 4;

			/// <summary>
			/// Index of the property <see cref="PackageLocalServers.LocalServer.Name"/>.
			/// </summary>
			public const int Name = 5;

			/// <summary>
			/// Index of the property <see cref="PackageLocalServers.LocalServer.PortServer"/>.
			/// </summary>
			public const int PortServer = 6;

			/// <summary>
			/// Index of the property <see cref="PackageLocalServers.LocalServer.Owner"/>.
			/// </summary>
			public const int Owner = 7;

			/// <summary>
			/// Index of the first property of PackageLocalServers.LocalServer.
			/// </summary>
			public new const int Eco_FirstMember = 0;

			/// <summary>
			/// Number of properties in PackageLocalServers.LocalServer.
			/// </summary>
			public new const int Eco_MemberCount = 8;
		}

		protected IContent eco_Content;

		public Process NetCoreProcessForServerMemory { get; internal set; }

		public Process NetCoreProcessForTurnkeyMemory { get; internal set; }

		[UmlElement(Id="b08ac626-490e-4499-b72b-4f86d6287cce")]
		public void PickPathDialog()
		{
			// ECO_AFTER_BLOCK - Write your own code below 
			Eco.Modlr.ModelEditor.LocalServersUC.PickPathDialog(this);
			// ECO_AFTER_BLOCK - Write your own code above
		}

		[UmlElement(Id="49ac5904-fe2b-4bfd-bd58-d0e2b969e797")]
		public void RefreshInstall()
		{
			// ECO_AFTER_BLOCK - Write your own code below 
			Eco.Modlr.ModelEditor.LocalServersUC.RefreshInstall(this);
			// ECO_AFTER_BLOCK - Write your own code above
		}

		[UmlElement(Id="e98635a6-44d6-4714-afb4-62947a263a5e")]
		public void StartServers()
		{
			// ECO_AFTER_BLOCK - Write your own code below 
			Eco.Modlr.ModelEditor.LocalServersUC.StartServers(this);
			// ECO_AFTER_BLOCK - Write your own code above
		}

		[UmlElement(Id="8d0716d2-8776-4eae-a37a-f297cee59bbe")]
		public void UseInCloudFormAndClose()
		{
			// ECO_AFTER_BLOCK - Write your own code below 
			Eco.Modlr.ModelEditor.LocalServersUC.UseInCloudFormAndClose(this);
			// ECO_AFTER_BLOCK - Write your own code above
		}

		/// <summary>
		/// Initializes a new instance of <see cref="PackageLocalServers.LocalServer"/>. The content is allocated from the transaction's data source
		/// by invoking <see cref="IEcoServiceProvider.GetEcoService{T}"/> for the service <see cref="IInternalObjectContentFactory"/>.
		/// </summary>
		/// <param name="serviceProvider">The <see cref="IEcoServiceProvider"/> from which the transactional Session of this object is serviced.</param>
		[GeneratedCode("ECO", "7.2.0.0")]
		public LocalServer(IEcoServiceProvider serviceProvider)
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
		/// Initializes a new instance of <see cref="PackageLocalServers.LocalServer"/> with the specifed ECO content.
		/// It is not cooperating with the ECO framework and should not be used in application code.
		/// It is used internally by ECO to materialize objects.
		/// </summary>
		/// <param name="content">The content. <see cref="IContent.Loopback"/> is assigned to this newly created instance.</param>
		[GeneratedCode("ECO", "7.2.0.0")]
		public LocalServer(IContent content)
		{
			eco_Content = content;
			content.AssertLoopbackUnassigned();
		}

		/// <summary>
		/// Initializes a new instance of <see cref="PackageLocalServers.LocalServer"/> as offline. The content is allocated from <see cref="EcoOfflineValues"/> using the default constructor.
		/// </summary>
		[GeneratedCode("ECO", "7.2.0.0")]
		public LocalServer()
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
		/// <returns>The ECO representation of the PackageLocalServers.LocalServer.</returns>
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
		/// <returns>The ECO representation of the <see cref="PackageLocalServers.LocalServer"/>.</returns>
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

		[UmlTaggedValue(key: "Eco.AllowNULL", value: "True")]
		[UmlElement(Id="03a0960d-e5d2-4bfb-b5fe-e635fa24b65c", Index=0)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string NameWhenCreated
		{
            get
			{
				return (string)/*trans(*/eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.NameWhenCreated, typeof(string))/*)*/;
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.NameWhenCreated, /*trans(*/value/*)*/, "NameWhenCreated");
			}
		}

		[UmlElement(Id = "56c81f58-adef-4e29-b2b1-19e7d9fcb91c")]
		[GeneratedCode("ECO", "7.2.0.0")]
		[UmlTaggedValue(key: "Eco.Body", value: "let maxport=self.Owner.LocalServers.PortServer->union(self.Owner.LocalServers.PortTurnkey)->maxValue in\r\n(\r\n  if maxport.isnull or (maxport<5000) then\r\n    self.PortServer:=5000;self.PortTurnkey:=5001\r\n  else\r\n    self.PortServer:=maxport+1;self.PortTurnkey:=maxport+2\r\n  endif\r\n)")]
		public void AssignInitialPorts()
		{
			AsIObject().Invoke("AssignInitialPorts");
		}

		/// <summary>
		/// Path to file on local storage
		/// Filssökväg på lokal lagring
		/// </summary>
		[UmlTaggedValue(key: "Eco.AllowNULL", value: "True")]
		[UmlElement(Id="58a97967-d2b9-43d1-962e-d3d26b430568", Index=1)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string FilePath
		{
            get
			{
				return (string)/*trans(*/eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.FilePath, typeof(string))/*)*/;
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.FilePath, /*trans(*/value/*)*/, "FilePath");
			}
		}

		[UmlTaggedValue(key: "Eco.AllowNULL", value: "True")]
		[UmlElement(Id="58d6ed7a-ade4-45a2-b036-1f2742a9fc25", Index=2)]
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
		[UmlElement(Id="79d0ac9c-ccf1-44f4-bfd3-8790671c848b", Index=3)]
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

		[UmlElement(Id="af4601db-ad10-4556-b7dd-c2e7a8432a28", Index=4)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public int? PortTurnkey
		{
            get
			{
				return (int?)/*trans(*/eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PortTurnkey, typeof(int?))/*)*/;
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PortTurnkey, /*trans(*/value/*)*/, "PortTurnkey");
			}
		}

		[UmlTaggedValue(key: "Eco.AllowNULL", value: "True")]
		[UmlElement(Id="dd902023-ce3e-4e3c-a19e-4f0e5119f03b", Index=5)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string Name
		{
            get
			{
				return (string)/*trans(*/eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Name, typeof(string))/*)*/;
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Name, /*trans(*/value/*)*/, "Name");
			}
		}

		[UmlElement(Id="efb9a552-0f61-4c74-a8fb-a8bdfdb4a398", Index=6)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public int? PortServer
		{
            get
			{
				return (int?)/*trans(*/eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PortServer, typeof(int?))/*)*/;
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PortServer, /*trans(*/value/*)*/, "PortServer");
			}
		}

		[UmlElement("AssociationEnd", Id="7afb1a58-0ff6-4d09-98f4-3d12cae88714", Index=7)]
		[UmlMetaAttribute("association", typeof(PackageLocalServersPackage.LocalServerRootSingletonOwnerLocalServerLocalServers), Index=0)]
		[UmlMetaAttribute("multiplicity", "0..1")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public LocalServerRootSingleton Owner
		{
            get
			{
				return (LocalServerRootSingleton)/*trans(*/eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Owner, typeof(LocalServerRootSingleton))/*)*/;
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Owner, /*trans(*/value/*)*/, "Owner");
			}
		}
	} // EndClass
} // EndNamespace
