using System;
using System.CodeDom.Compiler;
using System.Timers;
using System.Linq;
using System.Text;
using System.Linq.Expressions;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using  Eco.UmlCodeAttributes;
using  Eco.ObjectImplementation;
using  Eco.ObjectRepresentation;


namespace Eco.Modlr.DbReverse
{
	[UmlElement(Id = "76b6337c-42d9-4a5c-a2b9-b3f010a3c42c")]
	[UmlTaggedValue("Eco.DefaultStringRepresentation", "self.Name")]
	public class ForeignKey : ILoopBack3, ILoopBack2, ILoopBack, IObjectProvider, IEcoObject, INotifyPropertyChanged
	{
		protected IContent eco_Content;

		public string  GetSignature()
		{
		string comma=":";
		var res=new StringBuilder();
		res.Append(this.Table.Name);
		if (this.SourceColumns.Count>0) 
		foreach (Column sc in this.SourceColumns)
		{
			res.Append(comma);
			comma=",";
			res.Append(sc.Name); 
		}
		
		res.Append("->");
		if (this.TargetColumns.Count>0) 
		{
		res.Append(this.TargetColumns[0].Table.Name);
		foreach (Column tc in this.TargetColumns)
		{
			res.Append(comma);
			comma=",";
			res.Append(tc.Name); 
		}
		}
		// we return the whole string
		return res.ToString();
		}
		/// <param name='serviceProvider'>The system service provider.</param>
		[GeneratedCode("ECO", "7.0.0.0")]
		public ForeignKey(IEcoServiceProvider serviceProvider)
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
		public ForeignKey(IContent content)
		{
			this.eco_Content = content;
			content.AssertLoopbackUnassigned();
		}

		[GeneratedCode("ECO", "7.0.0.0")]
		public ForeignKey()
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

		[UmlElement(Id = "39867f9d-8d60-491a-95d4-a18bb2d6dfb9", Index = 0)]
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

		[UmlElement(Id = "42bfc66b-87f5-4c6e-8106-10c5a2dc377c", Index = 1)]
		[GeneratedCode("ECO", "7.0.0.0")]
		public bool IsLinkTableFK
		{
			get
			{
				return (bool)((object)this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.IsLinkTableFK, typeof(bool)));
			}

			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.IsLinkTableFK, value, "IsLinkTableFK");
			}
		}

		[UmlElement("AssociationEnd", Id = "6c582056-e989-4854-b2e3-8fcc8edf871d", Index = 2)]
		[UmlMetaAttribute("association", typeof(DbReversePackage.TableTableForeignKeyForeignKeys), Index = 0)]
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

		[UmlElement("AssociationEnd", Id = "7ae1a665-9f02-4165-8b08-30e8a3f4bcf7", Index = 3)]
		[UmlMetaAttribute("association", typeof(DbReversePackage.ForeignKeyTargetFKsColumnTargetColumns), Index = 1)]
		[UmlMetaAttribute("multiplicity", "1..*")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public IEcoList<Column> TargetColumns
		{
			get
			{
				return (IEcoList<Column>)((object)this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.TargetColumns, typeof(IEcoList<Column>)));
			}
		}

		/// <summary>
		///  A Foreign Key can consist of many columns where the order is important (Update sequencing).
		/// </summary>
		[UmlElement("AssociationEnd", Id = "bc54293b-874c-4043-bfc4-e80ec6c6cac3", Index = 4)]
		[UmlMetaAttribute("association", typeof(DbReversePackage.ColumnSourceColumnsForeignKeySourceFKs), Index = 1)]
		[UmlMetaAttribute("multiplicity", "1..*")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public IEcoList<Column> SourceColumns
		{
			get
			{
				return (IEcoList<Column>)((object)this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.SourceColumns, typeof(IEcoList<Column>)));
			}
		}
		public struct Eco_LoopbackIndices
		{
			public const int Eco_FirstMember = 0;
			public const int Name = 0;
			public const int IsLinkTableFK = 1;
			public const int Table = 2;
			public const int TargetColumns = 3;
			/// <summary>
			///  A Foreign Key can consist of many columns where the order is important (Update sequencing).
			/// </summary>
			public const int SourceColumns = 4;
			public const int Eco_MemberCount = 5;
		}
	}// ForeignKey
}// Eco.Modlr.DbReverse
