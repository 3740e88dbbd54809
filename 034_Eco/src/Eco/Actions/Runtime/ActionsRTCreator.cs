/*
 * Builds an ActionsRuntime from an XML model description. The constructor or LoadFromXmlString
 * holds an XDocument, and Iterate walks the children of its "allactions" root. That walk creates
 * global, context and class actions, menu groups, symbols and access groups, and hands style
 * sections to ParseStylesInModel. Each action kind first creates and files its object in a
 * per-kind branch, then one shared block fills in the common attributes. ParseStylesInModel
 * indexes style elements by id in a fixed order before resolving style definitions against that
 * index, and can also refresh styles on an existing ActionsRuntime on its own. CleanForFree drops
 * the document, so later Iterate calls parse nothing.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.Serialization;
using Eco.ViewModel.Runtime;

// ReSharper disable once CheckNamespace
namespace Eco.Actions.Runtime
{
    public class ActionsRTCreator
    {
        /// <summary>
        /// The parsed source document; it stays set until CleanForFree clears it, and ParseXml
        /// returns at once while it is null.
        /// </summary>
        private XDocument _xdoc;

        public XDocument XDoc => _xdoc;

        public ActionsRTCreator(XDocument xdoc)
        {
            _xdoc = xdoc;
        }

        /// <summary>
        /// XDocument.Parse throws on malformed XML, so a bad string fails here before any
        /// ActionsRuntime exists.
        /// </summary>
        public static ActionsRTCreator LoadFromXmlString(string xml)
        {
            var vrtc = XDocument.Parse(xml);
            return new ActionsRTCreator(vrtc);
        }

        /// <summary>
        /// Each call builds a new ActionsRuntime and parses the whole document again, so repeated
        /// calls return separate objects that do not share state.
        /// </summary>
        public ActionsRuntime Iterate()
        {
            var result = new ActionsRuntime();
            ParseXml(result);
            return result;
        }

        /// <summary>
        /// Reads every child of the root in document order and dispatches on the element name;
        /// unknown names are skipped. A required attribute that is missing makes Attribute(...)
        /// return null and the following .Value throw NullReferenceException, which aborts the rest
        /// of the parse.
        /// </summary>
        private void ParseXml(ActionsRuntime ar)
        {
            if (_xdoc == null)
                return;
            // XDocument.Element only matches the root element, so a root not named "allactions"
            // yields null and no children are read, though FixUpAfterLoad still runs.
            var xeallactions = _xdoc.Element("allactions");
            if (xeallactions != null)
                foreach (var xevm in xeallactions.Elements())
                {
                    // aar is set only for the three action kinds; the shared block further down
                    // runs just when it is non-null, so menu groups, symbols, access groups and
                    // styles never reach it.
                    AbstractActionRuntime aar = null;
                    MenuGroupRuntime mg = null;
                    if (xevm.Name == "GlobalAction")
                    {
                        aar = new GlobalActionRuntime();
                        // The object is listed before its attributes are read; the shared block
                        // below fills the same instance, so the list entry sees those values.
                        ar.GlobalActions.Add(aar as GlobalActionRuntime);
                    }
                    else if (xevm.Name == "ContextAction")
                    {
                        aar=new ContextActionRuntime();
                        ar.ContextActions.Add(aar as ContextActionRuntime);
                        // OnlyInThis is read only when its first child node is an element; that
                        // element's idref must exist or the .Value call throws.
                        if (xevm.Element("OnlyInThis") != null && xevm.Element("OnlyInThis").FirstNode is XElement)
                            aar.OnlyInThis = (xevm.Element("OnlyInThis").FirstNode as XElement).Attribute("idref").Value;
                    }
                    else if (xevm.Name == "ClassAction")
                    {
                        aar = new ClassActionRuntime();
                        // The IsDragAction attribute alone picks the list: a value that
                        // lower-cases to "true" goes to ClassDragActions, anything else, or no
                        // attribute, goes to ClassActions.
                        if (xevm.Attribute("IsDragAction") != null && xevm.Attribute("IsDragAction").Value.ToLower() == "true")
                            ar.ClassDragActions.Add(aar as ClassActionRuntime);
                        else
                            ar.ClassActions.Add(aar as ClassActionRuntime);
                    }
                    else if (xevm.Name == "MenuGroup")
                    {
                        mg = new MenuGroupRuntime();
                        // Name, SortKey and Id are all required here; a missing one throws before
                        // the group is stored.
                        mg.Name = xevm.Attribute("Name").Value;
                        mg.SortKey = xevm.Attribute("SortKey").Value;
                        mg.Identity = xevm.Attribute("Id").Value;
                        // Keyed by Id; when two MenuGroup elements share an Id, the first one read
                        // is kept and later ones are dropped.
                        if (!ar.MenuGroups.ContainsKey(mg.Identity))
                            ar.MenuGroups.Add(mg.Identity, mg);
                    }
                    else if (xevm.Name == "Symbol")
                    {
                        var sy = new SymbolRuntime();
                        sy.Name = xevm.Attribute("Name").Value;
                        sy.XamlDefinition = xevm.Attribute("XamlDefinition").Value;
                        sy.Identity = xevm.Attribute("Id").Value;
                        // As with menu groups, the first Symbol with a given Id wins.
                        if (!ar.Symbols.ContainsKey(sy.Identity))
                            ar.Symbols.Add(sy.Identity, sy);
                    }
                    else if (xevm.Name == "AccessGroup")
                    {
                        var ag = new AccessGroupRuntime();
                        ag.Name = xevm.Attribute("Name").Value;
                        // EnableExpression and VisibleExpression are required and trimmed of
                        // surrounding whitespace; ViewEnableExpression and ActAsInterestGroup
                        // below are optional.
                        ag.EnableExpression = SafeTrim(xevm.Attribute("EnableExpression").Value);
                        ag.VisibleExpression = SafeTrim(xevm.Attribute("VisibleExpression").Value);
                        // Keeps the source element so later code can reach the raw XML of this
                        // group.
                        ag.XElementRef = xevm;
                        if (xevm.Attribute("ViewEnableExpression") != null)
                            ag.ViewEnableExpression = SafeTrim(xevm.Attribute("ViewEnableExpression").Value);
                        if (xevm.Attribute("ActAsInterestGroup") != null)
                            ag.ActAsInterestGroup = xevm.Attribute("ActAsInterestGroup").Value.ToLower() == "true";

                        ag.Identity = xevm.Attribute("Id").Value;
                        if (xevm.Element("AbstractActions") != null)
                        {
                            foreach (var xeab in xevm.Element("AbstractActions").Elements())
                            {
                                // Each child of AbstractActions adds its idref to ActionIdRefs in
                                // document order; duplicates are not filtered.
                                ag.ActionIdRefs.Add(xeab.Attribute("idref").Value);
                            }
                        }

                        if (xevm.Element("ViewModels") != null)
                        {
                            foreach (var xevmref in xevm.Element("ViewModels").Elements())
                            {
                                // View models are collected by their Name attribute rather than by
                                // an idref.
                                ag.ViewModelIdRefs.Add(xevmref.Attribute("Name").Value);
                            }
                        }

                        // The group goes into two maps. The Id map keeps the first group per Id
                        // and the name map keeps the first group per Name, so for colliding
                        // entries the two maps can point to different objects.
                        if (!ar.AccessGroups.ContainsKey(ag.Identity))
                            ar.AccessGroups.Add(ag.Identity, ag);
                        if (!ar.AccessGroupsByName.ContainsKey(ag.Name))
                            ar.AccessGroupsByName.Add(ag.Name, ag);
                        // The group is already in both maps, so assigning TaggedValues here still
                        // reaches the stored instance.
                        ag.TaggedValues = ViewModelParseHelper.TaggedValueParse(xevm);
                    }
                    else if (xevm.Name == "StylesInModel")
                    {
                        // Style data is parsed straight into ar; several StylesInModel elements
                        // each update the same style collections in turn.
                        ParseStylesInModel(ar,xevm);
                    }

                    // Attributes read with a bare .Value in this block are required on every
                    // action element of any of the three kinds; optional ones are guarded by a
                    // null check.
                    if (aar != null)
                    {
                        aar.XElementRef = xevm;
                        aar.ShortcutKeyModifierWindows =
                            xevm.Attribute("ShortcutKeyModifierWindows").Value.ToLower() == "true";
                        aar.ModelName = xevm.Attribute("Name").Value;
                        aar.ShortcutKey = xevm.Attribute("ShortcutKey").Value;
                        // Expression attributes are passed through SafeTrim so surrounding
                        // whitespace is removed before storage.
                        aar.ExecuteExpression = SafeTrim(xevm.Attribute("ExecuteExpression").Value);
                        aar.Presentation = xevm.Attribute("Presentation").Value;
                        aar.EnableExpression = SafeTrim(xevm.Attribute("EnableExpression").Value);
                        aar.DividerGroupTagSortKey = xevm.Attribute("DividerGroupTagSortKey").Value;
                        aar.ShortcutKeyModifierControl =
                            xevm.Attribute("ShortcutKeyModifierControl").Value.ToLower() == "true";
                        aar.ShortcutKeyModifierAlt = xevm.Attribute("ShortcutKeyModifierAlt").Value.ToLower() == "true";
                        aar.ShortcutKeyModifierShift =
                            xevm.Attribute("ShortcutKeyModifierShift").Value.ToLower() == "true";
                        // The action's Id comes from the element's Id attribute; nothing here
                        // checks it against other actions for uniqueness.
                        aar.Id = xevm.Attribute("Id").Value;

                        if (xevm.Attribute("ViewModelRootObjectExpression") != null)
                            aar.ViewModelRootObjectExpression =
                                SafeTrim(xevm.Attribute("ViewModelRootObjectExpression").Value);
                        // SubMenuGroup, DividerGroupTag and SubMenuGroupSortKey are required like
                        // the attributes above.
                        aar.SubMenuGroup = xevm.Attribute("SubMenuGroup").Value;
                        aar.DividerGroupTag = xevm.Attribute("DividerGroupTag").Value;
                        aar.SubMenuGroupSortKey = xevm.Attribute("SubMenuGroupSortKey").Value;
                        // AutoSave and SaveBeforeNavigate are optional; when absent the properties
                        // keep whatever default the action type gives them.
                        if (xevm.Attribute("AutoSave") != null && xevm.Attribute("AutoSave").Value != null)
                            aar.AutoSave = xevm.Attribute("AutoSave").Value.ToLower() == "true";
                        if (xevm.Attribute("SaveBeforeNavigate") != null && xevm.Attribute("SaveBeforeNavigate").Value != null)
                            aar.SaveBeforeNavigate = xevm.Attribute("SaveBeforeNavigate").Value.ToLower() == "true";
                        // ViewModelIsModal gates a group of attributes. When it is present,
                        // ViewModelExecuteExpressionAfterModalOk and ExecuteFrameworkRuntimeAction
                        // must also be present or the .Value calls throw.
                        if (xevm.Attribute("ViewModelIsModal") != null)
                        {
                            aar.ViewModelIsModal = xevm.Attribute("ViewModelIsModal").Value.ToLower() == "true";
                            aar.ViewModelExecuteExpressionAfterModalOk = SafeTrim(xevm.Attribute("ViewModelExecuteExpressionAfterModalOk").Value);
                            // The action name is lower-cased before matching, so "Save" and "SAVE"
                            // both map to Save. A value matching none of the branches leaves
                            // ExecuteFrameworkRuntimeAction unchanged.
                            var efrm = xevm.Attribute("ExecuteFrameworkRuntimeAction").Value.ToLower();
                            if (efrm == "save")
                                aar.ExecuteFrameworkRuntimeAction = ExecuteFrameworkRuntimeActionRT.Save;
                            else if (efrm == "refresh")
                                aar.ExecuteFrameworkRuntimeAction = ExecuteFrameworkRuntimeActionRT.Refresh;
                            else if (efrm == "undo")
                                aar.ExecuteFrameworkRuntimeAction = ExecuteFrameworkRuntimeActionRT.Undo;
                            else if (efrm == "redo")
                                aar.ExecuteFrameworkRuntimeAction = ExecuteFrameworkRuntimeActionRT.Redo;
                            else if (efrm == "exit")
                                aar.ExecuteFrameworkRuntimeAction = ExecuteFrameworkRuntimeActionRT.Exit;
                            else if (efrm == "none")
                                aar.ExecuteFrameworkRuntimeAction = ExecuteFrameworkRuntimeActionRT.None;
                            else if (efrm == "businessdelete")
                                aar.ExecuteFrameworkRuntimeAction = ExecuteFrameworkRuntimeActionRT.BusinessDelete;
                            else if (efrm == "domodalok")
                                aar.ExecuteFrameworkRuntimeAction = ExecuteFrameworkRuntimeActionRT.DoModalOk;
                            else if (efrm == "cancel")
                                aar.ExecuteFrameworkRuntimeAction = ExecuteFrameworkRuntimeActionRT.Cancel;
                            else if (efrm=="readonlymodetoogle" || efrm=="readonlymodetoggle")
                                aar.ExecuteFrameworkRuntimeAction = ExecuteFrameworkRuntimeActionRT.ReadOnlyModeToggle;
                            else if (efrm == "backwardsnav")
                                aar.ExecuteFrameworkRuntimeAction = ExecuteFrameworkRuntimeActionRT.BackwardsNav;
                            else if (efrm =="closepopup")
                                aar.ExecuteFrameworkRuntimeAction = ExecuteFrameworkRuntimeActionRT.ClosePopup;
                            else if (efrm == "saveandshowviewmodelasmodaldialogortab")
                                aar.ExecuteFrameworkRuntimeAction = ExecuteFrameworkRuntimeActionRT.SaveAndShowViewModelAsModalDialogOrTab;

                            // ViewModelIsPopUp is only looked at inside the ViewModelIsModal
                            // branch; on an element without ViewModelIsModal it is ignored.
                            if (xevm.Attribute("ViewModelIsPopUp") != null)
                            {
                                aar.ViewModelIsPopUp = xevm.Attribute("ViewModelIsPopUp").Value.ToLower() == "true";
                            }
                        }

                        // The target view model sits in a nested BringUpViewModel/Span element;
                        // both levels must exist, and the Span must then carry idref and Name.
                        if (xevm.Element("BringUpViewModel") != null && xevm.Element("BringUpViewModel").Element("Span") != null)
                        {
                            aar.BringUpViewModel_Identity = xevm
                                .Element("BringUpViewModel").Element("Span")
                                .Attribute("idref").Value;
                            aar.BringUpViewModel_Name = xevm.Element("BringUpViewModel").Element("Span")
                                .Attribute("Name").Value;
                            // The runtime name is derived from the Name just read, so it must be
                            // assigned after BringUpViewModel_Name.
                            aar.BringUpViewModel_RuntimeName = ViewModelRTCreator.GetAsRuntimeName(aar.BringUpViewModel_Name);
                            // ViewModelExecuteExpressionOnShow is read only when a view model is
                            // brought up; without BringUpViewModel/Span it is ignored.
                            if (xevm.Attribute("ViewModelExecuteExpressionOnShow") != null)
                            {
                                aar.ViewModelExecuteExpressionOnShow = SafeTrim(xevm.Attribute("ViewModelExecuteExpressionOnShow").Value);
                            }
                        }
                        // Unlike the expression above, the modal OK enable expression is read
                        // whether or not a view model is named.
                        if (xevm.Attribute("ViewModelModalOkEnableExpression") != null)
                        {
                            aar.ViewModelModalOkEnableExpression = SafeTrim(xevm.Attribute("ViewModelModalOkEnableExpression").Value);
                        }

                        // A report reference needs both BringUpReport and its Report child, and
                        // the Report element must carry idref and Name.
                        if (xevm.Element("BringUpReport") != null && xevm.Element("BringUpReport").Element("Report") != null)
                        {
                            aar.BringUpReport_Identity = xevm
                                .Element("BringUpReport").Element("Report")
                                .Attribute("idref").Value;
                            aar.BringUpReport_Name = xevm.Element("BringUpReport").Element("Report")
                                .Attribute("Name").Value;
                        }
                        // The menu group link is stored only as an idref; the MenuGroupRuntime it
                        // points to is not looked up here.
                        if (xevm.Element("MenuGroup") != null && xevm.Element("MenuGroup").Element("MenuGroup") != null)
                        {
                            aar.MenuGroup_Identity = xevm
                                .Element("MenuGroup").Element("MenuGroup")
                                .Attribute("idref").Value;
                        }

                        // The symbol link is likewise stored only as an idref into the Symbols
                        // map.
                        if (xevm.Element("Symbol") != null && xevm.Element("Symbol").Element("Symbol") != null)
                        {
                            aar.Symbol_Identity = xevm
                                .Element("Symbol").Element("Symbol")
                                .Attribute("idref").Value;
                        }

                        if (aar is ClassActionRuntime)
                        {
                            // The target class is read from ClassToPerformActionOn/Class, taking
                            // its idref and Name.
                            if (xevm.Element("ClassToPerformActionOn") != null &&
                                xevm.Element("ClassToPerformActionOn").Element("Class") != null)
                            {
                                (aar as ClassActionRuntime).ClassToPerformActionOn_Identity = xevm
                                    .Element("ClassToPerformActionOn").Element("Class")
                                    .Attribute("idref").Value;
                                (aar as ClassActionRuntime).ClassToPerformActionOn_Name = xevm
                                    .Element("ClassToPerformActionOn").Element("Class")
                                    .Attribute("Name").Value;
                            }

                            // When a DraggedArgumentClass/Class element is present, the action is
                            // marked as a drag action and records the dragged class's idref and
                            // Name.
                            if (xevm.Element("DraggedArgumentClass") != null &&
                                xevm.Element("DraggedArgumentClass").Element("Class") != null)
                            {
                                (aar as ClassActionRuntime).IsDragAction = true;
                                (aar as ClassActionRuntime).DraggedArgumentClass_Identity = xevm
                                    .Element("DraggedArgumentClass").Element("Class")
                                    .Attribute("idref").Value;
                                (aar as ClassActionRuntime).DraggedArgumentClass_Name = xevm
                                    .Element("DraggedArgumentClass").Element("Class")
                                    .Attribute("Name").Value;
                            }
                        }
                        else if (aar is ContextActionRuntime)
                        {
                            // The view model context and the OnlyInThis nesting name are read only
                            // when ViewModelContext/Span exists.
                            if (xevm.Element("ViewModelContext") != null &&
                                xevm.Element("ViewModelContext").Element("Span") != null)
                            {
                                (aar as ContextActionRuntime).ViewModelContext_Identity = xevm
                                    .Element("ViewModelContext").Element("Span")
                                    .Attribute("idref").Value;
                                (aar as ContextActionRuntime).ViewModelContext_Name = xevm
                                    .Element("ViewModelContext").Element("Span")
                                    .Attribute("Name").Value;
                                (aar as ContextActionRuntime).OnlyInThisNesting_Name=xevm.Element("OnlyInThis")?.Element("Nesting")?.Attribute("Name")?.Value;
                            }
                        }

                        aar.TaggedValues = ViewModelParseHelper.TaggedValueParse(xevm);

                        // AreYouSureQuestion gates the confirmation texts; when it is present,
                        // both verb attributes are required.
                        if (xevm.Attribute("AreYouSureQuestion") != null)
                        {
                            aar.AreYouSureQuestion = xevm.Attribute("AreYouSureQuestion").Value;
                            aar.AreYouSureExecuteVerb = xevm.Attribute("AreYouSureExecuteVerb").Value;
                            aar.AreYouSureCancelVerb = xevm.Attribute("AreYouSureCancelVerb").Value;
                        }

                        // The hints are optional and independent of each other.
                        if (xevm.Attribute("HintWhenEnabled") != null)
                            aar.HintWhenEnabled = xevm.Attribute("HintWhenEnabled").Value;
                        if (xevm.Attribute("HintWhenDisabled") != null)
                            aar.HintWhenDisabled = xevm.Attribute("HintWhenDisabled").Value;
                    }
                }

            // Runs once after the loop has read every element, so it sees all actions, groups and
            // symbols together; a document with no allactions root still reaches this call.
            ar.FixUpAfterLoad();
        }

        /// <summary>
        /// Returns null unchanged and otherwise removes leading and trailing whitespace; for
        /// example "  a = b " becomes "a = b".
        /// </summary>
        private string SafeTrim(string value)
        {
            if (value != null)
                return value.Trim();
            return value;
        }

        /// <summary>
        /// To use the update of the stylesinmodel without parsing the whole ar. 
        /// Like we need for and increment update of changed css classes
        /// </summary>
        public void ParseStylesInModel(ActionsRuntime ar, XElement xeStylesInModel)
        {       
            // Returns without touching ar when either argument is null, so StylesLastUpdateTime is
            // only stamped when parsing actually happens.
            if (xeStylesInModel==null || ar == null)
                return;
            var StyleColorProperties = xeStylesInModel.Element("StyleColorProperties");
            var StyleDefinitions = xeStylesInModel.Element("StyleDefinitions");
            var StyleFontProperties = xeStylesInModel.Element("StyleFontProperties");
            var StyleTargetTypes = xeStylesInModel.Element("StyleTargetTypes");
            var StyleThemeMeasures = xeStylesInModel.Element("StyleThemeMeasures");
            var FastTrackCSS = xeStylesInModel.Attribute("FastTrackCSS");

            // One id-to-element index shared by all style sections. Elements are added in the
            // order target types, fonts, colors, theme measures, and the first element with a
            // given id is kept. If a color and a target type share an id, the target type wins and
            // the color is neither indexed nor applied.
            var indexedstuff = new Dictionary<string, XElement>();
            // Target types and fonts are only indexed, not applied. Style definitions look them up
            // later by idref, which is why both sections are indexed before definitions are read.
            if ((StyleTargetTypes != null) && (StyleTargetTypes.HasElements))
            {
                foreach (var StyleTarget in StyleTargetTypes.Elements())
                {
                    // Every element in these sections must carry an id attribute or the .Value
                    // call throws.
                    if (!indexedstuff.ContainsKey(StyleTarget.Attribute("id").Value))
                        indexedstuff.Add(StyleTarget.Attribute("id").Value, StyleTarget);
                }
            }

            if ((StyleFontProperties != null) && (StyleFontProperties.HasElements))
            {
                foreach (var fontelem in StyleFontProperties.Elements())
                {
                    if (!indexedstuff.ContainsKey(fontelem.Attribute("id").Value))
                        indexedstuff.Add(fontelem.Attribute("id").Value, fontelem);
                }
            }

            if ((StyleColorProperties != null) && (StyleColorProperties.HasElements))
            {
                foreach (var colorelem in StyleColorProperties.Elements())
                {
                    // A color is applied only the first time its id appears; a repeated id skips
                    // both the index entry and the theme color update.
                    if (!indexedstuff.ContainsKey(colorelem.Attribute("id").Value))
                    {
                        indexedstuff.Add(colorelem.Attribute("id").Value, colorelem);
                        // Every color element is indexed, but only those flagged as theme colors
                        // create or update a theme color; the rest are reachable only through
                        // definitions that reference them.
                        CreateOrUpdateStyleColorPropertiesFromXml(colorelem,indexedstuff,ar);
                    }
                }
            }

            // Definitions run after target types, fonts and colors are indexed, so their idrefs
            // can resolve. Theme measures are indexed afterwards and cannot be referenced from
            // definitions.
            if (StyleDefinitions != null)
            {
                foreach (var StyleDefinitionselement in StyleDefinitions.Elements())
                {
                    CreateOrUpdateStyleDefinitionFromXml(StyleDefinitionselement, indexedstuff,ar);
                }
            }
            if (StyleThemeMeasures != null)
            {
                // Measures follow the same first-id-wins rule as colors and are applied once per
                // distinct id.
                foreach (var setellt in StyleThemeMeasures.Elements())
                {
                    if (!indexedstuff.ContainsKey(setellt.Attribute("id").Value))
                    {
                        indexedstuff.Add(setellt.Attribute("id").Value, setellt);
                        CreateOrUpdateStyleThemeMeasuresFromXml(setellt,indexedstuff,ar);
                    }
                }
            }

            // FastTrackCSS is only overwritten when the attribute exists; an incremental update
            // without it keeps the previous value.
            if (FastTrackCSS != null)
            {
                ar.FastTrackCSS = FastTrackCSS.Value;
            }
            // Stamped in UTC on every call that passes the null guard, even when no section was
            // present.
            ar.StylesLastUpdateTime = System.DateTime.UtcNow;
        }

       
        private void CreateOrUpdateStyleColorPropertiesFromXml(XElement colorelem, Dictionary<string, XElement> indexedstuff, ActionsRuntime ar)
        {
            var IsThemeColor = colorelem.Attribute("IsThemeColor");
            // The flag must be exactly "True"; "true" or any other casing does not mark a theme
            // color.
            if ((IsThemeColor!=null) && (IsThemeColor.Value=="True"))
            {
                var name=colorelem.Attribute("Name").Value;
                var redcolor = colorelem.Attribute("R").Value;
                var blucolor = colorelem.Attribute("B").Value;
                var greecolor = colorelem.Attribute("G").Value;
                var alphacolor = colorelem.Attribute("A").Value;
                // The theme color is fetched or created by name, so several color elements with
                // the same Name update one object, and the last one read wins.
                var themecolor = ar.GetOrCreateThemeColor(name);
                byte pb;
                // Each channel is set only when its text parses as a byte from 0 to 255. For
                // example an A of "300" or "x" fails TryParse and keeps the channel's current
                // value. The R, B, G and A attributes themselves are still required.
                if (byte.TryParse(alphacolor, out pb))
                    themecolor.A = pb;
                if (byte.TryParse(redcolor, out pb))
                    themecolor.R = pb;
                if (byte.TryParse(greecolor, out pb))
                    themecolor.G = pb;
                if (byte.TryParse(blucolor, out pb))
                    themecolor.B = pb;
            }
        }

        /// <summary>
        /// Updates the named theme measure from the element; Name is required, while IsPx, ValuePx
        /// and ValueStr are optional.
        /// </summary>
        private void CreateOrUpdateStyleThemeMeasuresFromXml(XElement colorelem, Dictionary<string, XElement> indexedstuff, ActionsRuntime ar)
        {
            var name = colorelem.Attribute("Name").Value;
            var IsPx = colorelem.Attribute("IsPx")?.Value;
            var ValuePx = colorelem.Attribute("ValuePx")?.Value;
            var ValueStr = colorelem.Attribute("ValueStr")?.Value;
            // Measures are fetched or created by name, so repeated names update one object.
            var themecolor = ar.GetOrCreateStyleThemeMeasures(name);
            bool pb;
            // bool.TryParse ignores case, so "true" and "True" both parse; a missing or
            // unparseable value keeps the current IsPx.
            if (bool.TryParse(IsPx, out pb))
                themecolor.IsPx = pb;
            int pi;
            // ValuePx changes only when the text parses as an int; for example "12" sets 12, while
            // "12px" or a missing attribute keeps the previous value.
            if (int.TryParse(ValuePx, out pi))
                themecolor.ValuePx = pi;
            // ValueStr is always overwritten, so a missing attribute sets it to null.
            themecolor.ValueStr=ValueStr;
        }

        /// <summary>
        /// Fills one style definition from its StyleTargets, resolving each target's type, colors
        /// and font through the index built by ParseStylesInModel.
        /// </summary>
        private void CreateOrUpdateStyleDefinitionFromXml(XElement StyleDefinitionselement, Dictionary<string, XElement> indexedstuff, ActionsRuntime ar)
        {
            // Name is required; it is read before the StyleTargets check, so a definition without
            // a Name attribute throws even if it has no targets.
            var name = StyleDefinitionselement.Attribute("Name").Value;

            var StyleTargets = StyleDefinitionselement.Element("StyleTargets");
            if (StyleTargets == null)
                return;
            var xetargets = StyleTargets.Elements("StyleTarget");

            // A definition with an empty Name is skipped entirely.
            if (!string.IsNullOrEmpty(name))
            {
                var stylerndef = ar.GetOrCreateStyleDefinitionRuntime(StyleDefinitionselement.Attribute("Name").Value);
                foreach (var xetarget in xetargets)
                {
                    var xstyletargettype = xetarget.Element("StyleTargetType");
                    if (xstyletargettype != null)
                    {
                        var xstyletargettypeele = xstyletargettype.Element("StyleTargetType");
                        if (xstyletargettypeele != null)
                        {
                            XElement descriptor;
                            // The target type's idref must be in the index; an unresolved
                            // reference skips this target without error.
                            if (indexedstuff.TryGetValue(xstyletargettypeele.Attribute("idref").Value, out descriptor))
                            {
                                // The style target is keyed by the Name of the resolved target
                                // type element, so two targets resolving to the same type update
                                // the same StyleTargetRuntime.
                                var styletargetRT = stylerndef.GetOrCreateStyleTargetRuntime(SafeGetAttribute(descriptor, "Name"),true);

                                // SafeGetAttribute returns "" for a missing attribute. Every
                                // layout property is therefore overwritten on each update, and an
                                // attribute dropped from the XML clears the old value instead of
                                // keeping it.
                                styletargetRT.AlignHorizontal = SafeGetAttribute(xetarget, "AlignHorizontal");
                                styletargetRT.AlignVertical = SafeGetAttribute(xetarget, "AlignVertical");

                                styletargetRT.BorderBottom = SafeGetAttribute(xetarget, "BorderBottom");
                                styletargetRT.BorderTop = SafeGetAttribute(xetarget, "BorderTop");
                                styletargetRT.BorderLeft = SafeGetAttribute(xetarget, "BorderLeft");
                                styletargetRT.BorderRight = SafeGetAttribute(xetarget, "BorderRight");

                                styletargetRT.BorderTopLeftRadius = SafeGetAttribute(xetarget, "BorderTopLeftRadius");
                                styletargetRT.BorderTopRightRadius = SafeGetAttribute(xetarget, "BorderTopRightRadius");
                                styletargetRT.BorderBottomLeftRadius = SafeGetAttribute(xetarget, "BorderBottomLeftRadius");
                                styletargetRT.BorderBottomRightRadius = SafeGetAttribute(xetarget, "BorderBottomRightRadius");

                                styletargetRT.MarginBottom = SafeGetAttribute(xetarget, "MarginBottom");
                                styletargetRT.MarginTop = SafeGetAttribute(xetarget, "MarginTop");
                                styletargetRT.MarginLeft = SafeGetAttribute(xetarget, "MarginLeft");
                                styletargetRT.MarginRight = SafeGetAttribute(xetarget, "MarginRight");

                                styletargetRT.PaddingBottom = SafeGetAttribute(xetarget, "PaddingBottom");
                                styletargetRT.PaddingTop = SafeGetAttribute(xetarget, "PaddingTop");
                                styletargetRT.PaddingLeft = SafeGetAttribute(xetarget, "PaddingLeft");
                                styletargetRT.PaddingRight = SafeGetAttribute(xetarget, "PaddingRight");


                                styletargetRT.Animation = SafeGetAttribute(xetarget, "Animation");
                                styletargetRT.HeightMax = SafeGetAttribute(xetarget, "HeightMax");
                                styletargetRT.HeightMin = SafeGetAttribute(xetarget, "HeightMin");
                                styletargetRT.WidthMax = SafeGetAttribute(xetarget, "WidthMax");
                                styletargetRT.WidthMin = SafeGetAttribute(xetarget, "WidthMin");
                                styletargetRT.Shadow = SafeGetAttribute(xetarget, "Shadow");


                               // Fill, stroke and font colors each follow the same pattern: a
                               // wrapper element holds a StyleColorProperties reference whose
                               // idref is looked up in the index. An unresolved idref leaves the
                               // previous color in place.
                               var xecolorfill= xetarget?.Element("StyleColorPropertiesFill");
                                var xetryfill = xecolorfill?.Element("StyleColorProperties");
                                if (xetryfill != null)
                                {
                                    XElement descriptorred;
                                    if (indexedstuff.TryGetValue(xetryfill.Attribute("idref").Value, out descriptorred))
                                    {
                                        // Any indexed color can be referenced here, theme color or
                                        // not, because ParseStyleColor reads the element's A, R, G
                                        // and B attributes directly.
                                        styletargetRT.ColorFill = ParseStyleColor(descriptorred);
                                    }
                                }
                               var xecolorstroke=xetarget?.Element("StyleColorPropertiesStroke");
                                var xetrystroke=xecolorstroke?.Element("StyleColorProperties");
                                if (xetrystroke != null)
                                {
                                    XElement descriptorred;
                                    if (indexedstuff.TryGetValue(xetrystroke.Attribute("idref").Value, out descriptorred))
                                    {
                                        styletargetRT.ColorStroke = ParseStyleColor(descriptorred);
                                    }
                                }

                                var xecolorfont = xetarget?.Element("StyleColorPropertiesFont");
                                var xetryfont = xecolorfont?.Element("StyleColorProperties");
                                if (xetryfont != null)
                                {
                                    XElement descriptorred;
                                    if (indexedstuff.TryGetValue(xetryfont.Attribute("idref").Value, out descriptorred))
                                    {
                                        styletargetRT.ColorFont = ParseStyleColor(descriptorred);
                                    }
                                }

                                // The font reference points to an indexed StyleFontProperties
                                // element, whose FontDecoration, FontFamily, FontWeight and Size
                                // attributes are then required.
                                var xefont=xetarget?.Element("StyleFontProperties");
                                var xetryfontprop = xefont?.Element("StyleFontProperties");
                                if (xetryfontprop != null)
                                {
                                    XElement descriptorred;
                                    if (indexedstuff.TryGetValue(xetryfontprop.Attribute("idref").Value, out descriptorred))
                                    {
                                        styletargetRT.FontDecoration = descriptorred.Attribute("FontDecoration").Value;
                                        styletargetRT.FontFamily = descriptorred.Attribute("FontFamily").Value;
                                        styletargetRT.FontWeight = descriptorred.Attribute("FontWeight").Value;
                                        styletargetRT.FontSize = descriptorred.Attribute("Size").Value;
                                        // Italic gates the style flags. When it is present, Bold,
                                        // Strikethrough and Underline must also be present, and
                                        // each is true only for the exact text "True".
                                        if (descriptorred.Attribute("Italic") != null)
                                        {
                                            styletargetRT.Italic = (descriptorred.Attribute("Italic")).Value == "True";
                                            styletargetRT.Bold = (descriptorred.Attribute("Bold")).Value == "True";
                                            styletargetRT.Strikethrough = (descriptorred.Attribute("Strikethrough")).Value == "True";
                                            styletargetRT.Underline = (descriptorred.Attribute("Underline")).Value == "True";
                                            // FileNameInFontsDir is optional and only read inside
                                            // the Italic branch.
                                            if (descriptorred.Attribute("FileNameInFontsDir") != null)
                                                styletargetRT.FileNameInFontsDir = descriptorred.Attribute("FileNameInFontsDir").Value;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new color object on each call, copying the four channel attributes as raw
        /// strings with no range check; all four attributes are required.
        /// </summary>
        private StyleColorRuntime ParseStyleColor(XElement xecolorprops)
        {
            var clr=new StyleColorRuntime();
            clr.A = xecolorprops.Attribute("A").Value;
            clr.R = xecolorprops.Attribute("R").Value;
            clr.G = xecolorprops.Attribute("G").Value;
            clr.B = xecolorprops.Attribute("B").Value;

            return clr;
        }

        /// <summary>
        /// Turns a missing attribute into an empty string so the callers can assign the result
        /// without null checks.
        /// </summary>
        string SafeGetAttribute(XElement xechild, string v)
        {
            var zap = xechild.Attribute(v);
            if (zap != null && zap.Value != null)
                return zap.Value;

            return "";
        }


        /// <summary>
        /// Releases the document. After this, Iterate returns a fresh ActionsRuntime with nothing
        /// parsed into it, and FixUpAfterLoad is not run.
        /// </summary>
        public void CleanForFree()
        {
            if (_xdoc != null)
                _xdoc = null;
        }
    }

    /// <summary>
    /// Holds one named layout measure parsed from StyleThemeMeasures.
    /// </summary>
    public class StyleThemeMeasuresRuntime
    {
        public string Name { get; set; }        
        public bool IsPx { get; set; }
        /// <summary>
        /// Stays null until an element supplies a ValuePx that parses as an int.
        /// </summary>
        public int? ValuePx { get; set; }      
        public string ValueStr { get; set; }
    }

    /// <summary>
    /// Holds one named theme color with byte channels, updated in place by later color elements
    /// with the same name.
    /// </summary>
    public class StyleDefinitionRuntimeThemeColor
    {
        public string Name { get; set; }
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        /// <summary>
        /// Formats the channels in A, R, G, B order as uppercase hex. For example A=255, R=16,
        /// G=32, B=0 gives BitConverter text "FF-10-20-00", which becomes "#FF102000" once the
        /// dashes are removed.
        /// </summary>
        public object AsHex()
        {
            return  "#" + System.BitConverter.ToString(new byte[] { A, R, G, B }).Replace("-", string.Empty);
        }
    }

    /// <summary>
    /// Holds one named style definition and its style targets, keyed by the target type name.
    /// </summary>
    public class StyleDefinitionRuntime
    {
        public string Name { get; set; }

        private Dictionary<string,StyleTargetRuntime> _StyleTargetRuntimeDictionary=new Dictionary<string, StyleTargetRuntime>();
        public Dictionary<string, StyleTargetRuntime> StyleTargetRuntimeDictionary => _StyleTargetRuntimeDictionary;

        /// <summary>
        /// Looks the name up and adds a new target carrying that name when it is missing and
        /// createifnotfound is true; with createifnotfound false, a missing name returns null. The
        /// same instance is returned on later calls, so callers update it in place.
        /// </summary>
        public StyleTargetRuntime GetOrCreateStyleTargetRuntime(string name, bool createifnotfound)
        {
            if (!_StyleTargetRuntimeDictionary.ContainsKey(name))
            {
                if (createifnotfound)
                    _StyleTargetRuntimeDictionary.Add(name, new StyleTargetRuntime() {Name = name});
                else
                    return null;
            }

            return _StyleTargetRuntimeDictionary[name];
        }
    }
}
