#pragma warning disable CC0021
using System;
#pragma warning restore CC0021
using Eco.ModelLayer;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.Services;
using System.CodeDom.Compiler;
using Eco.UmlCodeAttributes;

namespace TelmeVan
{
	[UmlElement(Id = "8b92b183-41c5-49f4-8738-419c79474869")]
	[Preserve]
	[Checksum(-301728272)]
	public class AbstractAction : ModelElement
	{
		public static EventHandler<EventArgs> OnCopy;
		public static EventHandler<EventArgs> OnPaste;
		[UmlElement(Id = "82f02cc2-2e9a-4daa-99e6-9a500b2852fb")]
		public void BringUpOCLEditorForEnableExpression()
		{
			AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().BringUpOCLEditorForEnableExpression(this);
		}
		[UmlElement(Id = "504d88aa-5eed-4b4c-ad34-7e16c2550cb0")]
		public void BringUpOCLEditorForExecuteExpression()
		{
			AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().BringUpOCLEditorForExecuteExpression(this);
		}
		[UmlElement(Id = "c7ec092b-f678-476e-8cd2-f7862977ae96")]
		public void BringUpOCLEditorForExecuteRootObjectViewModel()
		{
			AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().BringUpOCLEditorForExecuteRootObjectViewModel(this);
		}
		[UmlElement(Id = "3428961b-e54f-4d49-b426-bb00dfb45f2f")]
		public void BringUpOCLEditorForExecuteAfterModalOk()
		{
			AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().BringUpOCLEditorForExecuteAfterModalOk(this);
		}
		[UmlElement(Id = "7e8b03e1-e238-4588-bd65-10ac801451cc")]
		public void EditMenuGroups()
		{
			AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().BringUpEditMenuGroups(this);
		}
		[UmlElement(Id = "ee2c4a20-50a4-43a0-9c2f-b15be55c0b4a")]
		public void BringUpOclEditorForOnShow()
		{
			AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().BringUpOCLEditorForOnShow(this);
		}
		[UmlElement(Id = "e5742cc2-1666-45f5-a79e-f83d663fd8fb")]
		public void BringUpOclEditorForViewModelOkEnableExpression()
		{
			AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().BringUpOclEditorForViewModelOkEnableExpression(this);
		}
		[UmlElement(Id = "dfd463ed-70ff-4b44-b0ce-4ef15d999c34")]
		public void BringUpAccessGroupsEditor()
		{
			AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().BringUpAccessGroupsEditorForAction(this);
		}
		[UmlElement(Id = "0fc897e5-a103-477e-9718-2e6ca9b65d80")]
		public void ShowViewModelContext()
		{
			if (this is ContextAction)
				AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().ShowViewModelContext(this);
		}
		[UmlElement(Id = "f5e2addd-7a4f-4db2-83d5-d5b6975b6cf3")]
		public void ShowViewModelBringUp()
		{
			AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().ShowViewModelBringUp(this);
		}
		[UmlElement(Id = "b651bf87-99a3-4b4e-92ed-8f4a2328b678")]
		public void ShowActionUsage()
		{
			AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().ShowActionUsage(this);
		}
		[UmlElement(Id = "1313f02a-d719-4965-99b4-a6a8a07c1a5c")]
		public void Copy()
		{
			OnCopy?.Invoke(this, EventArgs.Empty);
		}
		[UmlElement(Id = "b44ef3ed-fa44-4775-a53e-7846d3dd5b02")]
		public void Paste()
		{
			OnPaste?.Invoke(this, EventArgs.Empty);
		}

		[UmlElement(Id = "2ef6e1c8-871f-4702-a95d-68a628a188ff")]
		[UmlMetaAttribute("isQuery", true)]
		public bool CheckExp(string exp, string typeofexp)
		{
			return AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().CheckExp(this, typeofexp);
		}

		public void SetAutoFormTagIfAutoFormAndNotjustTemplate(bool ifAutoFormAndNotjustTemplate)
		{
			if (ifAutoFormAndNotjustTemplate)
				SetTaggedValue("AutoForm", "true");
			else
				SetTaggedValue("AutoFormTemplate", "true");
		}

		[UmlElement(Id = "ce465c38-d95e-4047-8a56-2f5b293c249c")]
		public void BringUpPickMaterialDesignIconForAction()
		{
			AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().BringUpPickMaterialDesignIconForAction(this);
		}

		[UmlElement(Id = "17556de3-f525-447b-9ea5-e44d2378a21c")]
		public void BringUpEditor()
		{
			AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().BringUpActionsEditor(this);
		}


		public override string GetSearchRepCol(int col)
		{
			switch (col)
			{
				case 1:
					return ListPresentation;
				case 2:
					return "";
			}
			return base.GetSearchRepCol(col);
		}


		public override void LateUniqify()
		{

			if (this is ContextAction
			    && ((ContextAction) this).ViewModelContext != null)
			{
				this.Name = GetUniqueNameInListAvoidClashWithSelf(((ContextAction) this).ViewModelContext.ContextActions
					.AsIObjectList);
			}
			else if (this is ClassAction
			         && ((ClassAction) this).ClassToPerformActionOn != null)
			{
				this.Name = GetUniqueNameInListAvoidClashWithSelf(((ClassAction) this).ClassToPerformActionOn.ClassActions()
					.AsIObjectList);
			}
			else if (this is GlobalAction)
			{
				this.Name = GetUniqueNameInListAvoidClashWithSelf(this.ServiceProvider().GetEcoService<IExtentService>()
					.AllInstances<GlobalAction>().AsIObjectList);
			}
		}


		[GeneratedCode("ECO", "7.2.0.0")]
		public AbstractAction(IEcoServiceProvider serviceProvider)
			: base(serviceProvider)
		{
			try
			{
				this.ObjectCreated();
			}
			catch (System.Exception)
			{
				this.Deinitialize(serviceProvider);
				throw;
			}
		}

		[GeneratedCode("ECO", "7.2.0.0")]
		public AbstractAction(IContent content) : base(content)
		{
		}

		[GeneratedCode("ECO", "7.2.0.0")]
		public AbstractAction()
		{
			this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
			this.ObjectCreated();
		}

		private void ObjectCreated()
		{
			this.Id = System.Guid.NewGuid().ToString();
		}

		[GeneratedCode("ECO", "7.2.0.0")]
		public override void set_MemberByIndex(int index, object value)
		{
			switch (index)
			{
				// Attribute: ShortcutKeyModifierWindows
				case Eco_LoopbackIndices.ShortcutKeyModifierWindows:
					ShortcutKeyModifierWindows = (bool)value;
					break;
				// Attribute: CodeComment
				case Eco_LoopbackIndices.CodeComment:
					CodeComment = (string)value;
					break;
				// Attribute: ShortcutKey
				case Eco_LoopbackIndices.ShortcutKey:
					ShortcutKey = (string)value;
					break;
				// Attribute: ExecuteExpression
				case Eco_LoopbackIndices.ExecuteExpression:
					ExecuteExpression = (string)value;
					break;
				// Attribute: AreYouSureCancelVerb
				case Eco_LoopbackIndices.AreYouSureCancelVerb:
					AreYouSureCancelVerb = (string)value;
					break;
				// Attribute: Presentation
				case Eco_LoopbackIndices.Presentation:
					Presentation = (string)value;
					break;
				// Attribute: ViewModelIsModal
				case Eco_LoopbackIndices.ViewModelIsModal:
					ViewModelIsModal = (bool)value;
					break;
				// Attribute: AreYouSureExecuteVerb
				case Eco_LoopbackIndices.AreYouSureExecuteVerb:
					AreYouSureExecuteVerb = (string)value;
					break;
				// Attribute: HintWhenEnabled
				case Eco_LoopbackIndices.HintWhenEnabled:
					HintWhenEnabled = (string)value;
					break;
				// Attribute: EnableExpression
				case Eco_LoopbackIndices.EnableExpression:
					EnableExpression = (string)value;
					break;
				// Attribute: SaveBeforeNavigate
				case Eco_LoopbackIndices.SaveBeforeNavigate:
					SaveBeforeNavigate = (bool)value;
					break;
				// Attribute: ViewModelExecuteExpressionOnShow
				case Eco_LoopbackIndices.ViewModelExecuteExpressionOnShow:
					ViewModelExecuteExpressionOnShow = (string)value;
					break;
				// Attribute: DividerGroupTagSortKey
				case Eco_LoopbackIndices.DividerGroupTagSortKey:
					DividerGroupTagSortKey = (string)value;
					break;
				// Attribute: AreYouSureQuestion
				case Eco_LoopbackIndices.AreYouSureQuestion:
					AreYouSureQuestion = (string)value;
					break;
				// Attribute: Id
				case Eco_LoopbackIndices.Id:
					Id = (string)value;
					break;
				// Attribute: ShortcutKeyModifierControl
				case Eco_LoopbackIndices.ShortcutKeyModifierControl:
					ShortcutKeyModifierControl = (bool)value;
					break;
				// Attribute: HintWhenDisabled
				case Eco_LoopbackIndices.HintWhenDisabled:
					HintWhenDisabled = (string)value;
					break;
				// Attribute: ViewModelModalOkEnableExpression
				case Eco_LoopbackIndices.ViewModelModalOkEnableExpression:
					ViewModelModalOkEnableExpression = (string)value;
					break;
				// Attribute: ViewModelExecuteExpressionAfterModalOk
				case Eco_LoopbackIndices.ViewModelExecuteExpressionAfterModalOk:
					ViewModelExecuteExpressionAfterModalOk = (string)value;
					break;
				// Attribute: ViewModelRootObjectExpression
				case Eco_LoopbackIndices.ViewModelRootObjectExpression:
					ViewModelRootObjectExpression = (string)value;
					break;
				// Attribute: ViewModelIsPopUp
				case Eco_LoopbackIndices.ViewModelIsPopUp:
					ViewModelIsPopUp = (bool)value;
					break;
				// Attribute: SubMenuGroup
				case Eco_LoopbackIndices.SubMenuGroup:
					SubMenuGroup = (string)value;
					break;
				// Attribute: ExecuteFrameworkRuntimeAction
				case Eco_LoopbackIndices.ExecuteFrameworkRuntimeAction:
					ExecuteFrameworkRuntimeAction = (FrameworkRuntimeAction)value;
					break;
				// Attribute: DividerGroupTag
				case Eco_LoopbackIndices.DividerGroupTag:
					DividerGroupTag = (string)value;
					break;
				// Attribute: ShortcutKeyModifierAlt
				case Eco_LoopbackIndices.ShortcutKeyModifierAlt:
					ShortcutKeyModifierAlt = (bool)value;
					break;
				// Attribute: AutoSave
				case Eco_LoopbackIndices.AutoSave:
					AutoSave = (bool)value;
					break;
				// Attribute: SubMenuGroupSortKey
				case Eco_LoopbackIndices.SubMenuGroupSortKey:
					SubMenuGroupSortKey = (string)value;
					break;
				// Attribute: ShortcutKeyModifierShift
				case Eco_LoopbackIndices.ShortcutKeyModifierShift:
					ShortcutKeyModifierShift = (bool)value;
					break;
				// AssociationEnd: AbstractAction.Symbol
				case Eco_LoopbackIndices.Symbol:
					Symbol = (Symbol)value;
					break;
				// AssociationEnd: AbstractAction.MenuGroup
				case Eco_LoopbackIndices.MenuGroup:
					MenuGroup = (MenuGroup)value;
					break;
				// AssociationEnd: AbstractAction.BringUpReport
				case Eco_LoopbackIndices.BringUpReport:
					BringUpReport = (Report)value;
					break;
				// AssociationEnd: AbstractAction.BringUpViewModel
				case Eco_LoopbackIndices.BringUpViewModel:
					BringUpViewModel = (Span)value;
					break;
				default:
					base.set_MemberByIndex(index, value);
					break;
			}
		}

		[GeneratedCode("ECO", "7.2.0.0")]
		public override object get_MemberByIndex(int index)
		{
			switch (index)
			{
				// Attribute: ShortcutKeyModifierWindows
				case Eco_LoopbackIndices.ShortcutKeyModifierWindows:
					return ShortcutKeyModifierWindows;
				// Attribute: CodeComment
				case Eco_LoopbackIndices.CodeComment:
					return CodeComment;
				// Attribute: ShortcutKey
				case Eco_LoopbackIndices.ShortcutKey:
					return ShortcutKey;
				// Attribute: ExecuteExpression
				case Eco_LoopbackIndices.ExecuteExpression:
					return ExecuteExpression;
				// Attribute: AreYouSureCancelVerb
				case Eco_LoopbackIndices.AreYouSureCancelVerb:
					return AreYouSureCancelVerb;
				// Attribute: Presentation
				case Eco_LoopbackIndices.Presentation:
					return Presentation;
				// Attribute: ViewModelIsModal
				case Eco_LoopbackIndices.ViewModelIsModal:
					return ViewModelIsModal;
				// Attribute: AreYouSureExecuteVerb
				case Eco_LoopbackIndices.AreYouSureExecuteVerb:
					return AreYouSureExecuteVerb;
				// Attribute: HintWhenEnabled
				case Eco_LoopbackIndices.HintWhenEnabled:
					return HintWhenEnabled;
				// Attribute: EnableExpression
				case Eco_LoopbackIndices.EnableExpression:
					return EnableExpression;
				// Attribute: SaveBeforeNavigate
				case Eco_LoopbackIndices.SaveBeforeNavigate:
					return SaveBeforeNavigate;
				// Attribute: ViewModelExecuteExpressionOnShow
				case Eco_LoopbackIndices.ViewModelExecuteExpressionOnShow:
					return ViewModelExecuteExpressionOnShow;
				// Attribute: DividerGroupTagSortKey
				case Eco_LoopbackIndices.DividerGroupTagSortKey:
					return DividerGroupTagSortKey;
				// Attribute: AreYouSureQuestion
				case Eco_LoopbackIndices.AreYouSureQuestion:
					return AreYouSureQuestion;
				// Attribute: Id
				case Eco_LoopbackIndices.Id:
					return Id;
				// Attribute: ShortcutKeyModifierControl
				case Eco_LoopbackIndices.ShortcutKeyModifierControl:
					return ShortcutKeyModifierControl;
				// Attribute: HintWhenDisabled
				case Eco_LoopbackIndices.HintWhenDisabled:
					return HintWhenDisabled;
				// Attribute: ViewModelModalOkEnableExpression
				case Eco_LoopbackIndices.ViewModelModalOkEnableExpression:
					return ViewModelModalOkEnableExpression;
				// Attribute: ViewModelExecuteExpressionAfterModalOk
				case Eco_LoopbackIndices.ViewModelExecuteExpressionAfterModalOk:
					return ViewModelExecuteExpressionAfterModalOk;
				// Attribute: ViewModelRootObjectExpression
				case Eco_LoopbackIndices.ViewModelRootObjectExpression:
					return ViewModelRootObjectExpression;
				// Attribute: ViewModelIsPopUp
				case Eco_LoopbackIndices.ViewModelIsPopUp:
					return ViewModelIsPopUp;
				// Attribute: SubMenuGroup
				case Eco_LoopbackIndices.SubMenuGroup:
					return SubMenuGroup;
				// Attribute: ExecuteFrameworkRuntimeAction
				case Eco_LoopbackIndices.ExecuteFrameworkRuntimeAction:
					return ExecuteFrameworkRuntimeAction;
				// Attribute: DividerGroupTag
				case Eco_LoopbackIndices.DividerGroupTag:
					return DividerGroupTag;
				// Attribute: ShortcutKeyModifierAlt
				case Eco_LoopbackIndices.ShortcutKeyModifierAlt:
					return ShortcutKeyModifierAlt;
				// Attribute: AutoSave
				case Eco_LoopbackIndices.AutoSave:
					return AutoSave;
				// Attribute: SubMenuGroupSortKey
				case Eco_LoopbackIndices.SubMenuGroupSortKey:
					return SubMenuGroupSortKey;
				// Attribute: ShortcutKeyModifierShift
				case Eco_LoopbackIndices.ShortcutKeyModifierShift:
					return ShortcutKeyModifierShift;
				// AssociationEnd: AbstractAction.Symbol
				case Eco_LoopbackIndices.Symbol:
					return Symbol;
				// AssociationEnd: AbstractAction.AccessGroups
				case Eco_LoopbackIndices.AccessGroups:
					return AccessGroups;
				// AssociationEnd: AbstractAction.BringUpReport
				case Eco_LoopbackIndices.BringUpReport:
					return BringUpReport;
				// AssociationEnd: AbstractAction.BringUpViewModel
				case Eco_LoopbackIndices.BringUpViewModel:
					return BringUpViewModel;
				// AssociationEnd: AbstractAction.ExecutedBy
				case Eco_LoopbackIndices.ExecutedBy:
					return ExecutedBy;
				// AssociationEnd: AbstractAction.MenuGroup
				case Eco_LoopbackIndices.MenuGroup:
					return MenuGroup;
				// AssociationEnd: AbstractAction.OptOutAction
				case Eco_LoopbackIndices.OptOutAction:
					return OptOutAction;
				default:
					return base.get_MemberByIndex(index);
			}
		}

		public struct Eco_LoopbackIndices
		{
			public const int Eco_FirstMember = 8 + 3;
			// Attribute: ShortcutKeyModifierWindows
			public const int ShortcutKeyModifierWindows = 11;
			// Attribute: CodeComment
			public const int CodeComment = 12;
			// Attribute: ShortcutKey
			public const int ShortcutKey = 13;
			// Attribute: ExecuteExpression
			public const int ExecuteExpression = 14;
			// Attribute: AreYouSureCancelVerb
			public const int AreYouSureCancelVerb = 15;
			// Attribute: Presentation
			public const int Presentation = 16;
			// Attribute: ViewModelIsModal
			public const int ViewModelIsModal = 17;
			// Attribute: AreYouSureExecuteVerb
			public const int AreYouSureExecuteVerb = 18;
			// Attribute: HintWhenEnabled
			public const int HintWhenEnabled = 19;
			// Attribute: EnableExpression
			public const int EnableExpression = 20;
			// Attribute: SaveBeforeNavigate
			public const int SaveBeforeNavigate = 21;
			// Attribute: ViewModelExecuteExpressionOnShow
			public const int ViewModelExecuteExpressionOnShow = 22;
			// Attribute: DividerGroupTagSortKey
			public const int DividerGroupTagSortKey = 23;
			// Attribute: AreYouSureQuestion
			public const int AreYouSureQuestion = 24;
			// Attribute: Id
			public const int Id = 25;
			// Attribute: EffectiveSortOrder
			public const int EffectiveSortOrder = 26;
			// Attribute: ShortcutKeyModifierControl
			public const int ShortcutKeyModifierControl = 27;
			// Attribute: ListPresentationTypedDetails
			public const int ListPresentationTypedDetails = 28;
			// Attribute: PresentationInFind
			public const int PresentationInFind = 29;
			// Attribute: HintWhenDisabled
			public const int HintWhenDisabled = 30;
			// Attribute: ViewModelModalOkEnableExpression
			public const int ViewModelModalOkEnableExpression = 31;
			// Attribute: ViewModelExecuteExpressionAfterModalOk
			public const int ViewModelExecuteExpressionAfterModalOk = 32;
			// Attribute: ViewModelRootObjectExpression
			public const int ViewModelRootObjectExpression = 33;
			// Attribute: ViewModelIsPopUp
			public const int ViewModelIsPopUp = 34;
			// Attribute: SubMenuGroup
			public const int SubMenuGroup = 35;
			// Attribute: ExecuteFrameworkRuntimeAction
			public const int ExecuteFrameworkRuntimeAction = 36;
			// Attribute: DividerGroupTag
			public const int DividerGroupTag = 37;
			// Attribute: ShortcutKeyModifierAlt
			public const int ShortcutKeyModifierAlt = 38;
			// Attribute: ListPresentation
			public const int ListPresentation = 39;
			// Attribute: AutoSave
			public const int AutoSave = 40;
			// Attribute: SubMenuGroupSortKey
			public const int SubMenuGroupSortKey = 41;
			// Attribute: ShortcutKeyModifierShift
			public const int ShortcutKeyModifierShift = 42;
			// AssociationEnd: AbstractAction.Symbol
			public const int Symbol = 43;
			// AssociationEnd: AbstractAction.AccessGroups
			public const int AccessGroups = 44;
			// AssociationEnd: AbstractAction.BringUpReport
			public const int BringUpReport = 45;
			// AssociationEnd: AbstractAction.BringUpViewModel
			public const int BringUpViewModel = 46;
			// AssociationEnd: AbstractAction.ExecutedBy
			public const int ExecutedBy = 47;
			// AssociationEnd: AbstractAction.MenuGroup
			public const int MenuGroup = 48;
			// AssociationEnd: AbstractAction.OptOutAction
			public const int OptOutAction = 49;
			public const int Eco_MemberCount = 50;
		}
		[UmlElement(Id = "03edc974-5ce5-4053-b81a-708036623c83", Index = Eco_LoopbackIndices.ShortcutKeyModifierWindows)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public bool ShortcutKeyModifierWindows
		{
			get
			{
				return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ShortcutKeyModifierWindows,typeof(bool));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ShortcutKeyModifierWindows,value, "ShortcutKeyModifierWindows");
			}
		}
		[UmlElement(Id = "09119154-3bc8-454b-a371-aa02c36f8f16", Index = Eco_LoopbackIndices.CodeComment)]
		[GeneratedCode("ECO", "7.2.0.0")]
		[UmlTaggedValue("Eco.AllowNULL", "True")]
		public string CodeComment
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.CodeComment,typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.CodeComment,value, "CodeComment");
			}
		}
		[UmlElement(Id = "0ad1d6f5-a574-4aa1-85df-76f4d7df69d7", Index = Eco_LoopbackIndices.ShortcutKey)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string ShortcutKey
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ShortcutKey,typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ShortcutKey,value, "ShortcutKey");
			}
		}
		[UmlElement(Id = "14889211-d595-4298-9c7f-49490a286b5d", Index = Eco_LoopbackIndices.ExecuteExpression)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string ExecuteExpression
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ExecuteExpression,typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ExecuteExpression,value, "ExecuteExpression");
			}
		}
		[UmlElement(Id = "1dc7b52d-733c-468c-af18-ef3db100dcdc", Index = Eco_LoopbackIndices.AreYouSureCancelVerb)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string AreYouSureCancelVerb
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AreYouSureCancelVerb,typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AreYouSureCancelVerb,value, "AreYouSureCancelVerb");
			}
		}
		[UmlElement(Id = "2f9cc267-0fcc-4aa7-986c-99e08142a39c", Index = Eco_LoopbackIndices.Presentation)]
		[GeneratedCode("ECO", "7.2.0.0")]
		[UmlMetaAttribute("initialValue", "<Name>" ) ]
		public string Presentation
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Presentation,typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Presentation,value, "Presentation");
			}
		}
		[UmlElement(Id = "345cd842-3228-4fce-8b9d-d32d26b16522", Index = Eco_LoopbackIndices.ViewModelIsModal)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public bool ViewModelIsModal
		{
			get
			{
				return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ViewModelIsModal,typeof(bool));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ViewModelIsModal,value, "ViewModelIsModal");
			}
		}
		[UmlElement(Id = "34da9344-51cf-4727-8e3d-cbd34aac3424", Index = Eco_LoopbackIndices.AreYouSureExecuteVerb)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string AreYouSureExecuteVerb
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AreYouSureExecuteVerb,typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AreYouSureExecuteVerb,value, "AreYouSureExecuteVerb");
			}
		}
		[UmlElement(Id = "48975ab2-b9ba-4fa5-8f65-afe6883e349f")]
		[UmlMetaAttribute("isQuery", true)]
		[UmlTaggedValue("Eco.Body", "nb.OwningSpan.ActionsAreOptInNotOptOut->casetruefalse(\r\nnot self.optOutAction.SpanNestingBase->exists(inb|inb=nb)  -- When OptIn\r\n,\r\nself.optOutAction.SpanNestingBase->exists(inb|inb=nb)\r\n\r\n)"  )]
		[GeneratedCode("ECO", "7.2.0.0")]
		public bool IsOptOutForNestingBase(TelmeVan.SpanNestingBase nb)
		{
			System.Object retobj = AsIObject().Invoke("IsOptOutForNestingBase", new object[] {nb});
			return (bool)retobj;
		}
		[UmlElement(Id = "48a27254-963f-4a5a-8c8b-e8913a8f70cf", Index = Eco_LoopbackIndices.HintWhenEnabled)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string HintWhenEnabled
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.HintWhenEnabled,typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.HintWhenEnabled,value, "HintWhenEnabled");
			}
		}
		[UmlElement(Id = "54f385b6-cefe-4dc9-9739-9ce5f8c1c8b9", Index = Eco_LoopbackIndices.EnableExpression)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string EnableExpression
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.EnableExpression,typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.EnableExpression,value, "EnableExpression");
			}
		}
		[UmlElement(Id = "60b9ed8a-2fef-41ea-a8e2-10b5e13b92ea", Index = Eco_LoopbackIndices.SaveBeforeNavigate)]
		[GeneratedCode("ECO", "7.2.0.0")]
		[UmlTaggedValue("ModelLayer.DefaultValue", "False" ) ]
		public bool SaveBeforeNavigate
		{
			get
			{
				return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.SaveBeforeNavigate,typeof(bool));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.SaveBeforeNavigate,value, "SaveBeforeNavigate");
			}
		}
		[UmlElement(Id = "664931ce-9e59-4688-91b5-0779ff931d3f", Index = Eco_LoopbackIndices.ViewModelExecuteExpressionOnShow)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string ViewModelExecuteExpressionOnShow
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ViewModelExecuteExpressionOnShow,typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ViewModelExecuteExpressionOnShow,value, "ViewModelExecuteExpressionOnShow");
			}
		}
		[UmlElement(Id = "6a40e68d-09ec-4c6f-b82d-ef9454712505", Index = Eco_LoopbackIndices.DividerGroupTagSortKey)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string DividerGroupTagSortKey
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.DividerGroupTagSortKey,typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.DividerGroupTagSortKey,value, "DividerGroupTagSortKey");
			}
		}
		[UmlElement(Id = "77590c2c-5998-4542-908f-d50e3c05db14", Index = Eco_LoopbackIndices.AreYouSureQuestion)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string AreYouSureQuestion
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AreYouSureQuestion,typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AreYouSureQuestion,value, "AreYouSureQuestion");
			}
		}
		[UmlElement(Id = "81ac0bdb-bc0c-405c-8a4a-908f39556689", Index = Eco_LoopbackIndices.Id)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string Id
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Id,typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Id,value, "Id");
			}
		}
		[UmlElement(Id = "83491a13-fbb0-45da-8882-005d6775793f", Index = Eco_LoopbackIndices.EffectiveSortOrder)]
		[GeneratedCode("ECO", "7.2.0.0")]
		[UmlTaggedValue("persistence", "transient" ) ]
		[UmlTaggedValue("derived", "True" ) ]
		[UmlTaggedValue("Eco.DerivationOCL", "self.MenuGroup.SortKey+'-'+self.DividerGroupTag+'-'+self.DividerGroupTagSortKey+'-'+\r\nif self.Presentation='<Name>' then\r\n  self.Name\r\nelse\r\n  self.Presentation\r\nendif"  )]
		public string EffectiveSortOrder
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.EffectiveSortOrder,typeof(string));
			}
		}
		[UmlElement(Id = "877c116c-6761-4514-8dae-3c7c45caf836", Index = Eco_LoopbackIndices.ShortcutKeyModifierControl)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public bool ShortcutKeyModifierControl
		{
			get
			{
				return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ShortcutKeyModifierControl,typeof(bool));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ShortcutKeyModifierControl,value, "ShortcutKeyModifierControl");
			}
		}
		[UmlElement(Id = "87d8bbb4-e942-4151-bdeb-f01e55031b4f", Index = Eco_LoopbackIndices.ListPresentationTypedDetails)]
		[GeneratedCode("ECO", "7.2.0.0")]
		[UmlTaggedValue("derived", "True" ) ]
		[UmlTaggedValue("Eco.DerivationOCL", "-- overriden in derivation expressions\r\n''"  )]
		public string ListPresentationTypedDetails
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ListPresentationTypedDetails,typeof(string));
			}
		}
		[UmlElement(Id = "8ddd2e3f-8b66-4a83-990b-07e4caff6a01", Index = Eco_LoopbackIndices.PresentationInFind)]
		[GeneratedCode("ECO", "7.2.0.0")]
		[UmlTaggedValue("Eco.AllowNULL", "True" ) ]
		[UmlTaggedValue("Eco.DerivationOCL", "'Derived exp override'" ) ]
		[UmlTaggedValue("derived", "True" ) ]
		public string PresentationInFind
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PresentationInFind,typeof(string));
			}
		}
		[UmlElement(Id = "9517a9b0-0fac-4d54-9a5a-975eaab93118", Index = Eco_LoopbackIndices.HintWhenDisabled)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string HintWhenDisabled
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.HintWhenDisabled,typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.HintWhenDisabled,value, "HintWhenDisabled");
			}
		}
		[UmlElement(Id = "96ea55f7-53f0-4973-a047-f0d566ec30de", Index = Eco_LoopbackIndices.ViewModelModalOkEnableExpression)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string ViewModelModalOkEnableExpression
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ViewModelModalOkEnableExpression,typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ViewModelModalOkEnableExpression,value, "ViewModelModalOkEnableExpression");
			}
		}
		[UmlElement(Id = "a27524da-b41b-412a-a124-a49c327e3be0", Index = Eco_LoopbackIndices.ViewModelExecuteExpressionAfterModalOk)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string ViewModelExecuteExpressionAfterModalOk
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ViewModelExecuteExpressionAfterModalOk,typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ViewModelExecuteExpressionAfterModalOk,value, "ViewModelExecuteExpressionAfterModalOk");
			}
		}
		[UmlElement(Id = "b365d054-9bf7-4884-8368-250ea1f22cd9", Index = Eco_LoopbackIndices.ViewModelRootObjectExpression)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string ViewModelRootObjectExpression
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ViewModelRootObjectExpression,typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ViewModelRootObjectExpression,value, "ViewModelRootObjectExpression");
			}
		}
		[UmlElement(Id = "b54c112f-ccd1-4524-9258-b3619c86bda2", Index = Eco_LoopbackIndices.ViewModelIsPopUp)]
		[GeneratedCode("ECO", "7.2.0.0")]
		[UmlTaggedValue("ModelLayer.DefaultValue", "False" ) ]
		public bool ViewModelIsPopUp
		{
			get
			{
				return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ViewModelIsPopUp,typeof(bool));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ViewModelIsPopUp,value, "ViewModelIsPopUp");
			}
		}
		[UmlElement(Id = "b72cbb54-9f9c-4d0f-ba84-389f1f7c87fd")]
		[UmlTaggedValue("Eco.Body", "nb.OwningSpan.ActionsAreOptInNotOptOut->casetruefalse(\r\n\r\n\r\nif self.optOutAction.SpanNestingBase->exists(inb|inb=nb) then\r\n0\r\nelse\r\n  if nb.oclType=Span then\r\n let opt=OptOutActionInSpan.Create in\r\n (\r\n    opt.Span:=nb.safecast(Span);\r\n    opt.AbstractAction:=self\r\n  )\r\nelse\r\n let opt=OptOutActionInNesting.Create in\r\n (\r\n    opt.Nesting:=nb.safecast(Nesting);\r\n    opt.AbstractAction:=self\r\n  )\r\nendif;\r\n0\r\nendif\r\n\r\n,\r\n\r\nself.optOutAction->select(opt|opt.SpanNestingBase=nb)->collect(x|x.Delete);\r\n0\r\n\r\n)"  )]
		[GeneratedCode("ECO", "7.2.0.0")]
		public void OptInForNestingBase(TelmeVan.SpanNestingBase nb)
		{
			AsIObject().Invoke("OptInForNestingBase", new object[] {nb });
		}
		[UmlElement(Id = "bf6c8038-a74d-4f7e-8e41-8416a612c9b4", Index = Eco_LoopbackIndices.SubMenuGroup)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string SubMenuGroup
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.SubMenuGroup,typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.SubMenuGroup,value, "SubMenuGroup");
			}
		}
		[UmlElement(Id = "c8644a43-d753-464c-84f6-9a8d60ce08fb", Index = Eco_LoopbackIndices.ExecuteFrameworkRuntimeAction)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public TelmeVan.FrameworkRuntimeAction ExecuteFrameworkRuntimeAction
		{
			get
			{
				return (TelmeVan.FrameworkRuntimeAction)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ExecuteFrameworkRuntimeAction,typeof(TelmeVan.FrameworkRuntimeAction));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ExecuteFrameworkRuntimeAction,value, "ExecuteFrameworkRuntimeAction");
			}
		}
		[UmlElement(Id = "cfaa54e7-32ed-4e4a-923e-c3536f792d32", Index = Eco_LoopbackIndices.DividerGroupTag)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string DividerGroupTag
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.DividerGroupTag,typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.DividerGroupTag,value, "DividerGroupTag");
			}
		}
		[UmlElement(Id = "d8dbdacc-e4f7-4763-84fa-56ee2d774ead")]
		[UmlTaggedValue("Eco.Body", "nb.OwningSpan.ActionsAreOptInNotOptOut->casetruefalse(\r\n\r\nself.optOutAction->select(opt|opt.SpanNestingBase=nb)->collect(x|x.Delete);\r\n0\r\n\r\n\r\n,\r\n\r\nif self.optOutAction.SpanNestingBase->exists(inb|inb=nb) then\r\n0\r\nelse\r\n  if nb.oclType=Span then\r\n let opt=OptOutActionInSpan.Create in\r\n (\r\n    opt.Span:=nb.safecast(Span);\r\n    opt.AbstractAction:=self\r\n  )\r\nelse\r\n let opt=OptOutActionInNesting.Create in\r\n (\r\n    opt.Nesting:=nb.safecast(Nesting);\r\n    opt.AbstractAction:=self\r\n  )\r\nendif;\r\n0\r\nendif\r\n)"  )]
		[GeneratedCode("ECO", "7.2.0.0")]
		public void OptOutForNestingBase(TelmeVan.SpanNestingBase nb)
		{
			AsIObject().Invoke("OptOutForNestingBase", new object[] {nb });
		}
		[UmlElement(Id = "df60ae95-9874-4d7f-a984-539d539781d1", Index = Eco_LoopbackIndices.ShortcutKeyModifierAlt)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public bool ShortcutKeyModifierAlt
		{
			get
			{
				return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ShortcutKeyModifierAlt,typeof(bool));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ShortcutKeyModifierAlt,value, "ShortcutKeyModifierAlt");
			}
		}
		[UmlElement(Id = "ee38a134-09de-4e68-83b2-5bed67cd8c79", Index = Eco_LoopbackIndices.ListPresentation)]
		[GeneratedCode("ECO", "7.2.0.0")]
		[UmlTaggedValue("derived", "True" ) ]
		[UmlTaggedValue("Eco.DerivationOCL", "self.MenuGroup.SortKey+self.MenuGroup.Name+'-'+self.DividerGroupTag+'-'+self.DividerGroupTagSortKey+'-'+\r\nif self.Presentation='<Name>' then\r\n  self.Name\r\nelse\r\n  self.Presentation+' ['+self.Name+']'\r\nendif"  )]
		public string ListPresentation
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ListPresentation,typeof(string));
			}
		}
		[UmlElement(Id = "efe37f5b-10bd-41e3-a221-5ba54b170d08", Index = Eco_LoopbackIndices.AutoSave)]
		[GeneratedCode("ECO", "7.2.0.0")]
		[UmlTaggedValue("ModelLayer.DefaultValue", "False" ) ]
		public bool AutoSave
		{
			get
			{
				return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AutoSave,typeof(bool));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AutoSave,value, "AutoSave");
			}
		}
		[UmlElement(Id = "f8c51366-3acb-428c-b482-a23e11133327", Index = Eco_LoopbackIndices.SubMenuGroupSortKey)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string SubMenuGroupSortKey
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.SubMenuGroupSortKey,typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.SubMenuGroupSortKey,value, "SubMenuGroupSortKey");
			}
		}
		[UmlElement(Id = "fc69da78-1291-48c4-9b16-4e1cbe838244", Index = Eco_LoopbackIndices.ShortcutKeyModifierShift)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public bool ShortcutKeyModifierShift
		{
			get
			{
				return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ShortcutKeyModifierShift,typeof(bool));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ShortcutKeyModifierShift,value, "ShortcutKeyModifierShift");
			}
		}
		[UmlElement("AssociationEnd", Id = "2127f1ad-4009-4f9f-9e9a-364933f6ccda", Index = Eco_LoopbackIndices.Symbol)]
		[GeneratedCode("ECO", "7.2.0.0")]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SymbolSymbolAbstractActionAbstractAction),Index=0) ]
		[UmlMetaAttribute("multiplicity", "0..1" ) ]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning" ) ]
		public TelmeVan.Symbol Symbol
		{
			get
			{
				return (TelmeVan.Symbol)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Symbol,typeof(TelmeVan.Symbol));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Symbol,value, "Symbol");
			}
		}
		[UmlElement("AssociationEnd", Id = "4f9de435-cf6a-414c-9e63-a21118bd96b6", Index = Eco_LoopbackIndices.AccessGroups)]
		[GeneratedCode("ECO", "7.2.0.0")]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AccessGroupAccessGroupsAbstractActionAbstractActions),Index=0) ]
		[UmlMetaAttribute("multiplicity", "0..*" ) ]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning" ) ]
		public Eco.ObjectImplementation.IEcoList<TelmeVan.AccessGroup> AccessGroups
		{
			get
			{
				return (Eco.ObjectImplementation.IEcoList<TelmeVan.AccessGroup>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AccessGroups,typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.AccessGroup>));
			}
		}
		[UmlElement("AssociationEnd", Id = "528876ed-891c-43e7-a0df-39099c9c432d", Index = Eco_LoopbackIndices.BringUpReport)]
		[GeneratedCode("ECO", "7.2.0.0")]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ReportBringUpReportAbstractActionShownByActions),Index=0) ]
		[UmlMetaAttribute("multiplicity", "0..1" ) ]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning" ) ]
		public TelmeVan.Report BringUpReport
		{
			get
			{
				return (TelmeVan.Report)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.BringUpReport,typeof(TelmeVan.Report));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.BringUpReport,value, "BringUpReport");
			}
		}
		[UmlElement("AssociationEnd", Id = "66ccff2d-1b5f-4f08-b161-532556320947", Index = Eco_LoopbackIndices.BringUpViewModel)]
		[GeneratedCode("ECO", "7.2.0.0")]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanBringUpViewModelAbstractActionShowByActions),Index=0) ]
		[UmlMetaAttribute("multiplicity", "0..1" ) ]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning" ) ]
		public TelmeVan.Span BringUpViewModel
		{
			get
			{
				return (TelmeVan.Span)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.BringUpViewModel,typeof(TelmeVan.Span));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.BringUpViewModel,value, "BringUpViewModel");
			}
		}
		[UmlElement("AssociationEnd", Id = "9bc3d1af-44bf-450c-ae4a-b7c98b6aa491", Index = Eco_LoopbackIndices.ExecutedBy)]
		[GeneratedCode("ECO", "7.2.0.0")]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnExecutedByAbstractActionActionToExecute),Index=1) ]
		[UmlMetaAttribute("multiplicity", "0..*" ) ]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning" ) ]
		public Eco.ObjectImplementation.IEcoList<TelmeVan.Column> ExecutedBy
		{
			get
			{
				return (Eco.ObjectImplementation.IEcoList<TelmeVan.Column>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ExecutedBy,typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.Column>));
			}
		}
		[UmlElement("AssociationEnd", Id = "c8cbc865-c95d-4e61-9d5b-ed84b4092796", Index = Eco_LoopbackIndices.MenuGroup)]
		[GeneratedCode("ECO", "7.2.0.0")]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AbstractActionAbstractActionMenuGroupMenuGroup),Index=0) ]
		[UmlMetaAttribute("multiplicity", "0..1" ) ]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning" ) ]
		public TelmeVan.MenuGroup MenuGroup
		{
			get
			{
				return (TelmeVan.MenuGroup)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.MenuGroup,typeof(TelmeVan.MenuGroup));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.MenuGroup,value, "MenuGroup");
			}
		}
		[UmlElement("AssociationEnd", Id = "d7d93dfc-76da-43d8-b329-758e5f5ba7bc", Index = Eco_LoopbackIndices.OptOutAction)]
		[GeneratedCode("ECO", "7.2.0.0")]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.OptOutActionOptOutActionAbstractActionAbstractAction),Index=1) ]
		[UmlMetaAttribute("multiplicity", "0..*" ) ]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning" ) ]
		public Eco.ObjectImplementation.IEcoList<TelmeVan.OptOutAction> OptOutAction
		{
			get
			{
				return (Eco.ObjectImplementation.IEcoList<TelmeVan.OptOutAction>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.OptOutAction,typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.OptOutAction>));
			}
		}
	}
}
