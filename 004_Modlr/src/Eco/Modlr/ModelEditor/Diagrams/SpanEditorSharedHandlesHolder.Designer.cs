namespace Eco.Modlr.ModelEditor.Diagrams
{
	partial class SpanEditorSharedHandlesHolder
	{
		private Eco.Handles.ReferenceHandle rhSpan;
		private System.ComponentModel.IContainer components = null;

		private void InitializeComponent()
		{
			Eco.Handles.OclColumn oclColumn1 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn2 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn3 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn4 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn5 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn6 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn7 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn8 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn9 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn10 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn11 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn12 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn13 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn14 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn15 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn16 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn17 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn18 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn19 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn20 = new Eco.Handles.OclColumn();
			Eco.Handles.EventDerivedColumn eventDerivedColumn1 = new Eco.Handles.EventDerivedColumn();
			Eco.Handles.OclColumn oclColumn21 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn22 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn23 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn24 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn25 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn26 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn27 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn28 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn29 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn30 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn31 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn32 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn33 = new Eco.Handles.OclColumn();
			Eco.Handles.Nesting nesting1 = new Eco.Handles.Nesting();
			Eco.Handles.OclColumn oclColumn34 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn35 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn36 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn37 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn38 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn39 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn40 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn41 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn42 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn43 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn44 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn45 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn46 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn47 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn48 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn49 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn50 = new Eco.Handles.OclColumn();
			Eco.Handles.Nesting nesting2 = new Eco.Handles.Nesting();
			Eco.Handles.OclColumn oclColumn51 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn52 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn53 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn54 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn55 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn56 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn57 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn58 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn59 = new Eco.Handles.OclColumn();
			Eco.Handles.Nesting nesting3 = new Eco.Handles.Nesting();
			Eco.Handles.OclColumn oclColumn60 = new Eco.Handles.OclColumn();
			Eco.Handles.Nesting nesting4 = new Eco.Handles.Nesting();
			Eco.Handles.OclColumn oclColumn61 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn62 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn63 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn64 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn65 = new Eco.Handles.OclColumn();
			Eco.Handles.Nesting nesting5 = new Eco.Handles.Nesting();
			Eco.Handles.OclColumn oclColumn66 = new Eco.Handles.OclColumn();
			Eco.Handles.Nesting nesting6 = new Eco.Handles.Nesting();
			Eco.Handles.OclColumn oclColumn67 = new Eco.Handles.OclColumn();
			Eco.Handles.Nesting nesting7 = new Eco.Handles.Nesting();
			Eco.Handles.OclColumn oclColumn68 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn69 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn70 = new Eco.Handles.OclColumn();
			Eco.Handles.Nesting nesting8 = new Eco.Handles.Nesting();
			Eco.Handles.OclColumn oclColumn71 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn72 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn73 = new Eco.Handles.OclColumn();
			Eco.Handles.Nesting nesting9 = new Eco.Handles.Nesting();
			Eco.Handles.OclColumn oclColumn74 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn75 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn76 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn77 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn78 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn79 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn80 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn81 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn82 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn83 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn84 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn85 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn86 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn87 = new Eco.Handles.OclColumn();
			Eco.Handles.Nesting nesting10 = new Eco.Handles.Nesting();
			Eco.Handles.OclColumn oclColumn88 = new Eco.Handles.OclColumn();
			Eco.Handles.OclColumn oclColumn89 = new Eco.Handles.OclColumn();
			this.rhSpan = new Eco.Handles.ReferenceHandle();
			((System.ComponentModel.ISupportInitialize)(this.rhSpan)).BeginInit();
			this.SuspendLayout();
			// 
			// rhSpan
			// 
			this.rhSpan.AddDefaultProperties = false;
			this.rhSpan.AddDefaultPropertiesSkipDelayedFetch = false;
			this.rhSpan.AddDefaultPropertiesSkipDerived = false;
			this.rhSpan.AddSelfColumn = true;
			oclColumn1.Expression = "self.Name";
			oclColumn1.Name = "Name";
			oclColumn1.NestingName = "Span";
			oclColumn1.TypeName = "n/a";
			oclColumn2.Expression = "self.ColumnsInGroupBoxOrder";
			oclColumn2.Name = "ViewAttributes";
			oclColumn2.Nested = true;
			oclColumn2.NestingName = "Column";
			oclColumn2.TypeName = "n/a";
			oclColumn3.Expression = "self.Nesting";
			oclColumn3.Name = "ViewAssociations";
			oclColumn3.Nested = true;
			oclColumn3.NestingName = "Nesting";
			oclColumn3.TypeName = "n/a";
			oclColumn4.Expression = "self.Class\r\n";
			oclColumn4.Name = "SelectedClass";
			oclColumn4.TypeName = "n/a";
			oclColumn5.Expression = "self.Nesting";
			oclColumn5.Name = "allnestings";
			oclColumn5.TypeName = "n/a";
			oclColumn6.Expression = "self.Class";
			oclColumn6.Name = "Class";
			oclColumn6.TypeName = "n/a";
			oclColumn7.Expression = "self.ColCount";
			oclColumn7.Name = "ColCount";
			oclColumn7.TypeName = "n/a";
			oclColumn8.Expression = "self.RowCount";
			oclColumn8.Name = "RowCount";
			oclColumn8.TypeName = "n/a";
			oclColumn9.Expression = "self.SpanVariables";
			oclColumn9.Name = "SpanVariables";
			oclColumn9.Nested = true;
			oclColumn9.NestingName = "SpanVariables";
			oclColumn9.TypeName = "n/a";
			oclColumn10.Expression = "self.ColWidth";
			oclColumn10.Name = "ColWidth";
			oclColumn10.TypeName = "n/a";
			oclColumn11.Expression = "self.RowHeight";
			oclColumn11.Name = "RowHeight";
			oclColumn11.TypeName = "n/a";
			oclColumn12.Expression = "self.TabOrder";
			oclColumn12.Name = "TabOrder";
			oclColumn12.TypeName = "n/a";
			oclColumn13.Expression = "self.ExpressionForReadOnly";
			oclColumn13.Name = "ExpressionForReadOnly";
			oclColumn13.TypeName = "n/a";
			oclColumn14.Expression = "self.SpanValidations";
			oclColumn14.Name = "SpanValidations";
			oclColumn14.Nested = true;
			oclColumn14.NestingName = "SpanValidations";
			oclColumn14.TypeName = "n/a";
			oclColumn15.Expression = "self.UsePlacingHints";
			oclColumn15.Name = "UsePlacingHints";
			oclColumn15.TypeName = "n/a";
			oclColumn16.Expression = "self.CodeGen";
			oclColumn16.Name = "CodeGen";
			oclColumn16.TypeName = "n/a";
			oclColumn17.Expression = "self.RequiresRootObject";
			oclColumn17.Name = "RequiresRootObject";
			oclColumn17.TypeName = "n/a";
			oclColumn18.Expression = "self.ExpressionActAsForActions--18";
			oclColumn18.Name = "ExpressionActAsForActions";
			oclColumn18.TypeName = "n/a";
			oclColumn19.Expression = "self.PossibleConstraints->difference(self.OptOutConstraints)->orderby(c|c.ConstrainedElement.Name+'*'+name)\r\n\r\n";
			oclColumn19.Name = "ConstraintsOptIn";
			oclColumn19.Nested = true;
			oclColumn19.NestingName = "ConstraintsOptIn";
			oclColumn19.TypeName = "n/a";
			oclColumn20.Expression = "self.OptOutConstraints->orderby(c|c.ConstrainedElement.Name+'*'+name)\r\n";
			oclColumn20.Name = "ConstraintsOptOut";
			oclColumn20.Nested = true;
			oclColumn20.NestingName = "ConstraintsOptOut";
			oclColumn20.TypeName = "n/a";
			eventDerivedColumn1.Name = "SuggestedZoom";
			oclColumn21.Expression = "self.ExpressionForAccess";
			oclColumn21.Name = "ExpressionForAccess";
			oclColumn21.TypeName = "n/a";
			oclColumn22.Expression = "self.AccessGroups.asstring->asCommaList";
			oclColumn22.Name = "AccessGroups";
			oclColumn22.TypeName = "n/a";
			oclColumn23.Expression = "  if self.RequiresRootObject then\r\n    ' (Requires Root'\r\n  else\r\n   ' (No Root - no self'\r\n  endif";
			oclColumn23.Name = "InfoRequiresRoot";
			oclColumn23.TypeName = "n/a";
			oclColumn24.Expression = "self.DuckTypesTo";
			oclColumn24.Name = "DuckTypesTo";
			oclColumn24.TypeName = "n/a";
			oclColumn25.Expression = "self.CodeComment";
			oclColumn25.Name = "CodeComment";
			oclColumn25.TypeName = "n/a";
			oclColumn26.Expression = "self.CriteriaForServerSideExecute->notEmpty";
			oclColumn26.Name = "HasServerSideSettings";
			oclColumn26.TypeName = "n/a";
			oclColumn27.Expression = "self.PlacingContainer->asset";
			oclColumn27.Name = "PlacingContainer";
			oclColumn27.Nested = true;
			oclColumn27.NestingName = "PlacingContainer";
			oclColumn27.TypeName = "n/a";
			oclColumn28.Expression = "self.HideMenubar";
			oclColumn28.Name = "HideMenubar";
			oclColumn28.TypeName = "n/a";
			oclColumn29.Expression = "self.HideSidebar";
			oclColumn29.Name = "HideSidebar";
			oclColumn29.TypeName = "n/a";
			oclColumn30.Expression = "self.Savebar";
			oclColumn30.Name = "Savebar";
			oclColumn30.TypeName = "n/a";
			oclColumn31.Expression = "self.UseSubColumnDisplay";
			oclColumn31.Name = "UseSubColumnDisplay";
			oclColumn31.TypeName = "n/a";
			oclColumn32.Expression = "self.TaggedValue->notempty";
			oclColumn32.Name = "TheTaggedValuesVisible";
			oclColumn32.TypeName = "n/a";
			oclColumn33.Expression = "'TV '+self.TaggedValue->collect(tv|tv.Tag+': '+tv.Value)->asSeparatedList(', ' )";
			oclColumn33.Name = "TheTaggedValues";
			oclColumn33.TypeName = "n/a";
			this.rhSpan.Columns.AddRange(new Eco.Handles.AbstractColumn[] {
				oclColumn1,
				oclColumn2,
				oclColumn3,
				oclColumn4,
				oclColumn5,
				oclColumn6,
				oclColumn7,
				oclColumn8,
				oclColumn9,
				oclColumn10,
				oclColumn11,
				oclColumn12,
				oclColumn13,
				oclColumn14,
				oclColumn15,
				oclColumn16,
				oclColumn17,
				oclColumn18,
				oclColumn19,
				oclColumn20,
				eventDerivedColumn1,
				oclColumn21,
				oclColumn22,
				oclColumn23,
				oclColumn24,
				oclColumn25,
				oclColumn26,
				oclColumn27,
				oclColumn28,
				oclColumn29,
				oclColumn30,
				oclColumn31,
				oclColumn32,
				oclColumn33});
			this.rhSpan.EcoSpaceTypeName = "ModlrExtendedModelLayer.EcoModelLayerSpace_WithDiagrams";
			this.rhSpan.FilterPredicateCallback = null;
			nesting1.AddDefaultPropertiesSkipDelayedFetch = false;
			oclColumn34.Expression = "self.ReferedNesting";
			oclColumn34.Name = "ViewAssociation";
			oclColumn34.TypeName = "n/a";
			oclColumn35.Expression = "self.ColumnForPickList";
			oclColumn35.Name = "ColumnForPickListValue";
			oclColumn35.TypeName = "n/a";
			oclColumn36.Expression = "self.ActionToExecute";
			oclColumn36.Name = "ColumnForActionValue";
			oclColumn36.TypeName = "n/a";
			oclColumn37.Expression = "self";
			oclColumn37.Name = "Self";
			oclColumn37.TypeName = "n/a";
			oclColumn38.Expression = "self.ActionRenderedBy";
			oclColumn38.Name = "ColumnForRenderedByColum";
			oclColumn38.TypeName = "n/a";
			oclColumn39.Expression = "self.GroupBox";
			oclColumn39.Name = "GroupBox";
			oclColumn39.TypeName = "n/a";
			oclColumn40.Expression = "self.PlacingContainer.AlignItem";
			oclColumn40.Name = "ParentAlignItems";
			oclColumn40.TypeName = "n/a";
			oclColumn41.Expression = "(not self.IsAction) and self.RendersAction->notempty";
			oclColumn41.Name = "CurrentlyRendersAnAction";
			oclColumn41.TypeName = "n/a";
			oclColumn42.Expression = "self.RendersAction.Name";
			oclColumn42.Name = "NameOfRenderedAction";
			oclColumn42.TypeName = "n/a";
			oclColumn43.Expression = "self.PlacingContainer.DirExpPrimary";
			oclColumn43.Name = "DirExpPrimary";
			oclColumn43.TypeName = "n/a";
			oclColumn44.Expression = "self.PlacingContainer.DirExpSecondary";
			oclColumn44.Name = "DirExpSecondary";
			oclColumn44.TypeName = "n/a";
			oclColumn45.Expression = "self.RendersAction";
			oclColumn45.Name = "RendersAction";
			oclColumn45.TypeName = "n/a";
			oclColumn46.Expression = "self.notnull and (not self.IsAction) and self.ReferedNesting->isempty";
			oclColumn46.Name = "CanRenderAnAction";
			oclColumn46.TypeName = "n/a";
			oclColumn47.Expression = "self.MountedViewModel";
			oclColumn47.Name = "MountedViewModel";
			oclColumn47.TypeName = "n/a";
			oclColumn48.Expression = "self.TransientSubColsEnsured";
			oclColumn48.Name = "TransientSubColsEnsured";
			oclColumn48.Nested = true;
			oclColumn48.NestingName = "TransientSubCol";
			oclColumn48.TypeName = "n/a";
			oclColumn49.Expression = "self.TaggedValue->notempty";
			oclColumn49.Name = "TheTaggedValuesVisible";
			oclColumn49.TypeName = "n/a";
			oclColumn50.Expression = "'TV: '+self.TaggedValue->collect(tv|tv.Tag+': '+tv.Value)->asSeparatedList(', ' )";
			oclColumn50.Name = "TheTaggedValues";
			oclColumn50.TypeName = "n/a";
			nesting1.Columns.AddRange(new Eco.Handles.AbstractColumn[] {
				oclColumn34,
				oclColumn35,
				oclColumn36,
				oclColumn37,
				oclColumn38,
				oclColumn39,
				oclColumn40,
				oclColumn41,
				oclColumn42,
				oclColumn43,
				oclColumn44,
				oclColumn45,
				oclColumn46,
				oclColumn47,
				oclColumn48,
				oclColumn49,
				oclColumn50});
			nesting1.Name = "Column";
			nesting1.NullRowMode = Eco.Handles.NullRowMode.None;
			nesting1.TypeName = "Column";
			nesting2.AddDefaultNestings = false;
			nesting2.AddDefaultPropertiesSkipDelayedFetch = false;
			oclColumn51.Expression = "self.Name";
			oclColumn51.Name = "Name";
			oclColumn51.TypeName = "n/a";
			oclColumn52.Expression = "self.Class";
			oclColumn52.Name = "Class";
			oclColumn52.TypeName = "n/a";
			oclColumn53.Expression = "self.ColumnsInGroupBoxOrder";
			oclColumn53.Name = "ViewAttributes";
			oclColumn53.Nested = true;
			oclColumn53.NestingName = "Column";
			oclColumn53.TypeName = "n/a";
			oclColumn54.Expression = "self.Class";
			oclColumn54.Name = "SelectedClass";
			oclColumn54.TypeName = "n/a";
			oclColumn55.Expression = "self.ExpressionActAsForActions--35";
			oclColumn55.Name = "ExpressionActAsForActions";
			oclColumn55.TypeName = "n/a";
			oclColumn56.Expression = "self.PlacingContainer->asSet";
			oclColumn56.Name = "PlacingContainer";
			oclColumn56.Nested = true;
			oclColumn56.NestingName = "PlacingContainer";
			oclColumn56.TypeName = "n/a";
			oclColumn57.Expression = "self.navigateOnSingleClickEnable";
			oclColumn57.Name = "NavigateOnSingleClickEnable";
			oclColumn57.TypeName = "n/a";
			oclColumn58.Expression = "'TV: '+self.TaggedValue->collect(tv|tv.Tag+': '+tv.Value)->asSeparatedList(', ' )";
			oclColumn58.Name = "TheTaggedValues";
			oclColumn58.TypeName = "n/a";
			oclColumn59.Expression = "self.TaggedValue->notempty";
			oclColumn59.Name = "TheTaggedValuesVisible";
			oclColumn59.TypeName = "n/a";
			nesting2.Columns.AddRange(new Eco.Handles.AbstractColumn[] {
				oclColumn51,
				oclColumn52,
				oclColumn53,
				oclColumn54,
				oclColumn55,
				oclColumn56,
				oclColumn57,
				oclColumn58,
				oclColumn59});
			nesting2.Name = "Nesting";
			nesting2.NullRowMode = Eco.Handles.NullRowMode.None;
			nesting2.TypeName = "Nesting";
			nesting3.AddDefaultNestings = false;
			nesting3.AddDefaultProperties = false;
			nesting3.AddDefaultPropertiesSkipDelayedFetch = false;
			oclColumn60.Expression = "self.Name";
			oclColumn60.Name = "Name";
			oclColumn60.TypeName = "n/a";
			nesting3.Columns.AddRange(new Eco.Handles.AbstractColumn[] {
				oclColumn60});
			nesting3.Name = "Class";
			nesting3.NullRowMode = Eco.Handles.NullRowMode.Last;
			nesting3.TypeName = "Class";
			nesting4.AddDefaultPropertiesSkipDelayedFetch = false;
			oclColumn61.Expression = "self.Name";
			oclColumn61.Name = "Name";
			oclColumn61.TypeName = "n/a";
			oclColumn62.Expression = "self.TypeName";
			oclColumn62.Name = "TypeName";
			oclColumn62.TypeName = "n/a";
			oclColumn63.Expression = "self.InitialValue";
			oclColumn63.Name = "InitialValue";
			oclColumn63.TypeName = "n/a";
			oclColumn64.Expression = "Classifier.allInstances->orderBy(RuntimeName).RuntimeName->union(Class.allInstances->orderBy(RuntimeName)->collect(a|'Collection('+a.RuntimeName+')'))";
			oclColumn64.Name = "Datatypes";
			oclColumn64.Nested = true;
			oclColumn64.NestingName = "Datatypes";
			oclColumn64.TypeName = "n/a";
			oclColumn65.Expression = "self.UserData";
			oclColumn65.Name = "UserData";
			oclColumn65.TypeName = "n/a";
			nesting4.Columns.AddRange(new Eco.Handles.AbstractColumn[] {
				oclColumn61,
				oclColumn62,
				oclColumn63,
				oclColumn64,
				oclColumn65});
			nesting4.Name = "SpanVariables";
			nesting4.NullRowMode = Eco.Handles.NullRowMode.None;
			nesting4.TypeName = "SpanVariable";
			nesting5.AddDefaultPropertiesSkipDelayedFetch = false;
			oclColumn66.Expression = "self.AsString";
			oclColumn66.Name = "RuntimeName";
			oclColumn66.TypeName = "n/a";
			nesting5.Columns.AddRange(new Eco.Handles.AbstractColumn[] {
				oclColumn66});
			nesting5.Name = "Datatypes";
			nesting5.NullRowMode = Eco.Handles.NullRowMode.None;
			nesting5.TypeName = "Datatype";
			nesting6.AddDefaultPropertiesSkipDelayedFetch = false;
			oclColumn67.Expression = "self.ValidatesColumns->size";
			oclColumn67.Name = "UsedByColumns";
			oclColumn67.TypeName = "n/a";
			nesting6.Columns.AddRange(new Eco.Handles.AbstractColumn[] {
				oclColumn67});
			nesting6.Name = "SpanValidations";
			nesting6.NullRowMode = Eco.Handles.NullRowMode.None;
			nesting6.TypeName = "SpanValidationRule";
			nesting7.AddDefaultPropertiesSkipDelayedFetch = false;
			oclColumn68.Expression = "self.Name";
			oclColumn68.Name = "Name";
			oclColumn68.TypeName = "n/a";
			oclColumn69.Expression = "self.ConstrainedElement.Name";
			oclColumn69.Name = "ClassName";
			oclColumn69.TypeName = "n/a";
			oclColumn70.Expression = "self.Description";
			oclColumn70.Name = "Description";
			oclColumn70.TypeName = "n/a";
			nesting7.Columns.AddRange(new Eco.Handles.AbstractColumn[] {
				oclColumn68,
				oclColumn69,
				oclColumn70});
			nesting7.Name = "ConstraintsOptIn";
			nesting7.NullRowMode = Eco.Handles.NullRowMode.None;
			nesting7.TypeName = "Constraint";
			nesting8.AddDefaultPropertiesSkipDelayedFetch = false;
			oclColumn71.Expression = "self.ConstrainedElement.Name";
			oclColumn71.Name = "ClassName";
			oclColumn71.TypeName = "n/a";
			oclColumn72.Expression = "self.Name";
			oclColumn72.Name = "Name";
			oclColumn72.TypeName = "n/a";
			oclColumn73.Expression = "self.Description";
			oclColumn73.Name = "Description";
			oclColumn73.TypeName = "n/a";
			nesting8.Columns.AddRange(new Eco.Handles.AbstractColumn[] {
				oclColumn71,
				oclColumn72,
				oclColumn73});
			nesting8.Name = "ConstraintsOptOut";
			nesting8.NullRowMode = Eco.Handles.NullRowMode.None;
			nesting8.TypeName = "Constraint";
			nesting9.AddDefaultNestings = false;
			nesting9.AddDefaultPropertiesSkipDelayedFetch = false;
			oclColumn74.Expression = "self.Type";
			oclColumn74.Name = "Type";
			oclColumn74.TypeName = "n/a";
			oclColumn75.Expression = "self.ChildContainers";
			oclColumn75.Name = "ChildContainers";
			oclColumn75.Nested = true;
			oclColumn75.NestingName = "PlacingContainer";
			oclColumn75.TypeName = "n/a";
			oclColumn76.Expression = "self.ColumnsInGroupBoxOrder";
			oclColumn76.Name = "Columns";
			oclColumn76.Nested = true;
			oclColumn76.NestingName = "Column";
			oclColumn76.TypeName = "n/a";
			oclColumn77.Expression = "self.VisibleExpression";
			oclColumn77.Name = "VisibleExpression";
			oclColumn77.TypeName = "n/a";
			oclColumn78.Expression = "self.StyleExpression";
			oclColumn78.Name = "StyleExpression";
			oclColumn78.TypeName = "n/a";
			oclColumn79.Expression = "self.MarginTop";
			oclColumn79.Name = "MarginTop";
			oclColumn79.TypeName = "n/a";
			oclColumn80.Expression = "self.MarginBottom";
			oclColumn80.Name = "MarginBottom";
			oclColumn80.TypeName = "n/a";
			oclColumn81.Expression = "self.MarginLeft";
			oclColumn81.Name = "MarginLeft";
			oclColumn81.TypeName = "n/a";
			oclColumn82.Expression = "self.MarginRight";
			oclColumn82.Name = "MarginRight";
			oclColumn82.TypeName = "n/a";
			oclColumn83.Expression = "self.Parent.AlignItem";
			oclColumn83.Name = "ParentAlignItems";
			oclColumn83.TypeName = "n/a";
			oclColumn84.Expression = "self";
			oclColumn84.Name = "Self";
			oclColumn84.TypeName = "n/a";
			oclColumn85.Expression = "'TV: '+self.TaggedValue->collect(tv|tv.Tag+': '+tv.Value)->asSeparatedList(', ' )";
			oclColumn85.Name = "TheTaggedValues";
			oclColumn85.TypeName = "n/a";
			oclColumn86.Expression = "self.TaggedValue->notempty";
			oclColumn86.Name = "TheTaggedValuesVisible";
			oclColumn86.TypeName = "n/a";
			oclColumn87.Expression = "self.IgnoreContent";
			oclColumn87.Name = "IgnoreContent";
			oclColumn87.TypeName = "n/a";
			nesting9.Columns.AddRange(new Eco.Handles.AbstractColumn[] {
				oclColumn74,
				oclColumn75,
				oclColumn76,
				oclColumn77,
				oclColumn78,
				oclColumn79,
				oclColumn80,
				oclColumn81,
				oclColumn82,
				oclColumn83,
				oclColumn84,
				oclColumn85,
				oclColumn86,
				oclColumn87});
			nesting9.Name = "PlacingContainer";
			nesting9.NullRowMode = Eco.Handles.NullRowMode.None;
			nesting9.TypeName = "PlacingContainer";
			nesting10.AddDefaultPropertiesSkipDelayedFetch = false;
			oclColumn88.Expression = "self.UsedColumn->orderby(name)";
			oclColumn88.Name = "UsedColumn";
			oclColumn88.Nested = true;
			oclColumn88.NestingName = "Column";
			oclColumn88.TypeName = "n/a";
			oclColumn89.Expression = "self.OwningColumn";
			oclColumn89.Name = "OwningColumn";
			oclColumn89.Nested = true;
			oclColumn89.NestingName = "Column";
			oclColumn89.TypeName = "n/a";
			nesting10.Columns.AddRange(new Eco.Handles.AbstractColumn[] {
				oclColumn88,
				oclColumn89});
			nesting10.Name = "TransientSubCol";
			nesting10.NullRowMode = Eco.Handles.NullRowMode.None;
			nesting10.TypeName = "TransientSubCol";
			this.rhSpan.Nestings.AddRange(new Eco.Handles.Nesting[] {
				nesting1,
				nesting2,
				nesting3,
				nesting4,
				nesting5,
				nesting6,
				nesting7,
				nesting8,
				nesting9,
				nesting10});
			this.rhSpan.RefName = null;
			this.rhSpan.StaticValueTypeName = "Span";
			// 
			// SpanEditorSharedHandlesHolder
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "SpanEditorSharedHandlesHolder";
			((System.ComponentModel.ISupportInitialize)(this.rhSpan)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
