using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.Persistence;
using Eco.Persistence.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;
using Eco.Handles;
using System.CodeDom.Compiler;
using Eco.ModelLayer;
using Eco.UmlCodeAttributes;
using static TelmeVan.ExtendedModelLayerPackage;

namespace TelmeVan
{
	/// <summary>
	/// Base class for objects being either a Span or a Nesting
	/// 
	/// <br />UmlAttributes: <see cref="UmlElementAttribute" /><c>("5936bd01-bf00-4839-a495-713ae8a1951b")</c>, <see cref="PreserveAttribute" />, <see cref="ChecksumAttribute" /><c>(-1230195742)</c>
	/// </summary>
	[UmlElement(Id = "5936bd01-bf00-4839-a495-713ae8a1951b")]
	[Preserve]
	[Checksum(-1230195742)]
	public abstract partial class SpanNestingBase : ModelElement
	{

		#region Eco default constructors
		[GeneratedCode("ECO", "7.2.0.0")]
		protected SpanNestingBase(IEcoServiceProvider serviceProvider) : base(serviceProvider)
		{
			try
			{
			}
			catch (Exception)
			{
				Deinitialize(serviceProvider);
				throw;
			}
		}

		[GeneratedCode("ECO", "7.2.0.0")]
		protected SpanNestingBase(IContent content) : base(content)
		{
		}

		/// <summary>Called in offline contexts to create an object in memory only</summary>
		[GeneratedCode("ECO", "7.2.0.0")]
		public SpanNestingBase()
		{
			eco_Content = new EcoOfflineValues();
		}
		#endregion Eco default constructors

		#region Eco store/load values
		[GeneratedCode("ECO", "7.2.0.0")]
		public override void set_MemberByIndex(int index, object value)
		{
			switch (index)
			{
				case Eco_LoopbackIndices.MultiSelectTV:
				     MultiSelectTV = (bool)value;
				     break; // 11		bool MultiSelectTV
				case Eco_LoopbackIndices.EditableTV:
				     EditableTV = (bool)value;
				     break; // 13		bool EditableTV
				case Eco_LoopbackIndices.ClassDerived:
				     ClassDerived = (Eco.ModelLayer.Class)value;
				     break; // 21		Class ClassDerived
				default:
				     base.set_MemberByIndex(index, value);
				     break;
			}
		}

		[GeneratedCode("ECO", "7.2.0.0")]
		public override object get_MemberByIndex(int index)
		{
			return base.get_MemberByIndex(index);
		}
		#endregion

		#region Eco PropertyGetters/PropertySetters

		[UmlElement(Id = "0673bc4e-a78e-4b7e-ab3b-d626fe157c48", Index = 11)]
		[UmlTaggedValue("persistence", "transient")]
		[UmlTaggedValue("derived", "True")]
		[UmlTaggedValue("Eco.DerivedSettable", "True")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public bool MultiSelectTV
		{
			get
			{
				return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.MultiSelectTV, typeof(bool)); // 11
			}
			set
			{
				/* gen 3 Set RevDerive call */
				MultiSelectTVReverseDeriving((bool)value);
			}
		}


		[UmlElement(Id = "1480b1aa-1af0-442c-909f-924d1e7483b4", Index = 12)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string id
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.id, typeof(string)); // 12
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.id, value, "id"); // 12
			}
		}


		[UmlElement(Id = "8632effe-efb6-4799-8d65-aad65ecb2f36", Index = 13)]
		[UmlTaggedValue("persistence", "transient")]
		[UmlTaggedValue("derived", "True")]
		[UmlTaggedValue("Eco.DerivedSettable", "True")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public bool EditableTV
		{
			get
			{
				return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.EditableTV, typeof(bool)); // 13
			}
			set
			{
				/* gen 3 Set RevDerive call */
				EditableTVReverseDeriving((bool)value);
			}
		}


		[UmlElement(Id = "b5210649-47c2-40c2-a1d2-f00b02f5d58a", Index = 14)]
		[UmlTaggedValue("Eco.Length", "-1")]
		[UmlTaggedValue("Eco.AllowNULL", "True")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string ExpressionActAsForActions
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ExpressionActAsForActions, typeof(string)); // 14
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ExpressionActAsForActions, value, "ExpressionActAsForActions"); // 14
			}
		}


		[UmlElement(Id = "cdb9efb3-690b-4421-a13e-35ef0b08e864", Index = 15)]
		[UmlTaggedValue("Eco.DerivationOCL", @"self.RendersAsList")]
		[UmlTaggedValue("persistence", "transient")]
		[UmlTaggedValue("derived", "True")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public bool RendersAsListProp
		{
			get
			{
				return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.RendersAsListProp, typeof(bool)); // 15
			}
		}


		[UmlElement(Id = "e844ca3c-f447-41d2-a4b4-d2f761b307a8", Index = 16)]
		[UmlTaggedValue("Eco.Length", "-1")]
		[UmlTaggedValue("ModelLayer.DefaultValue", "")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string CodeComment
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.CodeComment, typeof(string)); // 16
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.CodeComment, value, "CodeComment"); // 16
			}
		}


		[UmlElement(Id = "f53c4838-4abd-437a-97df-e25c0894b4a6", Index = 17)]
		[UmlTaggedValue("Eco.DerivationOCL", @"if self.oclType=Span then
 self.safecast(Span).Category.Name+':'+self.safecast(Span).Name 
else
 self.safecast(Nesting).OwningSpan.Category.Name+':'+self.safecast(Nesting).OwningSpan.Name+'.'+self.safecast(Nesting).Name
endif")]
		[UmlTaggedValue("persistence", "transient")]
		[UmlTaggedValue("derived", "True")]
		[UmlTaggedValue("Eco.AllowNULL", "True")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string Presentation
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Presentation, typeof(string)); // 17
			}
		}


		[UmlElement("AssociationEnd", Id = "17169971-9b9d-4544-b344-deab7af9e8f3", Index = 18)]
		[UmlMetaAttribute("multiplicity", @"0..*")]
		[UmlMetaAttribute("association", typeof(SpanNestingBaseSpanNestingBaseOptOutActionsAbstractActionOptOutActions), Index = 1)]
		[UmlTaggedValue("Eco.DerivationOCL", @"self.safeCast(Span).OptOutActionInSpan.AbstractAction->union(self.safeCast(Nesting).OptOutActionInNesting.AbstractAction)->asSet")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public IEcoList<AbstractAction> OptOutActions
		{
			get
			{
				return (IEcoList<AbstractAction>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.OptOutActions, typeof(IEcoList<AbstractAction>)); // 18
			}
		}


		[UmlElement("AssociationEnd", Id = "2fdea5a7-36e7-45f5-8f55-80c68604e7d0", Index = 19)]
		[UmlMetaAttribute("multiplicity", @"0..1")]
		[UmlMetaAttribute("association", typeof(SpanNestingBaseSpanNestingBasePlacingContainerPlacingContainer), Index = 1)]
		[UmlMetaAttribute("aggregation", AggregationKind.Composite)]
		[UmlTaggedValue("Eco.Embed", "False")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public PlacingContainer PlacingContainer
		{
			get
			{
				return (PlacingContainer)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PlacingContainer, typeof(PlacingContainer)); // 19
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PlacingContainer, value, "PlacingContainer"); // 19
			}
		}


		[UmlElement("AssociationEnd", Id = "442a5054-3993-4ed5-a16c-a3b97923a93f", Index = 20)]
		[UmlMetaAttribute("multiplicity", @"1")]
		[UmlMetaAttribute("association", typeof(SpanOwningSpanSpanNestingBaseSpanNestingBaseOwningSpan), Index = 1)]
		[UmlTaggedValue("Eco.DerivationOCL", @"if self.OclType=Span then
 self.safeCast(Span)
else
  self.safeCast(Nesting).Span
endif")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public Span OwningSpan
		{
			get
			{
				return (Span)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.OwningSpan, typeof(Span)); // 20
			}
		}


		[UmlElement("AssociationEnd", Id = "4693cd7a-cd9a-4a15-922f-2163dd57151c", Index = 21)]
		[UmlMetaAttribute("multiplicity", @"0..1")]
		[UmlMetaAttribute("association", typeof(SpanNestingBaseSpanNestingBaseClassDerivedClassClassDerived), Index = 0)]
		[UmlTaggedValue("Eco.DerivationOCL", @"if self.oclType=Span then
  self.safecast(Span).Class
else
  self.safecast(Nesting).Class
endif
")]
		[UmlTaggedValue("Eco.DerivationOCLSet", @"if self.oclType=Span then
  self.safecast(Span).Class:=vInputParameter
else
  self.safecast(Nesting).Class:=vInputParameter
endif
")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public Eco.ModelLayer.Class ClassDerived
		{
			get
			{
				return (Eco.ModelLayer.Class)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ClassDerived, typeof(Eco.ModelLayer.Class)); // 21
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ClassDerived, value, "ClassDerived"); // 21
			}
		}


		[UmlElement("AssociationEnd", Id = "783cd806-3bd7-4b1a-a5c9-bad00039301c", Index = 22)]
		[UmlMetaAttribute("multiplicity", @"0..*")]
		[UmlMetaAttribute("association", typeof(ColumnColumnsUnFilteredSpanNestingBaseSpanNestingBase2), Index = 1)]
		[UmlTaggedValue("Eco.DerivationOCL", @"if self.OclIsTypeOf(Span) then
  self.safecast(Span).OwnedColumns
else
  self.safecast(Nesting).OwnedColumns
endif
")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public IEcoList<Column> ColumnsUnFiltered
		{
			get
			{
				return (IEcoList<Column>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ColumnsUnFiltered, typeof(IEcoList<Column>)); // 22
			}
		}


		[UmlElement("AssociationEnd", Id = "7ac5f792-4e33-4c92-b77e-8079529a50a6", Index = 23)]
		[UmlMetaAttribute("multiplicity", @"0..*")]
		[UmlMetaAttribute("association", typeof(SpanNestingBaseSpanNestingBaseActionsAvailableForActionButtonAbstractActionActionsAvailableForActionButton), Index = 1)]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public IEcoList<AbstractAction> ActionsAvailableForActionButton
		{
			get
			{
				return (IEcoList<AbstractAction>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ActionsAvailableForActionButton, typeof(IEcoList<AbstractAction>)); // 23
			}
		}


		[UmlElement("AssociationEnd", Id = "7ed2e41a-130d-40fb-a373-34eb437a2461", Index = 24)]
		[UmlMetaAttribute("multiplicity", @"0..*")]
		[UmlMetaAttribute("association", typeof(SpanNestingBaseOnlyInThisContextActionContextAction), Index = 1)]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public IEcoList<ContextAction> ContextAction
		{
			get
			{
				return (IEcoList<ContextAction>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ContextAction, typeof(IEcoList<ContextAction>)); // 24
			}
		}


		[UmlElement("AssociationEnd", Id = "9fcb25e1-080e-438c-b5c3-bc43a4cc8bd3", Index = 25)]
		[UmlMetaAttribute("multiplicity", @"0..*")]
		[UmlMetaAttribute("association", typeof(SpanNestingBaseSpanNestingBaseColumnColumnsInGroupBoxOrder), Index = 0)]
		[UmlTaggedValue("Eco.DerivationOCL", @"if self.OclIsTypeOf(Span) then
  self.safecast(Span).OwnedColumns->select(c|not c.HideDueToSubColumn)->select(c|c.PlacingContainer->isempty)->orderby(x|x.SorterWhenConsideringGroupBox)
else
  self.safecast(Nesting).OwnedColumns->select(c|not c.HideDueToSubColumn)->select(c|c.PlacingContainer->isempty)->orderby(x|x.SorterWhenConsideringGroupBox)
endif")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public IEcoList<Column> ColumnsInGroupBoxOrder
		{
			get
			{
				return (IEcoList<Column>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ColumnsInGroupBoxOrder, typeof(IEcoList<Column>)); // 25
			}
		}
		#endregion

		#region Eco entry points from subsystem
		/// <summary>
		/// <br />UmlCodeAttributes: <see cref="UmlDeriveAttribute" />
		/// </summary>
		private void MultiSelectTVDerive(ref bool res)
		{
			/* derive code */
			res = GetTaggedValueBool("MultiSelect");
		}

		/// <summary>
		/// <br />UmlCodeAttributes: <see cref="UmlDeriveReverseAttribute" />
		/// </summary>
		private void MultiSelectTVReverseDeriving(bool value)
		{
			/* revderive code */
			if (value)
			 SetTaggedValue("MultiSelect",value.ToString());
			else
			 RemoveTaggedValue("MultiSelect");
		}

		/// <summary>
		/// <br />UmlCodeAttributes: <see cref="UmlDeriveAttribute" />
		/// </summary>
		private void EditableTVDerive(ref bool res)
		{
			/* derive code */
			res = GetTaggedValueBool("Editable");
		}

		/// <summary>
		/// <br />UmlCodeAttributes: <see cref="UmlDeriveReverseAttribute" />
		/// </summary>
		private void EditableTVReverseDeriving(bool value)
		{
			/* revderive code */
			if (value)
			 SetTaggedValue("Editable",value.ToString());
			else
			 RemoveTaggedValue("Editable");
		}

		/// <summary>
		/// Calculates derived values for <see cref="ActionsAvailableForActionButton"/>.
		/// <br />UmlCodeAttributes: <see cref="UmlDeriveAttribute" />
		/// </summary>
		private void ActionsAvailableForActionButtonDerive(ref List<AbstractAction> res)
		{
			/* derive code */
			res = new List<AbstractAction>();

			Class inclass = null;
			if (this is Span) inclass = (this as Span).Class;
			if (this is Nesting) inclass = (this as Nesting).Class;

			if (inclass != null)
			{
				foreach (Class cls in inclass.AllSuperClassesAndSelf)
				{
					foreach (ClassAction act in cls.ClassActions())
					{
						if (!act.IsDragAction)
							res.Add(act);
					}
				}

				if (OwningSpan!=null)
				{
					foreach (ContextAction act in OwningSpan.ContextActions)
						res.Add(act);
				}
			}
		}

		/// <summary>
		/// <br />UmlCodeAttributes: <see cref="UmlOperationAttribute" />, <see cref="UmlMetaAttribute" />
		/// </summary>
		[UmlElement(Id = "1a90451f-de4e-4036-b2f5-bc83a664302e")]
		[UmlMetaAttribute("isQuery", true)]
		public bool RendersAsList()
		{
			if (this is Nesting)
				return (this as Nesting).ReferedByColumn != null && !(this as Nesting).ReferedByColumn.IsSingleLinkReference();
			return false;
		}

		#endregion

		#region Eco Subsystem Helpers
		/// <summary>
		/// Internal element loopback indices.
		/// Used to set values without causing property side effects.
		/// </summary>
		[GeneratedCode("ECO", "7.2.0.0")]
		public struct Eco_LoopbackIndices
		{
			public const int Eco_FirstMember = 11;
			public const int MultiSelectTV = 11;
			public const int id = 12;
			public const int EditableTV = 13;
			public const int ExpressionActAsForActions = 14;
			public const int RendersAsListProp = 15;
			public const int CodeComment = 16;
			public const int Presentation = 17;
			public const int OptOutActions = 18;
			public const int PlacingContainer = 19;
			public const int OwningSpan = 20;
			public const int ClassDerived = 21;
			public const int ColumnsUnFiltered = 22;
			public const int ActionsAvailableForActionButton = 23;
			public const int ContextAction = 24;
			public const int ColumnsInGroupBoxOrder = 25;
			public const int Eco_MemberCount = 26;
		}
		#endregion // Eco Subsystem Helpers
	}
}
