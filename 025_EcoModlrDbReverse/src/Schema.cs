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
	[UmlElement(Id = "0f8e9682-9694-48e8-9acc-a249ad7dd498")]
	[UmlTaggedValue("Eco.DefaultStringRepresentation", "self.Name")]
	public class Schema : ILoopBack3, ILoopBack2, ILoopBack, IObjectProvider, IEcoObject, INotifyPropertyChanged
	{
		protected IContent eco_Content;

		/// <param name='serviceProvider'>The system service provider.</param>
		[GeneratedCode("ECO", "7.0.0.0")]
		public Schema(IEcoServiceProvider serviceProvider)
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
		public Schema(IContent content)
		{
			this.eco_Content = content;
			content.AssertLoopbackUnassigned();
		}

		[GeneratedCode("ECO", "7.0.0.0")]
		public Schema()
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

		[UmlElement(Id = "b17fd5d6-a685-41d6-b7fc-1b999fe2662f", Index = 0)]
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

		[UmlElement("AssociationEnd", Id = "78da800f-7650-4a2c-9bd1-7b36f3402097", Index = 1)]
		[UmlMetaAttribute("association", typeof(DbReversePackage.SchemaSchemasDatabaseDatabase), Index = 0)]
		[UmlMetaAttribute("multiplicity", "1")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public Database Database
		{
			get
			{
				return (Database)((object)this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Database, typeof(Database)));
			}

			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Database, value, "Database");
			}
		}

		[UmlElement("AssociationEnd", Id = "89fee7d4-bc7b-4c8c-af90-694709723608", Index = 2)]
		[UmlMetaAttribute("association", typeof(DbReversePackage.TableTablesSchemaSchema), Index = 0)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public IEcoList<Table> Tables
		{
			get
			{
				return (IEcoList<Table>)((object)this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Tables, typeof(IEcoList<Table>)));
			}
		}
		public struct Eco_LoopbackIndices
		{
			public const int Eco_FirstMember = 0;
			public const int Name = 0;
			public const int Database = 1;
			public const int Tables = 2;
			public const int Eco_MemberCount = 3;
		}
	}// Schema
}// Eco.Modlr.DbReverse
