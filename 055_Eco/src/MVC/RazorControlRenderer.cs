using Eco.Actions.Runtime;
using Eco.BootstrapLayout;
using Eco.Handles;
using Eco.Logging;
using Eco.Support;
using Eco.UmlRt;
using Eco.ViewModel.Runtime;
using HtmlTags;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace Eco.MVC
{
    public class RazorControlRenderer : HTMLControlRenderer
    {
        public static string PlacedButtonPrefix = "b.";
        /// <summary>
        /// Setup generic properties for Razor. Customize by deriving from the RazorControlRenderer. Requires CssClassNameValidator.AllowInvalidCssClassNames to be set to true
        /// </summary>
        public RazorControlRenderer()
        {
            // Set globally on each construction, because the status expressions added as classes
            // (such as "@if(...) {<text>hidden</text>}") are not valid CSS class names and would
            // otherwise be rejected by HtmlTags.
            HtmlTags.CssClassNameValidator.AllowInvalidCssClassNames = true;
            // Every generated model expression is rooted at this name, so it must match the model
            // variable of the Razor page, for example Model.GetvCurrentMember("Class","Member").
            ViewModelRoot = "Model";//_Model["TodoItems/serverBinder"] Model["Todoitem"]...
            StyleColumnName = "Style";
            StyleClassColumnName = "CssClass";
        }

        /// <summary>
        /// Get a razor parameter structure
        /// </summary>
        /// <param name="value">The value to be put inside the filter. Don't supply pre or post quote like this: "\"value\""</param>
        /// <param name="quoteIt">Should the value be quoted, default true</param>
        /// <returns></returns>
        static private RazorParameter RazorParam(string value, bool quoteIt = true)
        {
            return new RazorParameter() { value = value, quoteIt = quoteIt };
        }

        /// <summary>
        /// Generates a function call like this: objectName.functionName(parameters).
        /// Pass parameters as structures with two parameters (parameter, quote_it).
        /// By default all parameters are quoted.
        /// Technically the class has been created for getting around the below:
        /// 1) that if we supply an extra string to the function, we don't know at what position it should be.
        /// 2) for constants (like in the avg case above, we don't know if a new parameter value=quote(value) addition would be correct.
        /// 
        /// So by supplying a parameter as a structure, we implicitly provide all needed information for formatting as we see fit.
        /// </summary>
        /// <param name="objectName">The objectname to be used, sets the function on the object.</param>
        /// <param name="functionName">The function name.</param>
        /// <param name="parameters">All initial parameters to be placed as the definition.</param>
        /// <returns></returns>
        private string RazorFunction(string objectName, string functionName, params RazorParameter[] parameters)
        {
            // With an empty or null objectName the call is emitted unqualified, for example
            // Count().
            string res = "";
            if (!string.IsNullOrEmpty(objectName))
                res += objectName + ".";
            res += functionName;
            if (parameters != null)
            {
                List<RazorParameter> theParameters = new List<RazorParameter>(parameters);
                // Parameters are joined by commas in the order given, for example
                // RazorFunction("row0", "Avg", RazorParam("value")) gives row0.Avg("value").
                res += "(" + string.Join(",", theParameters.ConvertAll(param => param.ToString())) + ")";
            }
            else
                res += "()";
            return res;
        }

        //This type is useful to produce expressions that look like this:
        //"row0.Count()"
        //"row0.Avg(\"value\")"
        //"row0.OtherFunction(42)"
        //"row0.ThirdFunction() // In this case an extra quoting switch is considered.
        private class RazorParameter
        {
            public string value;
            public bool quoteIt; //Should value be quoted: no for numericals, yes for string parameters.

            public override string ToString()
            {
                // Quoting only wraps the value in double quotes and escapes nothing, so a value
                // that contains a quote produces broken Razor code.
                return quoteIt ? "\"" + value + "\"" : value;
            }
        }
        protected override HtmlTag GetHtmlForFileUpload(ViewModelColumn vcol)
        {
            string maxFileSize = vcol.TaggedValues.ValueForTag("MaxFileSizeInBytes", "");
            string acceptFiles = vcol.TaggedValues.ValueForTag("AcceptFiles", "");

            HtmlTag uploadDiv = new HtmlTag("div").AddClass(BEM_BlockName[CSSControlType.ctFile] + "__inner");
            //field itself
            HtmlTag inputTag = new HtmlTag("input"); uploadDiv.Append(inputTag);

            //This gets the value of the VM_CurrentMemberName variable containing the VM class name.
            string curMember = RazorFunction(ViewModelRoot, VMClass.GetvCurrentMember_nameOf, RazorParam(vcol.ViewModelClass.RuntimeName), RazorParam(vcol.RuntimeName));

            inputTag.Attr("type", "file");
            inputTag.Attr("file-upload", "");

            // The hidden input below uses the same binding name, so the form always posts that
            // field even when no file is chosen.
            inputTag.Attr("name", VMClassBinder.GetBindingName(vcol, false));

            //Previously the hidden input was just added after the file input field
            HtmlTag uploadHidden = new HtmlTag("input"); uploadHidden.Attr("type", "hidden"); uploadHidden.Attr("name", VMClassBinder.GetBindingName(vcol, false)); uploadDiv.Append(uploadHidden);

            //Add a place to click for uploading the file - before this, the Bootstrap.js library took care of this.
            HtmlTag submitTag = new HtmlTag("input"); submitTag.Attr("type", "submit"); submitTag.Attr("value", "OK"); uploadDiv.Append(submitTag);

            // The id is GetInputId, "VMClass.Column", so scripts and styles can target it.
            AddIdToTag(vcol, inputTag); //JavaScript or CSS can't point to the seed - set it to the real id.
            AddReadOnlyExpression(vcol, inputTag); //As this is not a text input, also readonly means disabled.
            AddDisableExpression(vcol, inputTag); //As this is not a text input, also readonly means disabled.

            return uploadDiv;
        }

        protected override string Get_modelExpressionForVMClass(ViewModelColumn vcol)
        {
            // A single object is reached through GetvCurrent on the root, while inside a grid the
            // enclosing foreach variable (row plus nesting postfix) is the object itself.
            if (!vcol.ViewModelClass.DisplayAsGrid)
                return string.Format("{0}.{1}(\"{2}\")", ViewModelRoot, VMClass.GetvCurrent_nameOf, vcol.ViewModelClass.RuntimeName);
            else
                return "row" + vcol.ViewModelClass.NestingLevelPostfix;
        }

        protected override string Get_modelExpressionForColumn(ViewModelColumn vcol) //Add @ if this is not inside a group...
        {
            if (!vcol.ViewModelClass.DisplayAsGrid)
            {
                if (vcol.DetailAssociation == null)
                    return RazorFunction(ViewModelRoot, VMClass.GetvCurrentMember_nameOf, RazorParam(vcol.ViewModelClass.RuntimeName), RazorParam(vcol.RuntimeName));
                else
                    //When the vcol has a detail association it is a placed column with automatic relations also to deeper levels so create request for object instead of a value
                    return RazorFunction(ViewModelRoot, VMClass.GetvCurrentListMember_nameOf, RazorParam(vcol.ViewModelClass.RuntimeName), RazorParam(vcol.RuntimeName));
            }
            else
                return string.Format("row" + vcol.ViewModelClass.NestingLevelPostfix + "[\"{0}\"]", vcol.RuntimeName);
        }
        protected override string Get_boolValueExpressionForColumn(ViewModelColumn vcol)
        {
            if (!vcol.ViewModelClass.DisplayAsGrid)
            {
                return RazorFunction(ViewModelRoot, VMClass.GetvCurrentBoolValue_nameOf, RazorParam(vcol.ViewModelClass.RuntimeName), RazorParam(vcol.RuntimeName));
            }
            else
            {
                return RazorFunction("row" + vcol.ViewModelClass.NestingLevelPostfix + "[\"" + vcol.RuntimeName + "\"]", MvcRazorHtmlHelper.GetvCurrentBoolValueGridRow_nameOf);
            }
        }


        protected override string Get_modelExpressionForColumnWhenGridList(ViewModelColumn vcol)
        {
            //In the contained singles or in a placed grid the Get_ModelExpressionForColumn(VMClass) method should have been called, so it IS a list if it has a detail association or contains a singular object
            if (vcol.DetailAssociation == null)
                return RazorFunction(ViewModelRoot, VMClass.GetvCurrentMember_nameOf, RazorParam(vcol.ViewModelClass.RuntimeName), RazorParam(vcol.RuntimeName));
            else
                return RazorFunction(ViewModelRoot, VMClass.GetvCurrentListMember_nameOf, RazorParam(vcol.ViewModelClass.RuntimeName), RazorParam(vcol.RuntimeName));
        }

        private string GetDisplayFilter(ViewModelColumn c)
        {
            string lang;
            string formatString = "";

            // handle parametrized tagged value
            if (GetFormatStringFromStyleRef(c, out lang, out formatString, false))
                formatString = formatString.Trim('{', '}');

            //// handle expression code result types
            if (c.ExpressionResultType != null)
            {
                // Nullable types are stripped so that DateTime? also gets the default date format.
                Type objectType = c.ExpressionResultType.ObjectType.StripNullable();

                if (objectType == typeof(DateTime))
                {
                    //DateTime type not having a formatString:
                    if (string.IsNullOrEmpty(formatString))
                    {
                        // A ForcedFormat artifact is returned as is and replaces the default "d"
                        // only when no format string came from the style reference.
                        if (c.SpawnedArtifacts.ContainsKey("ForcedFormat"))
                        {
                            return c.SpawnedArtifacts["ForcedFormat"] as string;
                        }
                        else
                        {
                            formatString = "d";
                        }
                    }
                }
            }

            return formatString;
        }
        protected override string GetHtmlTextForComboboxPresentationNotEditable(ViewModelColumn vcol)
        {
            return "@" + RazorFunction("Html", MvcRazorHtmlHelper.DisplayMemberForvCurrent_nameof, RazorParam(vcol.ViewModelClass.RuntimeName), RazorParam(vcol.RuntimeName + "_ComboboxPresentation"), RazorParam(""));
        }

        protected override string Get_DisplayExpressionForColumn(ViewModelColumn vcol, out HtmlTag displayIsMarkup)
        {
            displayIsMarkup = null;
            string startEncode = "";
            string stopEncode = "";

            // Html.Raw skips Razor encoding, so this is applied only when the column is tagged as
            // HTML or as an SVG blob.
            if (vcol.TaggedValueLocalAndModelInfo("DataIsHtml").ToLower() == "true" ||
                vcol.TaggedValueLocalAndModelInfo(EcoTaggedValues.BlobType.Tag).ToLower() == "svg" //Today SVG is the only BLOB that is rendered as HTML
                )
            {
                startEncode = "Html.Raw(";
                stopEncode = ")";
            }

            //If this is a vcol with an IClass reference:
            //Create a an expression with a leading "@" for both columns and vmclasses:
            string displayFormat = GetDisplayFilter(vcol);
            // Outside a grid, object-typed columns display through the vCurrent helper and are
            // given the class name; every other case reads the member from the object of its
            // view-model class.
            if (!vcol.ViewModelClass.DisplayAsGrid && (vcol.ExpressionResultType.ClassifierType == UmlRt.ClassifierType.Class || vcol.ExpressionResultType.ClassifierType == UmlRt.ClassifierType.Class)) //Beware with HTML escaping at e.g. column.IClass.Description!!
                return "@" + startEncode + RazorFunction("Html", MvcRazorHtmlHelper.DisplayMemberForvCurrent_nameof, RazorParam(vcol.ViewModelClass.RuntimeName), RazorParam(vcol.RuntimeName), RazorParam(displayFormat)) + stopEncode;
            else
                return "@" + startEncode + RazorFunction("Html", MvcRazorHtmlHelper.DisplayMember_nameOf, RazorParam(Get_modelExpressionForVMClass(vcol), false), RazorParam(vcol.RuntimeName), RazorParam(displayFormat)) + stopEncode; //false=noQuoting
        }

        protected override void AddModelExpressionForColumn(ViewModelColumn vcol, HtmlTag addToTag, string ngModelExtraForCombos = "")
        {
            HtmlTag displayMarkup;
            // A textarea takes its content as text, while other inputs take it through the value
            // attribute; only the textarea gets a name here.
            if (addToTag.TagName().ToLower() == "textarea")
            {
                addToTag.Attr("name", VMClassBinder.GetBindingName(vcol, false));
                addToTag.Text(Get_DisplayExpressionForColumn(vcol, out displayMarkup));
            }
            else
            {
                addToTag.Attr("value", Get_DisplayExpressionForColumn(vcol, out displayMarkup));
            }
        }

        //Output of razor status code: For multiple template lines vcol:Status returns "attribute, class, style" as content of the markup.
        //status: "ReadOnly" | "Enabled" | "Visible" | "Style"
        protected override string Get_StatusExpressionForColumn(ViewModelColumn vcol, string statusValueName)
        {
            string retVal = RazorFunction("Html", MvcRazorHtmlHelper.GetStatus_nameof, RazorParam(vcol.ViewModelClass.RuntimeName + "_" + vcol.RuntimeName + statusValueName));
            return retVal;
        }

        protected string Get_SearchMoreEnable(string searchMoreVar)
        {
            string retVal = RazorFunction("Html", MvcRazorHtmlHelper.GetSearchMoreEnable_nameof, RazorParam(searchMoreVar));
            return retVal;
        }

        protected string Get_SearchMoreVisible(string searchMoreVar)
        {
            string retVal = RazorFunction("Html", MvcRazorHtmlHelper.GetSearchMoreVisible_nameof, RazorParam(searchMoreVar));
            return retVal;
        }

        protected override string GetSourceUrlExpressionForBlob(ViewModelColumn vcol)
        {
            if (vcol.ViewModelClass.DisplayAsGrid) //vcol shares URL for all instances of rows in grid (Session insert state id to retrieve correct file in db)
                return "@" + RazorFunction("Html", MvcRazorHtmlHelper.GetVMImageUrl_nameof, RazorParam("row" + vcol.ViewModelClass.NestingLevelPostfix, false), RazorParam(vcol.RuntimeName));
            else
            {
                string expr = "@" + RazorFunction("Html", MvcRazorHtmlHelper.GetVMImageUrl_nameof, RazorParam(RazorFunction(ViewModelRoot, VMClass.GetvCurrent_nameOf, RazorParam(vcol.ViewModelClass.RuntimeName)), false), RazorParam(vcol.RuntimeName));
                return expr;
            }
        }

        protected override void AddDisableExpression(ViewModelColumn vcol, HtmlTag addToTag, bool forceToReadOnly = false)
        {
            // When forceToReadOnly is set no disabled expression is added; the caller is expected
            // to use AddReadOnlyExpression with the same flag.
            if (!forceToReadOnly)
                addToTag.Attr(string.Format("@if(!{0}) {{<text>disabled</text>}}", Get_StatusExpressionForColumn(vcol, "_Enabled")));
        }
        protected override void AddReadOnlyExpression(ViewModelColumn vcol, HtmlTag addToTag, bool forceToReadOnly = false)
        {
            if (forceToReadOnly)
                addToTag.Attr("readonly");
            else
                addToTag.Attr(string.Format("@if({0}) {{<text>readonly</text>}}", Get_StatusExpressionForColumn(vcol, "_ReadOnly")));
        }
        public override void AddShowExpression(ViewModelColumn vcol, HtmlTag addToTag, bool EnableExpression = false)
        {
            // Doubled braces are needed because string.Format turns them into the literal single
            // braces of a Razor block.
            addToTag.AddClass(string.Format("@if(!{0}) {{<text>hidden</text>}}", Get_StatusExpressionForColumn(vcol, "_Visible")));
        }
        public override void AddClassStyleExpression(ViewModelColumn vcol, HtmlTag addToTag)
        {
            addToTag.AddClass(string.Format("@{0}.ToString()", Get_StatusExpressionForColumn(vcol, "_Style")));
        }

        protected override string GetInputId(ViewModelColumn vcol)
        {
            return vcol.ViewModelClass.RuntimeName + "." + vcol.RuntimeName;
        }
        protected override void AddIdToTag(ViewModelColumn vcol, HtmlTag addToTag)
        {
            addToTag.Attr("id", GetInputId(vcol));
        }

        protected override void DataBindComboBox(ViewModelColumn vcol, HtmlTag combobox, string presentationExpression, string pickListExpression)
        {
            string extID_cur_opt = vcol.ViewModelClass.RuntimeName + "_" + vcol.RuntimeName + "_pickedExternalID";

            // This pseudo-tag is later turned into real braces by FinalizeUI, which lets Razor
            // code blocks pass through HtmlTags as elements.
            HtmlTag razorCodeBlock = new HtmlTag(RazorCurlyBrace);
            // The current value is read once into a local variable before the loop so that each
            // option only compares against it.
            razorCodeBlock.Text(
                string.Format("string {0} = {1}.ToString(); foreach (VMClass opt in {2})", extID_cur_opt, RazorFunction("Html", "GetValueForvCurrent", RazorParam(vcol.ViewModelClass.RuntimeName), RazorParam(vcol.RuntimeName + "_AsExternalId")), pickListExpression));

            combobox.Attr("name", VMClassBinder.GetBindingName(vcol, true));
            HtmlTag curlyBraces = razorCodeBlock.Add(RazorCurlyBrace);
            //The "opt.ThisAsExternalId" will set a string value if exists, otherwise just "ThisAsExternalId"
            curlyBraces.Add("option")
                    .Attr("value", "@opt.ThisAsExternalId")
                    .Text("@" + RazorFunction("Html", MvcRazorHtmlHelper.DisplayMember_nameOf, RazorParam("opt", false), RazorParam(presentationExpression)))
                    .Attr("selected", string.Format("@(({0})?\"\":null)", "opt.ThisAsExternalId == " + extID_cur_opt))
                ;
            // The "@" placed before the code block makes Razor run the foreach that produces the
            // options.
            combobox.Text("@");
            combobox.Children.Add(razorCodeBlock);
        }

        public override string GetActionClientScriptForActionColumn(ViewModelColumn vcol)
        {
            string actionRuntimeName = ""; if (vcol.GetAbstractAction() != null) actionRuntimeName = vcol.GetAbstractAction().UniqifiedName;
            // With no action attached, the name falls back to the prefix plus the column name, for
            // example "b.Save".
            if (string.IsNullOrEmpty(actionRuntimeName))
                actionRuntimeName = PlacedButtonPrefix + vcol.RuntimeName; //VMActionHandler.UniqifiedActionName returns same value

            if (!vcol.ViewModelClass.DisplayAsGrid)
            {
                string mvcAutoFormCaption = vcol.TaggedValues.ValueForTag("MVCAutoForm", "");
                if (!String.IsNullOrEmpty(mvcAutoFormCaption))
                {   //Custom implementation for the MVC-autoformgeneration (generating links based on (sortable) lists)
                    //"Model.TodoItems.vCurrent("TodoItem").Action(Model.TodoItems.vCurrent("TodoItem"), "action")" lowercased
                    //"Html.AutoForm(Model.TodoItems.vCurrent("TodoItem"), "caption")"
                    return "@" + RazorFunction("Html", MvcRazorHtmlHelper.Action_nameof, RazorParam(RazorFunction(ViewModelRoot, VMClass.GetvCurrent_nameOf, RazorParam(vcol.ViewModelClass.RuntimeName)), false), RazorParam(mvcAutoFormCaption));
                }
                else
                {   //Normal non-autoform button column with action:
                    return "@" + RazorFunction("Html", MvcRazorHtmlHelper.Action_nameof, RazorParam(RazorFunction(ViewModelRoot, VMClass.GetvCurrent_nameOf, RazorParam(vcol.ViewModelClass.RuntimeName)), false), RazorParam(actionRuntimeName));
                }
            }
            else
            {
                return "@" + RazorFunction("Html", MvcRazorHtmlHelper.Action_nameof, RazorParam("row" + vcol.ViewModelClass.NestingLevelPostfix, false), RazorParam(actionRuntimeName)); // "Model.Customers.Action(row.Action_MemberOrderAdd_Person)";
            }
        }

        public override void RenderedOfRecursePoint(GridControl GC, HtmlTag parentTag)
        {
            //No support yet.
        }
        public override void AddActionForColumn(ViewModelColumn vcol, HtmlTag addToTag)
        {
            string onClickEvent = GetActionClientScriptForActionColumn(vcol);
            if (vcol.ViewModelClass.DisplayAsGrid)
            {
                addToTag.Attr("onclick", onClickEvent);
            }
            else
            {
                addToTag.Attr("onclick", onClickEvent);
            }
        }

        public override void AddColumnHeaderSortingAction(ViewModelColumn vcol, HtmlTag addToTag, bool ColumnClientSortable)
        {
        }
        protected override void AddActionsToRow(TableRowTag bodyRow, ViewModelClass vclass)
        {
            bool multiselect = string.Equals(vclass.TaggedValues.ValueForTag("MultiSelect", ""), Boolean.TrueString, StringComparison.InvariantCultureIgnoreCase);
            bool mvcautoform = string.Equals(vclass.ViewModel.TaggedValues.ValueForTag("MVCAutoForm", ""), Boolean.TrueString, StringComparison.InvariantCultureIgnoreCase);
            var originalecospace = vclass.ViewModel.EcoSpace;
            Type ecospaceType = null;
            if (originalecospace != null)
                ecospaceType = originalecospace.GetType();

            ActionsRuntime backendActions = ViewModelDefinitionsInApplication.GetActionsRuntime(ecospaceType);

            List<AbstractActionRuntime> actions;
            if (backendActions != null)
            {
                List<AbstractActionRuntime> nonshowOnHerentclassactions;
                actions = backendActions.GetActionsBasedOnViewModelClass(vclass, null, out nonshowOnHerentclassactions);
            }
            else
                actions = new List<AbstractActionRuntime>();

            bool noActions = actions.Count == 0;
            // The row click goes straight to the action only when there is exactly one action, the
            // class is not editable and AlwaysShowActions is off; otherwise the click sets the
            // current row.
            bool testShowContextMenu = actions.Count > 1;

            bool isEditable = string.Equals(vclass.TaggedValues.ValueForTag("Editable", ""), Boolean.TrueString, StringComparison.InvariantCultureIgnoreCase);

            //"@if(row.Value("vSelected")) {<text>vmSelectedRow</text>}"
            if (multiselect)
            {
                bodyRow.Attr("onclick", "ToggleRow(event, this)");
                // Doubled braces here reach the output unchanged because this string is not passed
                // through string.Format.
                bodyRow.AddClass("@if(row" + vclass.NestingLevelPostfix + ".Value(\"vSelected\") is true) {{<text>vmSelectedRow</text>}}");
                if (mvcautoform && vclass.IClass != null)
                {
                    //Custom implementation for the MVC-autoformgeneration:
                    bodyRow.Attr("ondblclick", "@" + RazorFunction("Html", MvcRazorHtmlHelper.Action_nameof, RazorParam("row" + vclass.NestingLevelPostfix, false), RazorParam("Object_" + vclass.IClass.Name))); //Model._TableContents.Action(row, "Customer")
                }
                else if (actions.Count > 0)
                {
                    //Take the first action at doubleclick
                    bodyRow.Attr("ondblclick", "@" + RazorFunction("Html", MvcRazorHtmlHelper.Action_nameof, RazorParam("row" + vclass.NestingLevelPostfix, false), RazorParam(actions[0].RuntimeName)));
                }
            }
            else
            {
                if ((testShowContextMenu || noActions || vclass.AlwaysShowActions) || isEditable)
                {
                    bodyRow.Attr("onclick", "SetCurrentRow(event, this)");
                    bodyRow.AddClass("@if(row" + vclass.NestingLevelPostfix + ".Value(\"vCurrent\") is true) {{<text>vmCurrentRow</text>}}");
                }
                else
                    bodyRow.Attr("onclick", "@" + RazorFunction("Html", MvcRazorHtmlHelper.Action_nameof, RazorParam("row" + vclass.NestingLevelPostfix, false), RazorParam(actions[0].RuntimeName)));
            }




        }

        protected override void AddDragActions(TableTag table, HtmlTag bodyRow, ViewModelClass vclass)
        {
            //No support yet
        }

        public override void FinalizeUI(Eco.ViewModel.Runtime.ViewModel vm, StringBuilder completeHTML)
        {
            // This must run on the complete markup, after every RazorCurlyBrace tag has been
            // emitted, or literal tags would be left in the page.
            completeHTML.Replace("<razorcurlybrace>", "{");
            completeHTML.Replace("</razorcurlybrace>", "}");
        }

        protected override void AddInputTypeSettingsForColumn(Type inputType, HtmlTag inputTag)
        {
            if (inputType == typeof(double) || inputType == typeof(float) || inputType == typeof(decimal))
            {
                inputTag.Attr("type", "number");
                // A step of 0.01 limits browser validation to two decimals for double, float and
                // decimal inputs.
                inputTag.Attr("step", "0.01");
            }
        }

        public override void AddHyperLinkToTag(ViewModelColumn vcol, HtmlTag linkTag)
        {
            linkTag.Attr("href", Get_DisplayExpressionForColumn(vcol, out _));
        }

        protected override void DoAllSeekMoreButtons(HtmlTag tableContent, ViewModelClass vclass)
        {
            HtmlTag div = new HtmlTag("div"); div.AddClass(BEM_BlockName[CSSControlType.ctGrid] + BEM_ElementName[CSSBEMElement.bEm__seekmore]);
            tableContent.Append(div);

            // This local is built but never used in the method.
            string vmStateVariable = string.Format("{0}.VM_Variables.", ViewModelRoot);
            //Full back button
            DoOneSeekMoreButton(div, vclass, "<<", "__SM_FULLBACK");
            DoOneSeekMoreButton(div, vclass, "<", "__SM_BACK");
            DoOneSeekMoreButton(div, vclass, ">", "__SM_FORWARD");
            DoOneSeekMoreButton(div, vclass, ">>", "__SM_FULLFORWARD");
        }

        private void DoOneSeekMoreButton(HtmlTag seekmorediv, ViewModelClass vclass, string pres, string command)
        {
            HtmlTag sfb = new HtmlTag("button"); sfb.Text(pres); sfb.AddClass(BEM_BlockName[CSSControlType.ctButton] + BEM_ElementName[CSSBEMElement.bEm__seekmore]).AddClass(BEM_BlockName[CSSControlType.ctButton] + BEM_ElementName[CSSBEMElement.bEm__native]).AddClass("dense").AddClass("ripple-effect"); sfb.Id(command);
            // Paging actions are sent to the root view-model class, whatever the nesting of the
            // grid.
            sfb.Attr("onclick", "@" + RazorFunction("Html", MvcRazorHtmlHelper.Action_nameof, RazorParam(RazorFunction(ViewModelRoot, VMClass.GetvCurrent_nameOf, RazorParam(vclass.ViewModel.RootViewModelClass.RuntimeName)), false), RazorParam(command)));
            sfb.Attr(string.Format("@if(!{0}) {{<text>disabled</text>}}", Get_SearchMoreEnable(command)));
            sfb.AddClass(string.Format("@if(!{0}) {{<text>hidden</text>}}", Get_SearchMoreVisible(command)));
            seekmorediv.Append(sfb);
        }


        protected override TableRowTag CreateTableBodyrowTemplate(TableTag tableTag, ViewModelClass vclass, bool multiSelect)
        {
            // The loop variable name carries the nesting postfix so that nested grids do not
            // shadow the outer row variable.
            tableTag.TBody.Text("@foreach (VMClass row" + vclass.NestingLevelPostfix + " in " + Get_modelExpressionForColumnWhenGridList(vclass.RootColumn) + ")");
            //    foreach (VMClass row0 in Model.TodoItems.GetvCurrentListMember("TodoItem"))

            TableRowTag bodyRow = new TableRowTag();
            HtmlTag lambdaScope = tableTag.TBody.Add(RazorCurlyBrace);
            lambdaScope.Append(bodyRow);

            //Multiselect checkbox column
            HtmlTag multiselectCell = bodyRow.Cell();
            // The checkbox cell is always rendered and only hidden, so the column count stays the
            // same with or without multiselect.
            if (!multiSelect)
                multiselectCell.Attr("style", "display:none");

            //<input type="checkbox" name="VM_Variables.TodoItem_AsExternalId.0" value="1" class="selector">
            HtmlTag checkbox = new HtmlTag("input").Attr("type", "checkbox").Attr("name", "VM_Variables." + vclass.NameOfCurrentVariable_Runtime() + "_AsExternalId").Attr("value", "@row" + vclass.NestingLevelPostfix + ".ThisAsExternalId").AddClass("selector");
            checkbox.Attr("@if(row" + vclass.NestingLevelPostfix + ".Value(\"vCurrent\") is true) {{<text>current=\"true\"</text>}}");
            checkbox.Attr("@if(row" + vclass.NestingLevelPostfix + ".Value(\"vSelected\") is true) {{<text>checked=\"checked\"</text>}}");
            multiselectCell.Append(checkbox);

            return bodyRow;
        }

        public override HtmlTag AddPlacingContainerListExpression(HtmlTag rootTag, ViewModelClass vclass, bool multiSelect)
        {
            rootTag.Text("@foreach (VMClass row" + vclass.NestingLevelPostfix + " in " + Get_modelExpressionForColumnWhenGridList(vclass.RootColumn) + ")");
            HtmlTag lambdaScope = rootTag.Add(RazorCurlyBrace);
            DivTag div = new DivTag();
            lambdaScope.Append(div);
            return div;
        }
        public override void AddPlacingContainerStyle(HtmlTag theplacingContainerDiv, ViewModelColumn vcol)
        {
            //Ignore
        }
        public override void AddPlacingContainerVisible(HtmlTag theplacingContainerDiv, ViewModelColumn vcol)
        {
            //Ignore
        }
        public override void AddPlacingContainerExtras(HtmlTag theplacingContainerDiv, PlacingContainerRuntime placingContainer, ViewModelClass owningvmc)
        {
            //Ignore
        }
    }
}
