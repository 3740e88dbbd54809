using System;
using System.CodeDom.Compiler;
using System.Timers;
using System.Linq.Expressions;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using  Eco.UmlCodeAttributes;
using  Eco.ObjectImplementation;
using  Eco.ObjectRepresentation;


namespace Eco.Modlr.DbReverse
{
	[UmlElement(Id = "b9ad90c5-fee5-48b0-b0ce-d0ee7b794256")]
	[UmlTaggedValue("Eco.DefaultStringRepresentation", "self.Name")]
	public class Index : ILoopBack3, ILoopBack2, ILoopBack, IObjectProvider, IEcoObject, INotifyPropertyChanged
	{
		protected IContent eco_Content;

		/// <param name='serviceProvider'>The system service provider.</param>
		[GeneratedCode("ECO", "7.0.0.0")]
		public Index(IEcoServiceProvider serviceProvider)
		{
			this.Initialize(serviceProvider);

			try
			{
			}
			catch (Exception)
			{
				this.Deinitialize(serviceProvider);
				throw;
			}
		}

		/// <param name='content'>Loopback object content.</param>
		[GeneratedCode("ECO", "7.0.0.0")]
		public Index(IContent content)
		{
			this.eco_Content = content;
			content.AssertLoopbackUnassigned();
		}

		[GeneratedCode("ECO", "7.0.0.0")]
		public Index()
		{
			this.eco_Content = new EcoOfflineValues();
		}
		/// <param name='index'>Internal member index.</param>
		/// <param name='value'>Value to assign (to property or association end).</param>
		[GeneratedCode("ECO", "7.0.0.0")]
		public virtual void set_MemberByIndex(int index, object value)
		{
			throw new IndexOutOfRangeException();
		}

		/// <param name='index'>Internal member index.</param>
		/// <returns>Member value by member index.</returns>
		[GeneratedCode("ECO", "7.0.0.0")]
		public virtual object get_MemberByIndex(int index)
		{
			throw new IndexOutOfRangeException();
		}

		/// <summary>
		///  Returns an IObject representing this instance.
		/// </summary>
		[GeneratedCode("ECO", "7.0.0.0")]
		IObject IObjectProvider.AsIObject()
		{
			return this.eco_Content.AsIObject();
		}

		/// <param name='content'>Content to set in loopback object.</param>
		[GeneratedCode("ECO", "7.0.0.0")]
		void ILoopBack2.SetContent(IContent content)
		{
			if (this.eco_Content != null)
			{
				throw new InvalidOperationException();
			}

			this.eco_Content = content;
		}

		[GeneratedCode("ECO", "7.0.0.0")]
		IContent ILoopBack3.GetContent()
		{
			return this.eco_Content;
		}

		/// <returns>A loopback reference.</returns>
		[GeneratedCode("ECO", "7.0.0.0")]
		public virtual IObjectInstance AsIObject()
		{
			return this.eco_Content.AsIObject();
		}

		event PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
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

		#region Extent Loopback constructor support

		#endregion

		#region Internal Loopback constructor and initialization support

		/// <param name='serviceProvider'>The system service provider.</param>
		[GeneratedCode("ECO", "7.0.0.0")]
		protected virtual void Initialize(IEcoServiceProvider serviceProvider)
		{
			if (this.eco_Content == null)
			{
				IInternalObjectContentFactory contentFactory = serviceProvider.GetEcoService<IInternalObjectContentFactory>();
				contentFactory.CreateContent(this);
				this.eco_Content.LoopbackValid();
			}
		}

		/// <param name='serviceProvider'>The system service provider.</param>
		[GeneratedCode("ECO", "7.0.0.0")]
		protected virtual void Deinitialize(IEcoServiceProvider serviceProvider)
		{
			if (this.eco_Content == null)
			{
				IInternalObjectContentFactory contentFactory = serviceProvider.GetEcoService<IInternalObjectContentFactory>();
				contentFactory.CreateContentFailed(this.eco_Content, this);
				this.eco_Content = null;
			}
		}
		#endregion

		[UmlElement(Id = "347e4aaa-4b87-4ab2-b0cd-b9d014b1639b", Index = 0)]
		[GeneratedCode("ECO", "7.0.0.0")]
		public bool Clustered
		{
			get
			{
				return (bool)((object)this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Clustered, typeof(bool)));
			}

			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Clustered, value, "Clustered");
			}
		}

		[UmlElement(Id = "3b47fd27-bb25-4d29-9f40-b9a0eb6c7216", Index = 1)]
		[GeneratedCode("ECO", "7.0.0.0")]
		public bool Unique
		{
			get
			{
				return (bool)((object)this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Unique, typeof(bool)));
			}

			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Unique, value, "Unique");
			}
		}

		[UmlElement(Id = "3c37cbb9-e958-4c39-b630-69dcc0748436", Index = 2)]
		[GeneratedCode("ECO", "7.0.0.0")]
		public bool PrimaryKey
		{
			get
			{
				return (bool)((object)this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PrimaryKey, typeof(bool)));
			}

			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PrimaryKey, value, "PrimaryKey");
			}
		}

		[UmlElement(Id = "697b22c1-cca7-49fc-ae2c-fc41ff81a842", Index = 3)]
		[GeneratedCode("ECO", "7.0.0.0")]
		public string Name
		{
			get
			{
				return (string)((object)this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Name, typeof(string)));
			}

			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Name, value, "Name");
			}
		}

		[UmlElement("AssociationEnd", Id = "6f411e83-3de1-4bac-a898-5ea74c646028", Index = 4)]
		[UmlMetaAttribute("association", typeof(DbReversePackage.IndexIndexsColumnColumns), Index = 1)]
		[UmlMetaAttribute("multiplicity", "1..*")]
		[UmlTaggedValue("Eco.Ordered", "True")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public IEcoList<Column> Columns
		{
			get
			{
				return (IEcoList<Column>)((object)this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Columns, typeof(IEcoList<Column>)));
			}
		}

		[UmlElement("AssociationEnd", Id = "d2de7958-d795-454f-86e9-d4d07147b1b2", Index = 5)]
		[UmlMetaAttribute("association", typeof(DbReversePackage.TableTableIndexIndexes), Index = 0)]
		[UmlMetaAttribute("multiplicity", "1")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public Table Table
		{
			get
			{
				return (Table)((object)this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Table, typeof(Table)));
			}

			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Table, value, "Table");
			}
		}
		public struct Eco_LoopbackIndices
		{
			public const int Eco_FirstMember = 0;
			public const int Clustered = 0;
			public const int Unique = 1;
			public const int PrimaryKey = 2;
			public const int Name = 3;
			/// <summary>
			///  A Index is a list of Columns that it Indexes, Afterwards mark the Index as Unique and PrimaryKey
			///  or Unique and not primary key if your key is Unique
			/// </summary>
			public const int Columns = 4;
			public const int Table = 5;
			public const int Eco_MemberCount = 6;
		}
	}// Index
}// Eco.Modlr.DbReverse
