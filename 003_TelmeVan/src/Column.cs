namespace TelmeVan;

using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using Eco.ModelLayer;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.Persistence.Configuration;
using Eco.Services;
using Eco.UmlCodeAttributes;
using Eco.UmlRt;

[UmlElement(Id = "{e935aee6-bde8-40df-889b-a89fc24a8cff}")]
[Preserve]
[Checksum(-653782912)]
public class Column : ModelElement, ISingleLinkCatcher
{
	private IClassifier _VeryTemporaryInfoAboutResultTypeFromLastErrorCheck;

	public static bool SpanIsLoadingFromFileSoNoDesignerSideEffects;

	public string GetRuntimeNameWithoutNationalChars()
	{
		return Common.MapCharacters(RuntimeName, IdentifierCharacterMode.MapNationalChars);
	}

	public string GetUniqueColumnName(object ownerofnewcolumn, string suggestedName)
	{
		IEcoList<Column> eco = null;
		if (ownerofnewcolumn is Span span)
		{
			eco = span.OwnedColumns;
		}
		if (ownerofnewcolumn is Nesting nesting)
		{
			eco = nesting.OwnedColumns;
		}
		if (eco != null)
		{
			if (eco.Where(n => n.Name == suggestedName && n != this).Count() == 0)
			{
				return suggestedName;
			}
			int i;
			for (i = 2; eco.Where(n => n.Name == suggestedName + i).Count() > 0; i++)
			{
			}
			return suggestedName + i;
		}
		return suggestedName;
	}

	public override void LateUniqify()
	{
		ModelElement owner = GetOwner();
		if (owner != null)
		{
			string text = base.Name;
			base.Name += "_TempUnlikelyNameToAvoidClashWithSelf";
			base.Name = GetUniqueColumnName(owner, text);
		}
	}

	public IClassifier VeryTemporaryInfoAboutResultTypeFromLastErrorCheck
	{
		get => _VeryTemporaryInfoAboutResultTypeFromLastErrorCheck;
		set
		{
			if (_VeryTemporaryInfoAboutResultTypeFromLastErrorCheck != value)
			{
				_VeryTemporaryInfoAboutResultTypeFromLastErrorCheck = value;
				if (value != null)
				{
                    TempTypeForSubsNotPersist = value.Name;
				}
			}
		}
	}

	public bool IsSingleLinkReference()
	{
		string tempTypeForSubsNotPersist = TempTypeForSubsNotPersist;
		if (ReferedNesting != null && VeryTemporaryInfoAboutResultTypeFromLastErrorCheck != null && VeryTemporaryInfoAboutResultTypeFromLastErrorCheck.ClassifierType != ClassifierType.Collection)
		{
			return true;
		}
		return false;
	}

	public bool IsColumnRenderedAsGridCell()
	{
		if (OwningNesting != null && OwningNesting.ReferedByColumn != null && OwningNesting.ReferedByColumn.VeryTemporaryInfoAboutResultTypeFromLastErrorCheck is ICollectionType)
		{
			return ReferedNesting == null && !IsAction && PlacingContainer == null;
		}
		return false;
	}

	public bool IsColumnGridAction()
	{
		if (OwningNesting != null && OwningNesting.ReferedByColumn != null && OwningNesting.ReferedByColumn.VeryTemporaryInfoAboutResultTypeFromLastErrorCheck is ICollectionType)
		{
			return ReferedNesting == null && IsAction;
		}
		return false;
	}

	public bool IsColumnHangingInUnConnectedNesting()
	{
		if (OwningNesting != null && OwningNesting.ReferedByColumn == null)
		{
			return true;
		}
		return false;
	}

	public Class GetContextClass()
	{
		if (OwningNesting != null)
		{
			return OwningNesting.Class;
		}
		if (Span != null)
		{
			return Span.Class;
		}
		return null;
	}

	public int InteractionRectXPos
	{
		get
		{
			int num = XPos;
			if (!string.IsNullOrEmpty(PresentationString) && ReferedNesting == null && !IsAction && !IsGroupBox)
			{
				num -= Math.Max(0, PresentationStringColSpan);
			}
			return Math.Max(0, num);
		}
		set
		{
			int num = value;
			if (!string.IsNullOrEmpty(PresentationString) && ReferedNesting == null && !IsAction && !IsGroupBox)
			{
				num += Math.Max(0, PresentationStringColSpan);
			}
			XPos = num;
		}
	}

	public int InteractionRectXCount
	{
		get
		{
			int num = XPos - InteractionRectXPos + ColSpan;
			return num;
		}
	}

	public int InteractionRectYPos
	{
		get
		{
			return Math.Max(0, YPos);
		}
		set
		{
			YPos = value;
		}
	}

	public int InteractionRectYCount
	{
		get
		{
			return RowSpan;
		}
	}

	public int SortCritXY()
	{
		int num = (YPos + 1) * 1000 + XPos * 2;
		if (UsedForPickedListFromColumns.Count > 0)
		{
			num = UsedForPickedListFromColumns[0].SortCritXY() + 1;
		}
		return num;
	}

	public int SortCritYX()
	{
		int num = (XPos + 1) * 1000 + YPos * 2;
		if (UsedForPickedListFromColumns.Count > 0)
		{
			num = UsedForPickedListFromColumns[0].SortCritYX() + 1;
		}
		return num;
	}

	public string SortCritAlpha()
	{
		string text = base.Name;
		if (UsedForPickedListFromColumns.Count > 0)
		{
			text = UsedForPickedListFromColumns[0].SortCritAlpha() + "_XXX";
		}
		return text;
	}

	[UmlElement(Id = "52fcdb70-925e-4d46-95e6-25b2976a4fe0")]
	public bool IsPSExpression()
	{
		if (!string.IsNullOrEmpty(base.Name) && base.Name.ToLower().StartsWith("psexpression_"))
		{
			return true;
		}
		return false;
	}

	public void SingleLinkModified(IAssociationEnd ae, IEcoObject oldValue, IEcoObject newValue)
	{
		if (SpanIsLoadingFromFileSoNoDesignerSideEffects)
		{
			return;
		}
		if (ae.Name == "GroupBox")
		{
			Column oldGroupBox = null;
			if (oldValue != null && oldValue.AsIObject() != null)
			{
				oldGroupBox = oldValue.AsIObject().AsObject as Column;
			}
			Column newGroupBox = null;
			if (newValue != null && newValue.AsIObject() != null)
			{
				newGroupBox = newValue.AsIObject().AsObject as Column;
			}
			if ((object)newGroupBox != (object)oldGroupBox)
			{
				if (newGroupBox != null && oldGroupBox == null)
				{
					if (XPos >= newGroupBox.XPos)
					{
						XPos -= newGroupBox.XPos;
					}
					if (YPos >= newGroupBox.YPos)
					{
						YPos -= newGroupBox.YPos;
					}
				}
				else if (newGroupBox == null && oldGroupBox != null)
				{
					XPos += oldGroupBox.XPos;
					YPos += oldGroupBox.YPos;
				}
			}
		}
	}

	[UmlElement(Id = "1950d4c0-3cc6-45b2-a0ad-2a6ca0055bd8")]
	public void BringUpOclEditor()
	{
		this.AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().BringUpOCLEditorForViewModelColumnMainExp(this);
	}

	[UmlElement(Id = "ec58059b-0326-4829-88b0-5700cf9b8f4a")]
	[UmlMetaAttribute("isQuery", true)]
	public string GetSuggestedNameBasedOnExpression()
	{
		string text = base.Name;
		if (!string.IsNullOrEmpty(Expression))
		{
			text = Expression;
			int num = text.IndexOf("->");
			if (num != -1)
			{
				text = text.Substring(0, num);
			}
			string[] array = text.Split('.');
			if (array.Length > 1)
			{
				if (array.Length > 2)
				{
					text = array[array.Length - 2] + "_" + array[array.Length - 1];
				}
				else
				{
					text = array[array.Length - 1];
					if (text.Contains("allinstances"))
					{
						text = "All" + array[0];
					}
				}
			}
		}
		text = text.Replace("'", "").Replace(".", "");
		return text;
	}

	private void CheckOnGroupboxExpansion()
	{
		if (GroupBox != null)
		{
			GroupBox.EnsureGroupBoxIsBigEnough();
		}
	}

	public bool IsListView()
	{
		return GetTaggedValueBool("ListView");
	}

	public void UpdateSpanNestingOwnerTo(SpanNestingBase newSpanNestingBase)
	{
		if ((object)SpanNestingBase == (object)newSpanNestingBase)
		{
			return;
		}
		if (SpanNestingBase is Span oldSpan)
		{
			oldSpan.OwnedColumns.Remove(this);
		}
		else if (SpanNestingBase is Nesting oldNesting)
		{
			oldNesting.OwnedColumns.Remove(this);
		}
		if (newSpanNestingBase is Span newSpan)
		{
			newSpan.OwnedColumns.Add(this);
		}
		else if (newSpanNestingBase is Nesting newNesting)
		{
			newNesting.OwnedColumns.Add(this);
		}
	}

	[UmlElement(Id = "2bde76ed-dfa6-4ef3-b2ca-99590eba9eea")]
	public void ShowPickStyle()
	{
		this.AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().ShowPickStyle(this);
	}

	public override void Renamed(string oldName)
	{
		base.Renamed(oldName);
		foreach (TransientSubCol transientSubCol in TransientSubCols)
		{
			if (transientSubCol.UsedColumn != null && !string.IsNullOrEmpty(transientSubCol.UsedColumn.Name) && transientSubCol.UsedColumn.Name.StartsWith(oldName))
			{
				transientSubCol.UsedColumn.Name = transientSubCol.UsedColumn.Name.Replace(oldName, base.Name);
			}
		}
	}

	public override string GetSearchRepCol(int col)
	{
		switch (col)
		{
		case 1:
			return GetOwner()?.Name;
		case 2:
			return base.Name;
		default:
			return base.GetSearchRepCol(col);
		}
	}

	public List<string> GetListOfPositionStrings()
	{
		List<string> list = new List<string>();
		if (!IsColumnRenderedAsGridCell() && !IsColumnHangingInUnConnectedNesting() && !IsSingleLinkReference() && (!IsAction || ActionRenderedBy == null) && !IsColumnGridAction() && !NotVisible && PlacingContainer == null)
		{
			for (int i = 0; i < Math.Max(1, ColSpan); i++)
			{
				for (int j = 0; j < Math.Max(1, RowSpan); j++)
				{
					string item = $"x:{XPos + i},y:{YPos + j}" + ((GroupBox != null && GroupBox.IsGroupBox) ? GroupBox.Name : "");
					list.Add(item);
				}
			}
		}
		return list;
	}

	[GeneratedCode("ECO", "7.2.0.0")]
	public Column(IEcoServiceProvider serviceProvider) : base(serviceProvider)
	{
		try
		{
			ObjectCreated();
		}
		catch (Exception)
		{
			Deinitialize(serviceProvider);
			throw;
		}
	}

	[GeneratedCode("ECO", "7.2.0.0")]
	public Column(IContent content) : base(content)
	{
	}

	[GeneratedCode("ECO", "7.2.0.0")]
	public Column()
	{
		eco_Content = new EcoOfflineValues();
		ObjectCreated();
	}

	private void ObjectCreated()
	{
		id = Guid.NewGuid().ToString();
	}

	[GeneratedCode("ECO", "7.2.0.0")]
	public override void set_MemberByIndex(int index, object value)
	{
		switch (index)
		{
		case Eco_LoopbackIndices.RowSpan:
			RowSpan = (int)value;
			break;
		case Eco_LoopbackIndices.XPos:
			XPos = (int)value;
			break;
		case Eco_LoopbackIndices.CanHaveMountedViewModel:
			CanHaveMountedViewModel = (bool)value;
			break;
		case Eco_LoopbackIndices.YPos:
			YPos = (int)value;
			break;
		case Eco_LoopbackIndices.IconRenderAfterOrBefore:
			IconRenderAfterOrBefore = (bool)value;
			break;
		case Eco_LoopbackIndices.ColSpan:
			ColSpan = (int)value;
			break;
		case Eco_LoopbackIndices.IncludeHereTag:
			IncludeHereTag = (bool)value;
			break;
		case Eco_LoopbackIndices.SpanNestingBase:
			SpanNestingBase = (SpanNestingBase)value;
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
		case Eco_LoopbackIndices.RowSpan:
			return RowSpan;
		case Eco_LoopbackIndices.XPos:
			return XPos;
		case Eco_LoopbackIndices.YPos:
			return YPos;
		case Eco_LoopbackIndices.ColSpan:
			return ColSpan;
		default:
			return base.get_MemberByIndex(index);
		}
	}

	[UmlElement(Id = "{6be38d8d-06cb-4e5d-8c97-59720486c674}", Index = Eco_LoopbackIndices.IsAction)]
	[GeneratedCode("ECO", "7.2.0.0")]
	public bool IsAction
	{
		get => (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.IsAction, typeof(bool));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.IsAction, value, "IsAction");
	}

	[UmlElement(Id = "{b51c2a2e-9eb4-4747-8fe7-b05cd8cf75fb}", Index = Eco_LoopbackIndices.Expression)]
	[UmlTaggedValue("Eco.Length", "-1")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public string Expression
	{
		get => (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Expression, typeof(string));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Expression, value, "Expression");
	}

	[UmlElement(Id = "060b7d93-2626-4efc-828f-45aaee82e0a4", Index = Eco_LoopbackIndices.PresentationStringColSpan)]
	[UmlMetaAttribute("initialValue", "1")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public int PresentationStringColSpan
	{
		get => (int)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PresentationStringColSpan, typeof(int));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PresentationStringColSpan, value, "PresentationStringColSpan");
	}

	[UmlTaggedValue("Eco.AllowNULL", "True")]
	[UmlElement(Id = "0623d1a1-d3f2-4902-8fcf-f4529abb3af8", Index = Eco_LoopbackIndices.SorterWhenConsideringGroupBox)]
	[UmlTaggedValue("derived", "True")]
	[UmlTaggedValue("Eco.DerivationOCL", "if self.UsedForPickedListFromColumns->notempty then\r\n  self.UsedForPickedListFromColumns->first.SorterWhenConsideringGroupBox+'_pick'\r\nelse\r\n  if self.GroupBox<>self then\r\n   self.GroupBox.SorterWhenConsideringGroupBox+'_'\r\n  else\r\n    ''   --avoid stack overflow when adding yourself to yourself\r\n   endif+\r\n  if self.PlacingContainer->notempty then\r\n    self.PlacingContainer.Columns.IndexOf(self)\r\n  else\r\n    if self.OwningNesting->notempty then\r\n      self.OwningNesting.OwnedColumns.IndexOf(self)\r\n    else\r\n      self.Span.OwnedColumns.IndexOf(self)\r\n    endif\r\n   endif\r\n  .asstring.PadLeft(3,'0'.tochararray.at0(0))\r\nendif")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public string SorterWhenConsideringGroupBox
	{
		get => (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.SorterWhenConsideringGroupBox, typeof(string));
	}

	[UmlTaggedValue("Eco.AllowNULL", "True")]
	[UmlElement(Id = "0a38fd6a-f3a0-49a5-811e-750e2774d6f6", Index = Eco_LoopbackIndices.StyleDesign)]
	[UmlTaggedValue("ModelLayer.DefaultValue", "")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public string StyleDesign
	{
		get => (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.StyleDesign, typeof(string));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.StyleDesign, value, "StyleDesign");
	}

	[UmlElement(Id = "0d13e98a-f1c3-4328-96f2-c8b8c39d3f13", Index = Eco_LoopbackIndices.PCMarginTop)]
	[UmlTaggedValue("ModelLayer.DefaultValue", "")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public int? PCMarginTop
	{
		get => (int?)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PCMarginTop, typeof(int?));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PCMarginTop, value, "PCMarginTop");
	}

	[UmlElement(Id = "0d16e23d-e762-4137-93b7-e7aca9da087d", Index = Eco_LoopbackIndices.IsStatic)]
	[GeneratedCode("ECO", "7.2.0.0")]
	public bool IsStatic
	{
		get => (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.IsStatic, typeof(bool));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.IsStatic, value, "IsStatic");
	}

	[UmlElement(Id = "0dd62423-f3f9-4aba-b25f-006c2ef404bb", Index = Eco_LoopbackIndices.IsImageLike)]
	[UmlTaggedValue("Eco.DerivationOCL", "(self.GetTaggedValue( 'Eco.BlobType' ).tolower='image')  -- binary\r\nor \r\n(self.GetTaggedValue( 'Eco.BlobType' ).tolower='xamlsymbol') -- text data\r\nor\r\n(self.GetTaggedValue( 'Eco.BlobType' ).tolower='svg')  -- svg as text data \r\nor\r\n(self.GetTaggedValue( 'DataIsImageUrl' ).tolower='true') -- string to static\r\n")]
	[UmlTaggedValue("derived", "True")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public bool IsImageLike
	{
		get => (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.IsImageLike, typeof(bool));
	}

	[UmlElement(Id = "107ff4e1-bdd5-4bb5-98f8-040666cddd97", Index = Eco_LoopbackIndices.ExpressionForVisible)]
	[UmlTaggedValue("Eco.Length", "-1")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public string ExpressionForVisible
	{
		get => (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ExpressionForVisible, typeof(string));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ExpressionForVisible, value, "ExpressionForVisible");
	}

	[UmlElement(Id = "108aa2ec-600e-476a-974c-3be61a943742", Index = Eco_LoopbackIndices.RowSpan)]
	[UmlMetaAttribute("initialValue", "1")]
	[UmlTaggedValue("Eco.HasUserCode", "True")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public int RowSpan
	{
		get => (int)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.RowSpan, typeof(int));
		set
		{
			int oldValue = RowSpan;
			eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.RowSpan, value, "RowSpan");
			RowSpanChanged(oldValue, value, value);
		}
	}

	[UmlElement(Id = "16810000-dfa9-41e9-b328-e1e83eb89e4b", Index = Eco_LoopbackIndices.PCMarginRight)]
	[UmlTaggedValue("ModelLayer.DefaultValue", "")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public int? PCMarginRight
	{
		get => (int?)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PCMarginRight, typeof(int?));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PCMarginRight, value, "PCMarginRight");
	}

	[UmlElement(Id = "17e4ae75-2e25-459b-815e-8163ed23432a", Index = Eco_LoopbackIndices.PCMinSizeSecondary)]
	[UmlTaggedValue("ModelLayer.DefaultValue", "")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public int? PCMinSizeSecondary
	{
		get => (int?)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PCMinSizeSecondary, typeof(int?));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PCMinSizeSecondary, value, "PCMinSizeSecondary");
	}

	[UmlElement(Id = "1ae26ef1-9dd3-42ac-b04a-9a085fb7bae5", Index = Eco_LoopbackIndices.CanHaveMountedViewModelDoNotPersist)]
	[UmlTaggedValue("DoNotPersist", "true")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public bool CanHaveMountedViewModelDoNotPersist
	{
		get => (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.CanHaveMountedViewModelDoNotPersist, typeof(bool));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.CanHaveMountedViewModelDoNotPersist, value, "CanHaveMountedViewModelDoNotPersist");
	}

	[UmlElement(Id = "1c0d4420-6f17-45c9-8e24-e918f24f8535", Index = Eco_LoopbackIndices.XPos)]
	[UmlMetaAttribute("initialValue", "1")]
	[UmlTaggedValue("Eco.HasUserCode", "True")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public int XPos
	{
		get => (int)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.XPos, typeof(int));
		set
		{
			int oldValue = XPos;
			eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.XPos, value, "XPos");
			XPosChanged(oldValue, value, value);
		}
	}

	[UmlElement(Id = "1fdac834-3aee-45a6-b6a2-9daac4d501eb", Index = Eco_LoopbackIndices.PCMinSize)]
	[UmlTaggedValue("ModelLayer.DefaultValue", "")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public int? PCMinSize
	{
		get => (int?)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PCMinSize, typeof(int?));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PCMinSize, value, "PCMinSize");
	}

	[UmlElement(Id = "24a19fe1-7238-4b5c-a406-f8669e59698f", Index = Eco_LoopbackIndices.ActionPeriodicityMillisec)]
	[UmlMetaAttribute("initialValue", "-1")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public int ActionPeriodicityMillisec
	{
		get => (int)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ActionPeriodicityMillisec, typeof(int));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ActionPeriodicityMillisec, value, "ActionPeriodicityMillisec");
	}

	[UmlElement(Id = "30640bd5-701b-4a6c-8fdf-e05dbe67cca6", Index = Eco_LoopbackIndices.CanHaveMountedViewModel)]
	[UmlTaggedValue("Eco.DerivedSettable", "True")]
	[UmlTaggedValue("persistence", "transient")]
	[UmlTaggedValue("derived", "True")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public bool CanHaveMountedViewModel
	{
		get => (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.CanHaveMountedViewModel, typeof(bool));
		set => CanHaveMountedViewModelReverseDeriving(value);
	}

	[UmlElement(Id = "36db491a-fbe5-4974-9f8e-022cc95c6c4d", Index = Eco_LoopbackIndices.NotVisible)]
	[UmlMetaAttribute("initialValue", "false")]
	[UmlTaggedValue("ModelLayer.DefaultValue", "False")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public bool NotVisible
	{
		get => (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.NotVisible, typeof(bool));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.NotVisible, value, "NotVisible");
	}

	[UmlElement(Id = "4383868f-7e75-46cf-bd11-8711b768b3cb", Index = Eco_LoopbackIndices.HideDueToSubColumn)]
	[UmlTaggedValue("derived", "True")]
	[UmlTaggedValue("Eco.DerivationOCL", "(self.SpanNestingBase.OwningSpan.UseSubColumnCreationEnsurer>-1)->casetruefalse(self.AsTransientSubCol->notempty,self.AsTransientSubCol->notempty) -- the UseSubColumnCreationEnsurer creates TransientSubCols")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public bool HideDueToSubColumn
	{
		get => (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.HideDueToSubColumn, typeof(bool));
	}

	[UmlTaggedValue("Eco.AllowNULL", "True")]
	[UmlElement(Id = "4477968f-66c9-48d9-96e5-e423f671a097", Index = Eco_LoopbackIndices.NameWithGroupBoxInfo)]
	[UmlTaggedValue("derived", "True")]
	[UmlTaggedValue("Eco.DerivationOCL", "self.Name")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public string NameWithGroupBoxInfo
	{
		get => (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.NameWithGroupBoxInfo, typeof(string));
	}

	[UmlElement(Id = "52e6826e-c22c-499c-8f2d-7d9e9a1aa35d", Index = Eco_LoopbackIndices.ColSpanWhenInGrid)]
	[UmlMetaAttribute("initialValue", "1")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public int ColSpanWhenInGrid
	{
		get => (int)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ColSpanWhenInGrid, typeof(int));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ColSpanWhenInGrid, value, "ColSpanWhenInGrid");
	}

	[UmlElement(Id = "54662223-1662-47f0-82b6-56159c089c03", Index = Eco_LoopbackIndices.StyleRef)]
	[GeneratedCode("ECO", "7.2.0.0")]
	public string StyleRef
	{
		get => (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.StyleRef, typeof(string));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.StyleRef, value, "StyleRef");
	}

	[UmlElement(Id = "5d2a2ea5-dcd1-4218-bf4d-48239c607f13", Index = Eco_LoopbackIndices.YPos)]
	[UmlTaggedValue("Eco.HasUserCode", "True")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public int YPos
	{
		get => (int)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.YPos, typeof(int));
		set
		{
			int oldValue = YPos;
			eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.YPos, value, "YPos");
			YPosChanged(oldValue, value, value);
		}
	}

	[UmlElement(Id = "60fb34e6-0a7c-4111-83fa-6770ec1ba6a2")]
	[UmlTaggedValue("Eco.Body", "(self.PlacingContainer.GetOwningSpanNestingBase<>self.SpanNestingBase).whentrue(self.PlacingContainer:=PlacingContainer.nullValue)")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public void DoNullOutPlacingContainerIfWrongOwner()
	{
		this.AsIObject().Invoke("DoNullOutPlacingContainerIfWrongOwner", new object[0]);
	}

	[UmlElement(Id = "66ce636c-4078-4d33-9f7b-f52c19cac023", Index = Eco_LoopbackIndices.VisibleFollowsEnable)]
	[UmlTaggedValue("ModelLayer.DefaultValue", "False")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public bool VisibleFollowsEnable
	{
		get => (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.VisibleFollowsEnable, typeof(bool));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.VisibleFollowsEnable, value, "VisibleFollowsEnable");
	}

	[UmlElement(Id = "6b9c7e51-b1bd-4ff3-9e59-e5f13ba5bfad", Index = Eco_LoopbackIndices.DerivedName)]
	[UmlTaggedValue("persistence", "transient")]
	[UmlTaggedValue("derived", "True")]
	[UmlTaggedValue("Eco.DerivationOCL", "(self.Span.Name.asstring+self.OwningNesting.Name.asstring+' '+self.Name.asstring+' : '+self.Expression)")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public string DerivedName
	{
		get => (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.DerivedName, typeof(string));
	}

	[UmlElement(Id = "6c1210fb-a4dd-4a8b-ae66-d1865b406e24", Index = Eco_LoopbackIndices.PresentationString)]
	[UmlMetaAttribute("initialValue", "<Name>")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public string PresentationString
	{
		get => (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PresentationString, typeof(string));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PresentationString, value, "PresentationString");
	}

	[UmlElement(Id = "6d8d39a8-c7fe-45e5-9984-7fd0f6ecfb69", Index = Eco_LoopbackIndices.IconRenderAfterOrBefore)]
	[UmlTaggedValue("derived", "True")]
	[UmlTaggedValue("persistence", "transient")]
	[UmlTaggedValue("Eco.DerivedSettable", "True")]
	[UmlTaggedValue("Eco.DerivationOCL", "self.GetTaggedValue( 'IconPosition' )='after'")]
	[UmlTaggedValue("Eco.DerivationOCLSet", "self.SetTaggedValue( 'IconPosition', self.IconRenderAfterOrBefore.casetruefalse('before','after'))")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public bool IconRenderAfterOrBefore
	{
		get => (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.IconRenderAfterOrBefore, typeof(bool));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.IconRenderAfterOrBefore, value, "IconRenderAfterOrBefore");
	}

	[UmlElement(Id = "6e344231-59a6-4b55-84d8-9a7cef37888a", Index = Eco_LoopbackIndices.PCIndex)]
	[UmlTaggedValue("ModelLayer.DefaultValue", "")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public int? PCIndex
	{
		get => (int?)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PCIndex, typeof(int?));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PCIndex, value, "PCIndex");
	}

	[UmlElement(Id = "6e41b13c-5ddf-4ff4-9e66-f9c590471029", Index = Eco_LoopbackIndices.NullRowMode)]
	[GeneratedCode("ECO", "7.2.0.0")]
	public SpanColNullRowModeEnum NullRowMode
	{
		get => (SpanColNullRowModeEnum)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.NullRowMode, typeof(SpanColNullRowModeEnum));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.NullRowMode, value, "NullRowMode");
	}

	[UmlElement(Id = "83eb58dd-6920-49d8-bd7f-574c029d527f", Index = Eco_LoopbackIndices.PCMaxSizeSecondary)]
	[UmlTaggedValue("ModelLayer.DefaultValue", "")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public int? PCMaxSizeSecondary
	{
		get => (int?)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PCMaxSizeSecondary, typeof(int?));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PCMaxSizeSecondary, value, "PCMaxSizeSecondary");
	}

	[UmlTaggedValue("Eco.AllowNULL", "True")]
	[UmlElement(Id = "8a1c755d-95c6-4332-9c3e-3627020c4137", Index = Eco_LoopbackIndices.IconCharValue)]
	[UmlTaggedValue("derived", "True")]
	[UmlTaggedValue("Eco.DerivationOCL", "self.GetIconCharValueFromIconNameInTV()")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public string IconCharValue
	{
		get => (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.IconCharValue, typeof(string));
	}

	[UmlElement(Id = "8c40b3b6-c673-4d91-82ab-6d1f6e3e5843", Index = Eco_LoopbackIndices.CanHaveXYPos)]
	[UmlTaggedValue("derived", "True")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public bool CanHaveXYPos
	{
		get => (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.CanHaveXYPos, typeof(bool));
	}

	[UmlElement(Id = "90a54a63-63d9-4c19-b295-62adf2128c86", Index = Eco_LoopbackIndices.CanHaveGridColPos)]
	[UmlTaggedValue("derived", "True")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public bool CanHaveGridColPos
	{
		get => (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.CanHaveGridColPos, typeof(bool));
	}

	[UmlElement(Id = "954bad1f-c971-4cb2-82db-d541f9109b0b", Index = Eco_LoopbackIndices.id)]
	[GeneratedCode("ECO", "7.2.0.0")]
	public string id
	{
		get => (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.id, typeof(string));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.id, value, "id");
	}

	[UmlElement(Id = "95ebd0ee-7307-4a76-a03b-c4a0d8224124", Index = Eco_LoopbackIndices.ExpressionForReadOnly)]
	[UmlTaggedValue("Eco.Length", "-1")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public string ExpressionForReadOnly
	{
		get => (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ExpressionForReadOnly, typeof(string));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ExpressionForReadOnly, value, "ExpressionForReadOnly");
	}

	[UmlElement(Id = "9ef705d2-58f6-4405-930f-33106d4f3323", Index = Eco_LoopbackIndices.DerivedNameWithPadding)]
	[UmlTaggedValue("persistence", "transient")]
	[UmlTaggedValue("derived", "True")]
	[UmlTaggedValue("Eco.DerivationOCL", "''.Pad(self.OwningNesting.Level, ' ')+self.DerivedName")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public string DerivedNameWithPadding
	{
		get => (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.DerivedNameWithPadding, typeof(string));
	}

	[UmlElement(Id = "a9deaa49-1d41-4c9e-a86b-eb7a34d7d62c", Index = Eco_LoopbackIndices.PCMarginLeft)]
	[UmlTaggedValue("ModelLayer.DefaultValue", "")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public int? PCMarginLeft
	{
		get => (int?)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PCMarginLeft, typeof(int?));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PCMarginLeft, value, "PCMarginLeft");
	}

	[UmlElement(Id = "adf768cf-254c-422a-8657-c1cce22ee3fa", Index = Eco_LoopbackIndices.PCMarginBottom)]
	[UmlTaggedValue("ModelLayer.DefaultValue", "")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public int? PCMarginBottom
	{
		get => (int?)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PCMarginBottom, typeof(int?));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PCMarginBottom, value, "PCMarginBottom");
	}

	[UmlElement(Id = "ba9c98b0-6eea-48ad-bebf-20b78b340d9e", Index = Eco_LoopbackIndices.CanHaveIncludeHereTag)]
	[UmlTaggedValue("derived", "True")]
	[UmlTaggedValue("persistence", "transient")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public bool CanHaveIncludeHereTag
	{
		get => (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.CanHaveIncludeHereTag, typeof(bool));
	}

	[UmlElement(Id = "bbc27359-e752-42fa-ba34-7b46208630ff", Index = Eco_LoopbackIndices.PCSelfAlign)]
	[UmlTaggedValue("ModelLayer.DefaultValue", "NotSet")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public AlignItemType PCSelfAlign
	{
		get => (AlignItemType)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PCSelfAlign, typeof(AlignItemType));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PCSelfAlign, value, "PCSelfAlign");
	}

	[UmlElement(Id = "bdb1dc77-546a-4690-a093-35e0e20bff74", Index = Eco_LoopbackIndices.PCIgnoreContent)]
	[UmlTaggedValue("ModelLayer.DefaultValue", "False")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public bool PCIgnoreContent
	{
		get => (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PCIgnoreContent, typeof(bool));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PCIgnoreContent, value, "PCIgnoreContent");
	}

	[UmlElement(Id = "c53deac8-d7bf-4e1e-a7b5-3a08fee525df")]
	[UmlTaggedValue("Eco.Body", "if self.IsGroupbox then\r\n  let colx=self.Grouped->reject(x|x=self)->orderby(xpos+colspan)->last in\r\n  (\r\n     if colx.xpos+colspan>self.colspan then\r\n      self.colspan:=colx.xpos+colx.colspan\r\n     else\r\n       self.colspan\r\n     endif\r\n   );\r\n  let coly=self.Grouped->reject(x|x=self)->orderby(ypos+rowspan)->last in\r\n  (\r\n     if coly.ypos+rowspan>self.rowspan then\r\n      self.rowspan:=coly.ypos+coly.rowspan\r\n     else\r\n       self.rowspan\r\n     endif\r\n   );\r\n\r\n  true\r\nelse\r\n  true\r\nendif")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public void EnsureGroupBoxIsBigEnough()
	{
		this.AsIObject().Invoke("EnsureGroupBoxIsBigEnough", new object[0]);
	}

	[UmlElement(Id = "c77453c4-b20c-4c4b-9849-4116fb12bdfe", Index = Eco_LoopbackIndices.CodeComment)]
	[UmlTaggedValue("Eco.Length", "-1")]
	[UmlTaggedValue("ModelLayer.DefaultValue", "")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public string CodeComment
	{
		get => (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.CodeComment, typeof(string));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.CodeComment, value, "CodeComment");
	}

	[UmlElement(Id = "cd591534-df44-49be-b238-942a3a759584", Index = Eco_LoopbackIndices.TempTypeForSubsNotPersist)]
	[UmlTaggedValue("DoNotPersist", "true")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public string TempTypeForSubsNotPersist
	{
		get => (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.TempTypeForSubsNotPersist, typeof(string));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.TempTypeForSubsNotPersist, value, "TempTypeForSubsNotPersist");
	}

	[UmlElement(Id = "d7c3d286-3b3c-4e62-b194-b9a61ee282b8", Index = Eco_LoopbackIndices.ColSpan)]
	[UmlMetaAttribute("initialValue", "1")]
	[UmlTaggedValue("Eco.HasUserCode", "True")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public int ColSpan
	{
		get => (int)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ColSpan, typeof(int));
		set
		{
			int oldValue = ColSpan;
			eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ColSpan, value, "ColSpan");
			ColSpanChanged(oldValue, value, value);
		}
	}

	[UmlTaggedValue("Eco.AllowNULL", "True")]
	[UmlElement(Id = "dbf973d9-d684-46c8-ad65-a9c307f2bcfe", Index = Eco_LoopbackIndices.GroupBoxInset)]
	[UmlTaggedValue("derived", "True")]
	[UmlTaggedValue("Eco.DerivationOCL", "let gp=self.GroupBox->asset->union(self.UsedForPickedListFromColumns->first.GroupBox->asset) in\r\n(\r\n  if gp->notempty then\r\n   '\\t'+gp->first.GroupBoxInset\r\n  else\r\n  ''\r\n  endif\r\n)")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public string GroupBoxInset
	{
		get => (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.GroupBoxInset, typeof(string));
	}

	[UmlElement(Id = "e0534026-f815-4cca-b28e-2e79d61488b5", Index = Eco_LoopbackIndices.IsGroupBox)]
	[UmlMetaAttribute("initialValue", "false")]
	[UmlTaggedValue("ModelLayer.DefaultValue", "False")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public bool IsGroupBox
	{
		get => (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.IsGroupBox, typeof(bool));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.IsGroupBox, value, "IsGroupBox");
	}

	[UmlElement(Id = "e266caa5-eb4f-4d7a-af32-4bc7c8ad1307", Index = Eco_LoopbackIndices.ContentOverride)]
	[UmlTaggedValue("ModelLayer.DefaultValue", "False")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public bool ContentOverride
	{
		get => (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ContentOverride, typeof(bool));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ContentOverride, value, "ContentOverride");
	}

	[UmlElement(Id = "e970d591-9adc-4152-b19a-d74a42b3173f", Index = Eco_LoopbackIndices.StyleRefIsExpression)]
	[UmlTaggedValue("ModelLayer.DefaultValue", "False")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public bool StyleRefIsExpression
	{
		get => (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.StyleRefIsExpression, typeof(bool));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.StyleRefIsExpression, value, "StyleRefIsExpression");
	}

	[UmlElement(Id = "f66c39a9-eda5-497a-a6a7-cbb439e968bd", Index = Eco_LoopbackIndices.PCGrow)]
	[UmlTaggedValue("ModelLayer.DefaultValue", "")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public int? PCGrow
	{
		get => (int?)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PCGrow, typeof(int?));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PCGrow, value, "PCGrow");
	}

	[UmlElement(Id = "f6901897-594c-44bd-9fa0-e6bdeb077e8f")]
	[UmlTaggedValue("Eco.Body", "if self.ColumnForPickList.ReferedNesting->isempty then\r\n\r\nlet n=Nesting.Create in \r\n(\r\n  self.SpanNestingBase.OwningSpan.Nesting.Add(n);\r\n n.Name:='UniqueName';\r\nlet c=Column.Create in\r\n(\r\n n.OwnedColumns.Add(c);\r\n c.Name:='Presentation';\r\n c.Expression:='self.asString';\r\n c.SetTaggedValue( 'UIFirst' ,  'String' )\r\n);\r\n self.ColumnForPickList.ReferedNesting:=n\r\n)\r\nelse\r\n self.ColumnForPickList.ReferedNesting\r\nendif;\r\n\r\nif self.ColumnForPickList.ReferedNesting.Class<>aClass then\r\n  self.ColumnForPickList.ReferedNesting.Class:=aClass\r\nelse\r\n  self.ColumnForPickList.ReferedNesting.Class\r\nendif")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public void EnsurePickListTypesMatch(Class aClass)
	{
		this.AsIObject().Invoke("EnsurePickListTypesMatch", new object[] { aClass });
	}

	[UmlElement(Id = "f7b13416-0a29-4bbd-8ec1-1cd1161f9561", Index = Eco_LoopbackIndices.PCMaxSize)]
	[UmlTaggedValue("ModelLayer.DefaultValue", "")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public int? PCMaxSize
	{
		get => (int?)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PCMaxSize, typeof(int?));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PCMaxSize, value, "PCMaxSize");
	}

	[UmlElement(Id = "fd3e9209-25d0-41d8-8806-868655cecd58", Index = Eco_LoopbackIndices.NullRowRepresentation)]
	[GeneratedCode("ECO", "7.2.0.0")]
	public string NullRowRepresentation
	{
		get => (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.NullRowRepresentation, typeof(string));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.NullRowRepresentation, value, "NullRowRepresentation");
	}

	[UmlElement(Id = "fe88f6fb-5ecc-481d-b026-09c247c8ea04", Index = Eco_LoopbackIndices.IncludeHereTag)]
	[UmlTaggedValue("derived", "True")]
	[UmlTaggedValue("persistence", "transient")]
	[UmlTaggedValue("Eco.DerivedSettable", "True")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public bool IncludeHereTag
	{
		get => (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.IncludeHereTag, typeof(bool));
		set => IncludeHereTagReverseDeriving(value);
	}

	[UmlElement("AssociationEnd", Id = "{101baaf7-118f-4341-a3fa-f24ba7b1364f}", Index = Eco_LoopbackIndices.OwningNesting)]
	[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.NestingColumn), Index = 0)]
	[UmlMetaAttribute("multiplicity", "0..1")]
	[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public Nesting OwningNesting
	{
		get => (Nesting)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.OwningNesting, typeof(Nesting));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.OwningNesting, value, "OwningNesting");
	}

	[UmlElement("AssociationEnd", Id = "{1ce4ad79-bea9-43a6-ac7f-0340e5b727d1}", Index = Eco_LoopbackIndices.Span)]
	[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanColumn), Index = 0)]
	[UmlMetaAttribute("multiplicity", "0..1")]
	[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public Span Span
	{
		get => (Span)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Span, typeof(Span));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Span, value, "Span");
	}

	[UmlElement("AssociationEnd", Id = "{8fba0ba2-a6b5-40cc-ad7a-227cd1b98f67}", Index = Eco_LoopbackIndices.ReferedNesting)]
	[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnNesting), Index = 1)]
	[UmlMetaAttribute("multiplicity", "0..1")]
	[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public Nesting ReferedNesting
	{
		get => (Nesting)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ReferedNesting, typeof(Nesting));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ReferedNesting, value, "ReferedNesting");
	}

	[UmlElement("AssociationEnd", Id = "03602299-3078-4b6e-8db3-97c14d33c076", Index = Eco_LoopbackIndices.AsTransientSubCol)]
	[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnUsedColumnTransientSubColAsTransientSubCol), Index = 0)]
	[UmlMetaAttribute("multiplicity", "0..1")]
	[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
	[UmlTaggedValue("Eco.Embed", "False")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public TransientSubCol AsTransientSubCol
	{
		get => (TransientSubCol)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AsTransientSubCol, typeof(TransientSubCol));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AsTransientSubCol, value, "AsTransientSubCol");
	}

	[UmlElement("AssociationEnd", Id = "0fe165a5-99c8-4caf-9285-04f1bae6cd11", Index = Eco_LoopbackIndices.ReportGroup)]
	[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnDefiningColumnReportGroupReportGroup), Index = 0)]
	[UmlMetaAttribute("multiplicity", "0..*")]
	[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public IEcoList<ReportGroup> ReportGroup
	{
		get => (IEcoList<ReportGroup>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ReportGroup, typeof(IEcoList<ReportGroup>));
	}

	[UmlElement("AssociationEnd", Id = "21e06c70-68ea-4e0a-b0b8-6307defd15fe", Index = Eco_LoopbackIndices.Grouped)]
	[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnGroupBoxColumnGrouped), Index = 1)]
	[UmlMetaAttribute("multiplicity", "0..*")]
	[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public IEcoList<Column> Grouped
	{
		get => (IEcoList<Column>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Grouped, typeof(IEcoList<Column>));
	}

	[UmlElement("AssociationEnd", Id = "30cc315d-5789-4e41-ab7f-01764392b787", Index = Eco_LoopbackIndices.MountedViewModel)]
	[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnMountedInColumnSpanMountedViewModel), Index = 0)]
	[UmlMetaAttribute("multiplicity", "0..1")]
	[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public Span MountedViewModel
	{
		get => (Span)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.MountedViewModel, typeof(Span));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.MountedViewModel, value, "MountedViewModel");
	}

	[UmlElement("AssociationEnd", Id = "4c9d410b-ee26-4970-83ba-eaa3147dbfbf", Index = Eco_LoopbackIndices.TransientSubColsEnsured)]
	[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnColumnTransientSubColsEnsuredTransientSubColTransientSubColsEnsured), Index = 1)]
	[UmlMetaAttribute("multiplicity", "0..*")]
	[UmlTaggedValue("Eco.DerivationOCL", "(self.SpanNestingBase.OwningSpan.UseSubColumnCreationEnsurer>-1)->casetruefalse(self.transientSubCols,self.transientSubCols) -- the UseSubColumnCreationEnsurer creates TransientSubCols")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public IEcoList<TransientSubCol> TransientSubColsEnsured
	{
		get => (IEcoList<TransientSubCol>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.TransientSubColsEnsured, typeof(IEcoList<TransientSubCol>));
	}

	[UmlElement("AssociationEnd", Id = "52099125-8d71-43a3-b6a7-fcef43f88a19", Index = Eco_LoopbackIndices.ColumnForPickList)]
	[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnUsedForPickedListFromColumnsColumnColumnForPickList), Index = 0)]
	[UmlMetaAttribute("multiplicity", "0..1")]
	[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public Column ColumnForPickList
	{
		get => (Column)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ColumnForPickList, typeof(Column));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ColumnForPickList, value, "ColumnForPickList");
	}

	[UmlElement("AssociationEnd", Id = "69a34494-beab-4759-9872-621e186ea201", Index = Eco_LoopbackIndices.ActionToExecute)]
	[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnExecutedByAbstractActionActionToExecute), Index = 0)]
	[UmlMetaAttribute("multiplicity", "0..1")]
	[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public AbstractAction ActionToExecute
	{
		get => (AbstractAction)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ActionToExecute, typeof(AbstractAction));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ActionToExecute, value, "ActionToExecute");
	}

	[UmlElement("AssociationEnd", Id = "69f5d266-20ab-4e45-8835-f0356b50c5a5", Index = Eco_LoopbackIndices.PlacingContainer)]
	[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnColumnsPlacingContainerPlacingContainer), Index = 0)]
	[UmlMetaAttribute("multiplicity", "0..1")]
	[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public PlacingContainer PlacingContainer
	{
		get => (PlacingContainer)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PlacingContainer, typeof(PlacingContainer));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PlacingContainer, value, "PlacingContainer");
	}

	[UmlElement("AssociationEnd", Id = "84bf4360-acf6-4b0e-837d-72daf4d5ecde", Index = Eco_LoopbackIndices.Rules)]
	[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanValidationRuleRulesColumnValidatesColumns), Index = 0)]
	[UmlMetaAttribute("multiplicity", "0..*")]
	[UmlTaggedValue("DoNotPersist", "true")]
	[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public IEcoList<SpanValidationRule> Rules
	{
		get => (IEcoList<SpanValidationRule>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Rules, typeof(IEcoList<SpanValidationRule>));
	}

	[UmlElement("AssociationEnd", Id = "912f6e24-d0b7-4c60-8d44-f2542a656423", Index = Eco_LoopbackIndices.GroupBox)]
	[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnGroupBoxColumnGrouped), Index = 0)]
	[UmlMetaAttribute("multiplicity", "0..1")]
	[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public Column GroupBox
	{
		get => (Column)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.GroupBox, typeof(Column));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.GroupBox, value, "GroupBox");
	}

	[UmlElement("AssociationEnd", Id = "91757573-5591-4b60-a74e-27e4cae28f19", Index = Eco_LoopbackIndices.UsedForPickedListFromColumns)]
	[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnUsedForPickedListFromColumnsColumnColumnForPickList), Index = 1)]
	[UmlMetaAttribute("multiplicity", "0..*")]
	[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public IEcoList<Column> UsedForPickedListFromColumns
	{
		get => (IEcoList<Column>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.UsedForPickedListFromColumns, typeof(IEcoList<Column>));
	}

	[UmlElement("AssociationEnd", Id = "b99b36ae-71f1-4ef8-adbc-43367adb385a", Index = Eco_LoopbackIndices.TransientSubCols)]
	[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnOwningColumnTransientSubColTransientSubCols), Index = 1)]
	[UmlMetaAttribute("multiplicity", "0..*")]
	[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public IEcoList<TransientSubCol> TransientSubCols
	{
		get => (IEcoList<TransientSubCol>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.TransientSubCols, typeof(IEcoList<TransientSubCol>));
	}

	[UmlElement("AssociationEnd", Id = "bd3bb2bd-c2cd-4dfe-8584-882e4b6949de", Index = Eco_LoopbackIndices.SpanNestingBase)]
	[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanNestingBaseSpanNestingBaseColumnColumnsInGroupBoxOrder), Index = 1)]
	[UmlMetaAttribute("multiplicity", "0..1")]
	[UmlTaggedValue("Eco.DerivationOCLSet", "if vInputParameter.oclistypeof(Span) then\r\n  self.Span:=vInputParameter.safecast(Span);\r\n  self.OwningNesting:=Nesting.nullValue\r\nelse\r\n  self.OwningNesting:=vInputParameter.safecast(Nesting);\r\n  self.Span:=Span.nullValue\r\nendif\r\n")]
	[UmlTaggedValue("Eco.DerivationOCL", "if self.Span->notempty then\r\n  self.Span\r\nelse\r\n  self.OwningNesting\r\nendif")]
	[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public SpanNestingBase SpanNestingBase
	{
		get => (SpanNestingBase)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.SpanNestingBase, typeof(SpanNestingBase));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.SpanNestingBase, value, "SpanNestingBase");
	}

	[UmlElement("AssociationEnd", Id = "e4ffe542-724f-4bb7-8124-7526eef580c4", Index = Eco_LoopbackIndices.RendersAction)]
	[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnActionRenderedByColumnRendersAction), Index = 1)]
	[UmlMetaAttribute("multiplicity", "0..1")]
	[UmlTaggedValue("Eco.Embed", "False")]
	[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public Column RendersAction
	{
		get => (Column)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.RendersAction, typeof(Column));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.RendersAction, value, "RendersAction");
	}

	[UmlElement("AssociationEnd", Id = "f1e9e82e-599e-4003-878d-3f329ef35c56", Index = Eco_LoopbackIndices.ReportColumns)]
	[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ReportColumnReportColumnsColumnColumn), Index = 1)]
	[UmlMetaAttribute("multiplicity", "0..*")]
	[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public IEcoList<ReportColumn> ReportColumns
	{
		get => (IEcoList<ReportColumn>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ReportColumns, typeof(IEcoList<ReportColumn>));
	}

	[UmlElement("AssociationEnd", Id = "febcd165-0a3e-4001-b3c4-0159cecec3f9", Index = Eco_LoopbackIndices.ActionRenderedBy)]
	[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnActionRenderedByColumnRendersAction), Index = 0)]
	[UmlMetaAttribute("multiplicity", "0..1")]
	[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
	[GeneratedCode("ECO", "7.2.0.0")]
	public Column ActionRenderedBy
	{
		get => (Column)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ActionRenderedBy, typeof(Column));
		set => eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ActionRenderedBy, value, "ActionRenderedBy");
	}

	private void RowSpanChanged(int oldValue, int newValue, int finalValue)
	{
		CheckOnGroupboxExpansion();
	}

	private void XPosChanged(int oldValue, int newValue, int finalValue)
	{
		CheckOnGroupboxExpansion();
	}

	private void CanHaveMountedViewModelDerive(ref bool res)
	{
		res = CanHaveMountedViewModelDoNotPersist;
	}

	private void CanHaveMountedViewModelReverseDeriving(bool value)
	{
		if (CanHaveMountedViewModelDoNotPersist != value)
		{
			CanHaveMountedViewModelDoNotPersist = value;
		}
	}

	private void YPosChanged(int oldValue, int newValue, int finalValue)
	{
		CheckOnGroupboxExpansion();
	}

	private void CanHaveXYPosDerive(ref bool res)
	{
		res = PlacingContainer == null && !IsColumnRenderedAsGridCell();
	}

	private void CanHaveGridColPosDerive(ref bool res)
	{
		res = IsColumnRenderedAsGridCell();
	}

	private void CanHaveIncludeHereTagDerive(ref bool res)
	{
		string tempTypeForSubsNotPersist = TempTypeForSubsNotPersist;
		bool showsSubObject = IsSingleLinkReference() || CanHaveMountedViewModel && MountedViewModel != null;
		bool hasChildContainers = OwningNesting != null && OwningNesting.PlacingContainer != null && OwningNesting.PlacingContainer.ChildContainers.Count > 0;
		res = showsSubObject & hasChildContainers;
	}

	private void ColSpanChanged(int oldValue, int newValue, int finalValue)
	{
		CheckOnGroupboxExpansion();
	}

	private void IncludeHereTagDerive(ref bool res)
	{
		res = GetTaggedValueBool("IncludeHere", false);
	}

	private void IncludeHereTagReverseDeriving(bool value)
	{
		if (value)
		{
			SetTaggedValue("IncludeHere", value.ToString());
		}
		else
		{
			RemoveTaggedValue("IncludeHere");
		}
	}

	public struct Eco_LoopbackIndices
	{
		public const int Eco_FirstMember = 11;
		public const int IsAction = 11;
		public const int Expression = 12;
		public const int PresentationStringColSpan = 13;
		public const int SorterWhenConsideringGroupBox = 14;
		public const int StyleDesign = 15;
		public const int PCMarginTop = 16;
		public const int IsStatic = 17;
		public const int IsImageLike = 18;
		public const int ExpressionForVisible = 19;
		public const int RowSpan = 20;
		public const int PCMarginRight = 21;
		public const int PCMinSizeSecondary = 22;
		public const int CanHaveMountedViewModelDoNotPersist = 23;
		public const int XPos = 24;
		public const int PCMinSize = 25;
		public const int ActionPeriodicityMillisec = 26;
		public const int CanHaveMountedViewModel = 27;
		public const int NotVisible = 28;
		public const int HideDueToSubColumn = 29;
		public const int NameWithGroupBoxInfo = 30;
		public const int ColSpanWhenInGrid = 31;
		public const int StyleRef = 32;
		public const int YPos = 33;
		public const int VisibleFollowsEnable = 34;
		public const int DerivedName = 35;
		public const int PresentationString = 36;
		public const int IconRenderAfterOrBefore = 37;
		public const int PCIndex = 38;
		public const int NullRowMode = 39;
		public const int PCMaxSizeSecondary = 40;
		public const int IconCharValue = 41;
		public const int CanHaveXYPos = 42;
		public const int CanHaveGridColPos = 43;
		public const int id = 44;
		public const int ExpressionForReadOnly = 45;
		public const int DerivedNameWithPadding = 46;
		public const int PCMarginLeft = 47;
		public const int PCMarginBottom = 48;
		public const int CanHaveIncludeHereTag = 49;
		public const int PCSelfAlign = 50;
		public const int PCIgnoreContent = 51;
		public const int CodeComment = 52;
		public const int TempTypeForSubsNotPersist = 53;
		public const int ColSpan = 54;
		public const int GroupBoxInset = 55;
		public const int IsGroupBox = 56;
		public const int ContentOverride = 57;
		public const int StyleRefIsExpression = 58;
		public const int PCGrow = 59;
		public const int PCMaxSize = 60;
		public const int NullRowRepresentation = 61;
		public const int IncludeHereTag = 62;
		public const int OwningNesting = 63;
		public const int Span = 64;
		public const int ReferedNesting = 65;
		public const int AsTransientSubCol = 66;
		public const int ReportGroup = 67;
		public const int Grouped = 68;
		public const int MountedViewModel = 69;
		public const int TransientSubColsEnsured = 70;
		public const int ColumnForPickList = 71;
		public const int ActionToExecute = 72;
		public const int PlacingContainer = 73;
		public const int Rules = 74;
		public const int GroupBox = 75;
		public const int UsedForPickedListFromColumns = 76;
		public const int TransientSubCols = 77;
		public const int SpanNestingBase = 78;
		public const int RendersAction = 79;
		public const int ReportColumns = 80;
		public const int ActionRenderedBy = 81;
		public const int Eco_MemberCount = 82;
	}
}
