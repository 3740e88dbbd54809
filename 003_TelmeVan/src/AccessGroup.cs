using System;
using System.CodeDom.Compiler;
using Eco.ModelLayer;
using Eco.ObjectImplementation;
using Eco.UmlCodeAttributes;
using Eco.UmlRt;
using Eco.ObjectRepresentation;


namespace TelmeVan
{
	[UmlElement(Id="5ee1245d-37db-4c33-86df-8f2fa67da0c2")]
	[UmlTaggedValue("Eco.DefaultStringRepresentation", "self.Name+self.ActAsInterestGroup->casetruefalse('(IG)','(AG)')")]
	[Preserve]
	[Checksum(1034448917)]
	public class AccessGroup : Eco.ModelLayer.ModelElement
	{
		#region Operation BringUpOCLEditorForEnableExpression
		/// <summary>
		/// Opens the default OCL editor (from the EnableExpression property) for this element
		/// </summary>
		[UmlElement(Id="4a666dcf-1a38-46db-9e03-dc728a71988b")]
		public void BringUpOCLEditorForEnableExpression()
		{
			AsIObject().ServiceProvider.GetEcoService<TelmeVan.IModlrUIEvents>().BringUpOCLEditorForEnableExpression(this);
		}
		#endregion


		#region Operation BringUpOCLEditorForVisibleExpression
		/// <summary>
		/// Opens the default OCL editor (from the VisibleExpression property) for this element
		/// </summary>
		[UmlElement(Id="f05f7536-a1e1-4f1e-8b3b-416f08749a32")]
		public void BringUpOCLEditorForVisibleExpression()
		{
			AsIObject().ServiceProvider.GetEcoService<TelmeVan.IModlrUIEvents>().BringUpOCLEditorForVisibleExpression(this);
		}
		#endregion


		#region Operation BringUpOCLEditorForViewEnableExpression
		/// <summary>
		/// Opens the default OCL editor (from the ViewEnableExpression property) for this element
		/// </summary>
		[UmlElement(Id="6dc69c38-63c8-41a0-8b89-ebfd3eefef0d")]
		public void BringUpOCLEditorForViewEnableExpression()
		{
			AsIObject().ServiceProvider.GetEcoService<TelmeVan.IModlrUIEvents>().BringUpOCLEditorForViewEnableExpression(this);
		}
		#endregion


		#region Property GetSearchRepCol
		public override string GetSearchRepCol(int col)
		{
			switch(col)
			{
				case 1: return Name;
				case 2: return "";
			}
			return base.GetSearchRepCol(col);
		}
		#endregion

		#region eco generated constructors
		[GeneratedCode("ECO", "7.2.0.0")]
		public AccessGroup(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
			: base(serviceProvider)
		{
			try
			{
				ObjectCreated();
			}
			catch(Exception)
			{
				Deinitialize(serviceProvider);
				throw;
			}
		}

		[GeneratedCode("ECO", "7.2.0.0")]
		public AccessGroup(Eco.ObjectImplementation.IContent content)
			: base(content)
		{
		}

		[GeneratedCode("ECO", "7.2.0.0")]
		public AccessGroup()
		{
			eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
			ObjectCreated();
		}
		#endregion
		#region Additional consturctor code
		private void ObjectCreated()
		{
			Id=Guid.NewGuid().ToString();
		}
		#endregion
		#region Value property VisibleExpression
		[UmlElement(Id="01da8b3f-f843-4065-a03a-2db145357d35", Index=11)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string VisibleExpression
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.VisibleExpression, typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.VisibleExpression, value, "VisibleExpression");
			}
		}
		#endregion

		#region Value property ActAsInterestGroup
		/// <summary>
		/// Will show this access group as an "Interest Group" in Plugin user interface
		/// </summary>
		[UmlElement(Id="1754b2f8-f650-4b1e-a768-3536202f579a", Index=12)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public bool ActAsInterestGroup
		{
			get
			{
				return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ActAsInterestGroup, typeof(bool));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ActAsInterestGroup, value, "ActAsInterestGroup");
			}
		}
		#endregion

		#region Value property CodeComment
		/// <summary>
		/// This is just a comment field to place Task ids or any other comment
		/// </summary>
		[UmlTaggedValue("Eco.AllowNULL", "True")]
		[UmlElement(Id="737cd608-7a18-4fa4-bf41-a621e665ca48", Index=13)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string CodeComment
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.CodeComment, typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.CodeComment, value, "CodeComment");
			}
		}
		#endregion

		#region Value property ViewEnableExpression
		[UmlElement(Id="8f80bf54-575a-449d-addb-ba7fa8cd7eb0", Index=14)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string ViewEnableExpression
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ViewEnableExpression, typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ViewEnableExpression, value, "ViewEnableExpression");
			}
		}
		#endregion

		#region Value property Id
		/// <summary>
		/// Guid
		/// </summary>
		[UmlElement(Id="b5bf463f-4a69-40a5-97fd-43d6a4e901a8", Index=15)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string Id
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Id, typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Id, value, "Id");
			}
		}
		#endregion

		#region Value property EnableExpression
		[UmlElement(Id="ddbe2ae8-640f-4e4b-b07d-8bbf142e74e1", Index=16)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string EnableExpression
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.EnableExpression, typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.EnableExpression, value, "EnableExpression");
			}
		}
		#endregion

		#region AssociationEnd IEcoList AbstractAction in AccessGroups/AccessGroup
		[UmlElement("AssociationEnd", Id="32a6bed9-5428-4892-829e-7e61e1fb1015", Index=17)]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AccessGroupAccessGroupsAbstractActionAbstractActions), Index=1)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public IEcoList<AbstractAction> AbstractActions
		{
			get
			{
				return (IEcoList<AbstractAction>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AbstractActions, typeof(IEcoList<AbstractAction>));
			}
		}
		#endregion

		#region AssociationEnd IEcoList Span in SpanViewModels/AccessGroup
		[UmlElement("AssociationEnd", Id="5c507181-8c80-4904-8004-b85e8cd88fb2", Index=18)]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanViewModelsAccessGroupAccessGroups), Index=1)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public IEcoList<Span> ViewModels
		{
			get
			{
				return (IEcoList<Span>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ViewModels, typeof(IEcoList<Span>));
			}
		}
		#endregion

		#region Set and get by index methods for all properties/roles
		[GeneratedCode("ECO", "7.2.0.0")]
		public override void set_MemberByIndex(int index, object value)
		{
			switch(index)
			{
				case Eco_LoopbackIndices.VisibleExpression: this.VisibleExpression = (string)value; break;
				case Eco_LoopbackIndices.ActAsInterestGroup: this.ActAsInterestGroup = (bool)value; break;
				case Eco_LoopbackIndices.CodeComment: this.CodeComment = (string)value; break;
				case Eco_LoopbackIndices.ViewEnableExpression: this.ViewEnableExpression = (string)value; break;
				case Eco_LoopbackIndices.Id: this.Id = (string)value; break;
				case Eco_LoopbackIndices.EnableExpression: this.EnableExpression = (string)value; break;
				default: base.set_MemberByIndex(index, value); break;
			}
		}
		[GeneratedCode("ECO", "7.2.0.0")]
		public override object get_MemberByIndex(int index)
		{
			switch(index)
			{
				case Eco_LoopbackIndices.VisibleExpression: return VisibleExpression;
				case Eco_LoopbackIndices.ActAsInterestGroup: return ActAsInterestGroup;
				case Eco_LoopbackIndices.CodeComment: return CodeComment;
				case Eco_LoopbackIndices.ViewEnableExpression: return ViewEnableExpression;
				case Eco_LoopbackIndices.Id: return Id;
				case Eco_LoopbackIndices.EnableExpression: return EnableExpression;
				case Eco_LoopbackIndices.AbstractActions: return AbstractActions;
				case Eco_LoopbackIndices.ViewModels: return ViewModels;
				default: return base.get_MemberByIndex(index);
			}
		}
		#endregion
		public struct Eco_LoopbackIndices
		{
			public const int Eco_FirstMember = 11;
			public const int VisibleExpression = 11;
			public const int ActAsInterestGroup = 12;
			public const int CodeComment = 13;
			public const int ViewEnableExpression = 14;
			public const int Id = 15;
			public const int EnableExpression = 16;
			public const int AbstractActions = 17;
			public const int ViewModels = 18;
			public const int Eco_MemberCount = 19;
		}
	}
}
