/*
 * Turns view model columns and classes into AngularJS markup by building binding expressions as
 * strings and setting them as attributes (ng-model, ng-show, ng-disabled, ng-readonly, ng-class,
 * ng-click) on HtmlTags elements. A value is addressed either through ViewModelRoot.Curr_<Class>()
 * or through a repeat loop variable "row" plus the class's NestingLevelPostfix, and most methods
 * choose between the two. Columns tagged AngularUIOverride or Angular_Ext_Component raise
 * OnCheckAngularUIOverrideControlExists so a handler can supply replacement HTML.
 * RenderedOfRecursePoint records classes in _memoryOfNeededRecurseTemplates and emits ng-include
 * placeholders. FinalizeUIApplyAddTemplatesUsedByRecurse must run after them, because it writes
 * one ng-template script per recorded class.
 */
using Eco.Actions.Runtime;
using Eco.BootstrapLayout;
using Eco.Support;
using Eco.UmlRt;
using Eco.ViewModel.Runtime;
using HtmlTags;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Eco.MVC
{
  /// <summary>
  /// Grids render as a plain table or as a pivot table, depending on a tagged value; paging
  /// controls come from DoAllSeekMoreButtons.
  /// </summary>
  public class AngularControlRenderer : HTMLControlRenderer
  {
    public AngularControlRenderer()
      : base()
    {
      // Every expression built from ViewModelRoot starts with this name. Some strings below write
      // "ViewModelRoot" literally (file upload, validation class), so those strings and this value
      // must stay equal.
      ViewModelRoot = "ViewModelRoot";
      StyleColumnName = "Style";
      StyleClassColumnName = "CssClass";
    }

    /// <summary>
    /// Raised only when a column or pivot cell carries an override tagged value. The handler reads
    /// OverrideFileName and may set RenderDefaultControl and ResultingOverrideHTML.
    /// </summary>
    public event EventHandler<OnCheckAngularUIOverrideExistsArgs> OnCheckAngularUIOverrideControlExists;
    public class OnCheckAngularUIOverrideExistsArgs : EventArgs
    {
      public string OverrideFileName; //Set by Renderer
      public bool RenderDefaultControl; //Set by the event
      public string ResultingOverrideHTML; // Set by the event
    }

    /// <summary>
    /// Returns null, leaving the default control to the caller, unless four things hold: the column
    /// has an override tag, a handler is attached, the handler leaves RenderDefaultControl false,
    /// and it returns non-empty HTML. Otherwise the handler's HTML has its placeholders replaced
    /// and is wrapped in a div.
    /// </summary>
    public override string RendererOfColumnOverride(Eco.ViewModel.Runtime.ViewModel viewModel, OnColumnUIOverrideArgs e)
    {
      string fileName = CheckOverrideGetValue(e.ViewModelColumn);
      if (!string.IsNullOrEmpty(fileName))
      {
        var filename = fileName;
        if (OnCheckAngularUIOverrideControlExists != null)
        {
          var args = new OnCheckAngularUIOverrideExistsArgs();
          args.OverrideFileName = filename;
          args.RenderDefaultControl = false;

          OnCheckAngularUIOverrideControlExists(this, args);
          // This is set from the handler before the HTML check. If the handler leaves
          // RenderDefaultControl false and gives no HTML, the method returns null with
          // ContinueWithDefault false.
          e.ContinueWithDefault = args.RenderDefaultControl;

          if (!(e.ContinueWithDefault) && !string.IsNullOrEmpty(args.ResultingOverrideHTML))
          {
            var div = new HtmlTag("div");
            // For example, an override value "my-ctrl.html" becomes the class "my-ctrl_html".
            div.AddClass(ToValidClassName(fileName));
            // Repeating over a one-element array binds the loop name "data" to the current object
            // of the column's class, so the override HTML can refer to data.<column>.
            div.Attr("ng-repeat",
             "data in [" + ViewModelRoot + ".Curr_" + e.ViewModelColumn.ViewModelClass.RuntimeName + "()]");

            div.AppendHtml(args.ResultingOverrideHTML
             .Replace("[ViewModelColumnName]", e.ViewModelColumn.RuntimeName)
             .Replace("[ViewModelClassName]", e.ViewModelColumn.ViewModelClass.RuntimeName)
             .Replace("[ViewModelColumnLabel]", e.ViewModelColumn.PresentationString)
             );
            return div.ToPrettyString();
          }
        }
      }
      return null;
    }


    /// <summary>
    /// Outside grids and PC-created list views the object is the class's current one, e.g.
    /// "ViewModelRoot.Curr_Order()". Inside them it is the repeat loop variable "row" followed by
    /// the class's NestingLevelPostfix.
    /// </summary>
    protected override string Get_modelExpressionForVMClass(ViewModelColumn vcol)
    {
      if ((!vcol.ViewModelClass.DisplayAsGrid) && (!vcol.ViewModelClass.IsPCCreatedListViewOrHasPCCreatedListViewParent()))
        return ViewModelRoot + ".Curr_" + vcol.ViewModelClass.RuntimeName + "()";
      else
        return "row" + vcol.ViewModelClass.NestingLevelPostfix;
    }

    protected override string Get_modelExpressionForColumn(ViewModelColumn vcol)
    {
      // Adds the column name, e.g. "ViewModelRoot.Curr_Order().Amount".
      return Get_modelExpressionForVMClass(vcol) + "." + vcol.RuntimeName;
    }


    protected override string GetHtmlTextForComboboxPresentationNotEditable(ViewModelColumn vcol)
    {
      // Always reads the row loop variable, whatever the class's grid setting, and interpolates
      // the column's _ComboboxPresentation property.
      return "{{row" + vcol.ViewModelClass.NestingLevelPostfix + "." + vcol.RuntimeName + "_ComboboxPresentation}}";
    }

    protected override string Get_boolValueExpressionForColumn(ViewModelColumn vcol)
    {
      return "";
    }

    /// <summary>
    /// Builds a div holding a file input, a label that points at the input's id and contains a
    /// progress bar, and a span with the file name. Upload state comes from ViewData entries keyed
    /// "FileUploadPercent__Class.Column" and "FileUploadName__Class.Column". '$null$' is the value
    /// compared against to mean "no file".
    /// </summary>
    protected override HtmlTag GetHtmlForFileUpload(ViewModelColumn vcol)
    {
      string maxFileSize = vcol.TaggedValues.ValueForTag("MaxFileSizeInBytes", "");
      string acceptFiles = vcol.TaggedValues.ValueForTag("AcceptFiles", "");

      HtmlTag rootDiv = new HtmlTag("div").AddClass(BEM_BlockName[CSSControlType.ctFile] + "__inner");
      HtmlTag inputElement = new HtmlTag("input");
      rootDiv.Append(inputElement);
      inputElement.AddClass(BEM_BlockName[CSSControlType.ctFile] + BEM_ElementName[CSSBEMElement.bEm__native]);
      inputElement.Attr("type", "file");
      inputElement.Attr("file-upload", "");
      inputElement.Attr("vmclass", vcol.ViewModelClass.RuntimeName);
      if (!string.IsNullOrEmpty(maxFileSize))
      {
        // Set only when the MaxFileSizeInBytes tagged value is non-empty; AcceptFiles works the
        // same way for the accept attribute.
        inputElement.Attr("maxFileSize", maxFileSize);
      }
      //labelElement
      HtmlTag labelElement = rootDiv.Add("label");

      labelElement.AddClasses(BEM_BlockName[CSSControlType.ctFile] + BEM_ElementName[CSSBEMElement.bEm__interactive], "ripple-effect");
      // Uses the same GetInputId value that AddIdToTag puts on the input below, so the label and
      // the input stay paired.
      labelElement.Attr("for", GetInputId(vcol));
      // Adds class 'uploaded' only when the percent entry is the string '100' and the column value
      // is not '$null$'.
      labelElement.Attr("ng-class", string.Format("ViewModelRoot.ViewData['FileUploadPercent__{0}.{1}'] == '100' && ViewModelRoot.Curr_{0}().{1} != '$null$'? 'uploaded': ''", vcol.ViewModelClass.RuntimeName, vcol.RuntimeName));
      labelElement.Text(vcol.PresentationString).Attr("title", vcol.PresentationString);

      //nameElement
      HtmlTag nameElement = rootDiv.Add("span").AddClass(BEM_BlockName[CSSControlType.ctFile] + BEM_ElementName[CSSBEMElement.bEm__name]);
      // In string.Format "{{{{" yields "{{", so the text is an Angular interpolation. It shows the
      // stored _FileName and falls back to the name held in ViewData during upload.
      nameElement.Text(string.Format("{{{{ ViewModelRoot.Curr_{0}().{1}_FileName || ViewModelRoot.ViewData['FileUploadName__{0}.{1}'] }}}}", vcol.ViewModelClass.RuntimeName, vcol.RuntimeName));
      nameElement.Attr("ng-show", string.Format("ViewModelRoot.Curr_{0}().{1} != '$null$'", vcol.ViewModelClass.RuntimeName, vcol.RuntimeName));
      //accept
      if (!string.IsNullOrEmpty(acceptFiles)) inputElement.Attr("accept", acceptFiles);
      //progress
      HtmlTag progressElement = new HtmlTag("div").AddClass(BEM_BlockName[CSSControlType.ctFile] + BEM_ElementName[CSSBEMElement.bEm__progress]);
      // Width follows the upload percent, e.g. 40 gives "width: 40%;".
      progressElement.Attr("style", string.Format("width: {{{{ViewModelRoot.ViewData['FileUploadPercent__{0}.{1}']}}}}%;", vcol.ViewModelClass.RuntimeName, vcol.RuntimeName));
      progressElement.Attr("ng-show", string.Format("ViewModelRoot.Curr_{0}().{1} != '$null$'", vcol.ViewModelClass.RuntimeName, vcol.RuntimeName));
      labelElement.Append(progressElement);

      // Id, read-only and disabled expressions go on the input only, not on the label or wrapper.
      AddIdToTag(vcol, inputElement);
      AddReadOnlyExpression(vcol, inputElement);
      AddDisableExpression(vcol, inputElement);

      return rootDiv;


    }

    /// <summary>
    /// Unlike Get_modelExpressionForVMClass, DisplayAsGrid plays no part here. Only a PC-created
    /// list view, on the class or a parent, switches to the row loop variable.
    /// </summary>
    protected override string Get_modelExpressionForColumnWhenGridList(ViewModelColumn vcol)
    {
      if (!vcol.ViewModelClass.IsPCCreatedListViewOrHasPCCreatedListViewParent())
        return ViewModelRoot + ".Curr_" + vcol.ViewModelClass.RuntimeName + "()." + vcol.RuntimeName;
      else
        return "row" + vcol.ViewModelClass.NestingLevelPostfix + "." + vcol.RuntimeName;
    }
    /// <summary>
    /// Builds the Angular filter suffix for a displayed value from the column's format. Curly
    /// braces are stripped, so "{currency:'SEK':'symbol'}" becomes "| currency:'SEK':'symbol'". It
    /// returns "" when there is no result type or no format and the type is not DateTime.
    /// </summary>
    private string GetDisplayFilter(ViewModelColumn c)
    {
      if (c.ExpressionResultType != null)
      {
        Type objectType = null;
        if (c.ExpressionResultType.ObjectType != null)
          objectType = TypeSupport.StripNullable(c.ExpressionResultType.ObjectType);

        string dummy1;
        string bindingFormat = "";
        if (GetFormatStringFromStyleRef(c, out dummy1, out bindingFormat, true))
        {
          bindingFormat = bindingFormat.Trim(new char[] { '{', '}' }); // for new gui "Format":"{currency:'SEK':'symbol'}" changes to funtion(str,p1,p2,p3)
        }
        // DateTime cases: no format gives "| date:'shortDate'", "dd-MM" gives "| date:'dd-MM'",
        // and "date:'mediumDate'" passes through unchanged via the check below.
        if (objectType == typeof(DateTime))
        {
          if (string.IsNullOrEmpty(bindingFormat))
            bindingFormat = "date:'shortDate'";
          else
          if (!bindingFormat.StartsWith("date:"))//do not add ' ' for "dd-MM" format but added for DateFormat.MediumDate
            return String.Format("| date:'{0}'", bindingFormat);
        }
        if (!string.IsNullOrEmpty(bindingFormat))
          return "| " + bindingFormat;
      }
      return "";
    }


    /// <summary>
    /// Three outcomes. HTML or SVG data is returned through displayIsMarkup with an empty string.
    /// Decimal or Double values default to two decimals. Everything else is a plain interpolation
    /// with an optional filter.
    /// </summary>
    protected override string Get_DisplayExpressionForColumn(Eco.ViewModel.Runtime.ViewModelColumn vcol, out HtmlTag displayIsMarkup)
    {
      displayIsMarkup = null;
      // Both tag checks lower-case the value, so "SVG" and "True" match as well.
      bool isSvg = (vcol.TaggedValueLocalAndModelInfo(EcoTaggedValues.BlobType.Tag).ToLower() == "svg");

      string itemType = "";
      if (vcol.ExpressionResultType != null && vcol.ExpressionResultType.ObjectType != null)
        itemType = TypeSupport.StripNullable(vcol.ExpressionResultType.ObjectType).Name;

      if ((vcol.TaggedValueLocalAndModelInfo("DataIsHtml").ToLower() == "true") || isSvg) // Render [html] as platform native html from json text
      {
        // ng-bind-html passes the value through the rawHtml filter, e.g.
        // "ViewModelRoot.Curr_Doc().Body | rawHtml".
        displayIsMarkup = new HtmlTag("div").Attr("ng-bind-html", Get_modelExpressionForColumn(vcol) + " | rawHtml");
        if (isSvg)
          displayIsMarkup
              .AddClass("svg100percent")
              .AddClass("tk-static-text__native")

              ;

        return ""; // this is painted in displayIsHtml
      }
      else if (vcol.IsNumericType() && (itemType == "Decimal" || itemType == "Double"))
      {
        string userSpecifiedFilter = GetDisplayFilter(vcol);
        // A user format wins; otherwise "{{...Amount| number:2}}" is produced.
        string useFilter = !string.IsNullOrEmpty(userSpecifiedFilter) ? userSpecifiedFilter : "| number:2";
        return "{{" + Get_modelExpressionForColumn(vcol) + useFilter + "}}";
      }
      else
        return "{{" + Get_modelExpressionForColumn(vcol) + GetDisplayFilter(vcol) + "}}";
    }

    /// <summary>
    /// Sets ng-model, appending any format filter from the style reference. ng-model needs an
    /// assignable expression in AngularJS, so input tags with a format get no filter in their
    /// binding. Combobox callers pass "_AsExternalId" to bind the id property instead of the value.
    /// </summary>
    protected override void AddModelExpressionForColumn(ViewModelColumn vcol, HtmlTag addToTag, string ngModelExtraForCombos = "")
    {
      string dummy1, ngModelExtra;
      GetFormatStringFromStyleRef(vcol, out dummy1, out ngModelExtra, true);
      if (!string.IsNullOrEmpty(ngModelExtra))
        ngModelExtra = " | " + ngModelExtra.Trim('{', '}');
      var inputHack = addToTag.TagName() == "input" && !string.IsNullOrEmpty(ngModelExtra);
      // Applies only to input tags whose format names the number filter.
      bool numberHack = inputHack && ngModelExtra.Contains("number");
      if (numberHack)
      {//Inputs of type number do not allow customisation of onchange event targets, thus a hack is needed
       //Fore each number input we change it to inputtype text, we fake an associated input of type number
       //the faked one is displayed on input type text focus and input type text is hidden,
       //thus the number input gets allmost the behavior of ordinary inputs
        var parentContainer = addToTag.Parent;
        // The type becomes text before the snapshot so the copy is a text input; the original goes
        // back to number further down.
        addToTag.Attr("type", "text");
        var originalHtml = addToTag.ToHtmlString();
        // Drops the closing '>' of the rendered tag so more attributes can be appended. Everything
        // set on the tag so far, including any id, is copied.
        var editableInputHtml = originalHtml.Substring(0, originalHtml.Length - 1); //without '>'
        // The visible copy shows the formatted value, e.g.
        // value="{{ViewModelRoot.Curr_Order().Amount | number:2}}".
        editableInputHtml = editableInputHtml + " value=\"{{" + Get_modelExpressionForColumn(vcol) + ngModelExtra + "}}\" ";
        editableInputHtml = editableInputHtml + " onfocus=\"this.previousElementSibling.classList.remove('hidden'); this.classList.add('hidden');this.previousElementSibling.focus();\">";
        parentContainer.Children.Add(new LiteralTag(editableInputHtml).Encoded(true));
        addToTag.Attr("onblur", "this.nextElementSibling.classList.remove('hidden');this.classList.add('hidden');");
        // Cleared so the number input's ng-model below is a plain assignable path.
        ngModelExtra = "";
        addToTag.Attr("type", "number");
        addToTag.Attr("ng-model", Get_modelExpressionForColumn(vcol) + ngModelExtra);
        addToTag.AddClass("hidden");
        // Renaming the hidden number input with "_ed" leaves the id from GetInputId free for other
        // elements that use it.
        addToTag.Attr("id", GetInputId(vcol) + "_ed");
      }
      else
      {
        // For other formatted inputs the filter is simply dropped from the binding.
        if (inputHack)
          ngModelExtra = "";

        addToTag.Attr("ng-model", Get_modelExpressionForColumn(vcol) + ngModelExtraForCombos + ngModelExtra);

      }
    }

    protected override string Get_StatusExpressionForColumn(ViewModelColumn vcol, string statusValueName)
    {
      // statusValueName carries its own leading underscore, so "_Enabled" gives e.g.
      // "ViewModelRoot.VM_Status.Order_Amount_Enabled".
      return String.Format("{0}.VM_Status.{1}_{2}{3}", ViewModelRoot, vcol.ViewModelClass.RuntimeName, vcol.RuntimeName, statusValueName);
    }
    protected override string GetSourceUrlExpressionForBlob(ViewModelColumn vcol)
    {
      // vmid and vmclassid are Angular interpolations resolved in the browser, while the column
      // name is fixed at render time.
      return MvcRazorPartialView.GetWWWFileRoot() + "api/GetVMFile?vmid={{StreamingViewModelClient.VMId()}}" +
       "&vmclassid={{" + this.Get_modelExpressionForVMClass(vcol) + ".VMClassId.asString}}" +
       "&col=" + vcol.RuntimeName;

    }
    /// <summary>
    /// When the column renders an action, enablement comes from that action column instead.
    /// forceToReadOnly disables unconditionally.
    /// </summary>
    protected override void AddDisableExpression(ViewModelColumn vcol, HtmlTag addToTag, bool forceToReadOnly = false)
    {
      var exprtocheck = vcol;
      if (vcol.GetRendersAction() != null)
        exprtocheck = vcol.GetRendersAction();

      if (forceToReadOnly)
        addToTag.Attr("ng-disabled", "true");
      else
      {
        // In grids, class actions read the row's <action>_Enabled flag, negated.
        if (vcol.ViewModelClass.DisplayAsGrid && exprtocheck.IsAction && exprtocheck.GetAbstractAction() is ClassActionRuntime)
          addToTag.Attr("ng-disabled", "!row" + vcol.ViewModelClass.NestingLevelPostfix + "." + exprtocheck.RuntimeName + "_Enabled");
        else
        {
          if (exprtocheck.GetExplicitColumnFor_ReadOnly() != null)
          {
            // An explicit read-only column disables the control when its value is true. The row
            // path uses the nesting postfix of the checked column's class, while the branch is
            // chosen by vcol's class.
            if (vcol.ViewModelClass.ThisIsCallBackPerListViewRow || vcol.ViewModelClass.DisplayAsGrid)
              addToTag.Attr("ng-disabled", "row" + exprtocheck.ViewModelClass.NestingLevelPostfix + "." + exprtocheck.GetExplicitColumnFor_ReadOnly().RuntimeName);
            else
              addToTag.Attr("ng-disabled", ViewModelRoot + ".Curr_" + exprtocheck.ViewModelClass.RuntimeName + "()." + exprtocheck.GetExplicitColumnFor_ReadOnly().RuntimeName);
          }
          else
            addToTag.Attr("ng-disabled", "!" + Get_StatusExpressionForColumn(exprtocheck, "_Enabled"));
        }
      }
    }
    /// <summary>
    /// Same choice of source as AddDisableExpression but without the rendered-action indirection.
    /// The status value _ReadOnly is used as is, not negated.
    /// </summary>
    protected override void AddReadOnlyExpression(ViewModelColumn vcol, HtmlTag addToTag, bool forceToReadOnly = false)
    {
      if (forceToReadOnly)
        addToTag.Attr("ng-readonly", "true");
      else
      {
        if (vcol.GetExplicitColumnFor_ReadOnly() != null)
        {
          if (vcol.ViewModelClass.ThisIsCallBackPerListViewRow || vcol.ViewModelClass.DisplayAsGrid)
            addToTag.Attr("ng-readonly", "row" + vcol.ViewModelClass.NestingLevelPostfix + "." + vcol.GetExplicitColumnFor_ReadOnly().RuntimeName);
          else
            addToTag.Attr("ng-readonly", ViewModelRoot + ".Curr_" + vcol.ViewModelClass.RuntimeName + "()." + vcol.GetExplicitColumnFor_ReadOnly().RuntimeName);
        }
        else
          addToTag.Attr("ng-readonly", Get_StatusExpressionForColumn(vcol, "_ReadOnly"));
      }
    }



    /// <summary>
    /// With EnableExpression set, ng-show follows the _Enabled status and any explicit Visible
    /// column is ignored.
    /// </summary>
    public override void AddShowExpression(ViewModelColumn vcol, HtmlTag addToTag, bool EnableExpression = false)
    {
      if (!EnableExpression && (vcol.GetExplicitColumnFor_Visible() != null))
      {
        if (vcol.ViewModelClass.ThisIsCallBackPerListViewRow || vcol.ViewModelClass.DisplayAsGrid)
          addToTag.Attr("ng-show", "row" + vcol.ViewModelClass.NestingLevelPostfix + "." + vcol.GetExplicitColumnFor_Visible().RuntimeName);
        else
          addToTag.Attr("ng-show", ViewModelRoot + ".Curr_" + vcol.ViewModelClass.RuntimeName + "()." + vcol.GetExplicitColumnFor_Visible().RuntimeName);
      }
      else
      {
        string expr = ""; // Assumption is the if shown, we can do something with Curr_

        // A class reached through a root column, outside grids, can have no current object. The
        // guard hides the element then, e.g. "(ViewModelRoot.Curr_OrderLine()!=null) &&
        // ViewModelRoot.VM_Status.OrderLine_Amount_Visible".
        if ((vcol.ViewModelClass.RootColumn != null) && (!vcol.ViewModelClass.DisplayAsGrid))
        { // Have Root and are not part of a grid
          expr = "(" + ViewModelRoot + ".Curr_" + vcol.ViewModelClass.RuntimeName
            + "()!=null) && ";
        }
        addToTag.Attr("ng-show", expr + Get_StatusExpressionForColumn(vcol, EnableExpression ? "_Enabled" : "_Visible"));
      }
    }
    /// <summary>
    /// The source is an explicit style column if present. Otherwise, for columns with validations,
    /// it is the status style plus has-error or has-success. Otherwise it is the status style
    /// alone.
    /// </summary>
    public override void AddClassStyleExpression(ViewModelColumn vcol, HtmlTag addToTag)
    {
      if (vcol.GetExplicitColumnFor_Style() != null)
      {
        if (vcol.ViewModelClass.ThisIsCallBackPerListViewRow || vcol.ViewModelClass.DisplayAsGrid)
        {
          addToTag.Attr("ng-class", "row" + vcol.ViewModelClass.NestingLevelPostfix + "." + vcol.GetExplicitColumnFor_Style().RuntimeName);
        }
        else
        {
          addToTag.Attr("ng-class", ViewModelRoot + ".Curr_" + vcol.ViewModelClass.RuntimeName + "()." + vcol.GetExplicitColumnFor_Style().RuntimeName);
        }
      }
      else
      {
        if (vcol.ViewModelValidations != null && vcol.ViewModelValidations.Values.Count > 0)
        {
          // has-error is chosen when the DataErrors entry keyed "Class.Column" has any items;
          // otherwise has-success.
          addToTag.Attr("ng-class", String.Format("[ViewModelRoot.VM_Status.{1}, ViewData.DataErrors._dataErrors['{0}.{2}'].length > 0 ? 'has-error' : 'has-success']", vcol.ViewModelClass.RuntimeName, vcol.NameOfStyleColumnInRootHandle(), vcol.RuntimeName));
        }
        else
        {
          addToTag.Attr("ng-class", ViewModelRoot + ".VM_Status." + vcol.NameOfStyleColumnInRootHandle());
        }
      }
    }

    /// <summary>
    /// Grid rows add the repeat index so each row gets its own id, e.g.
    /// "Order.Amount.Row{{$index}}" renders as "Order.Amount.Row3".
    /// </summary>
    protected override string GetInputId(ViewModelColumn vcol)
    {
      if (vcol.ViewModelClass.DisplayAsGrid)
        return vcol.ViewModelClass.RuntimeName + "." + vcol.RuntimeName + ".Row{{$index}}";
      else
        return vcol.ViewModelClass.RuntimeName + "." + vcol.RuntimeName;
    }

    protected override void AddIdToTag(ViewModelColumn vcol, HtmlTag addToTag)
    {
      addToTag.Attr("id", GetInputId(vcol));
    }

    protected override void DataBindComboBox(ViewModelColumn vcol, HtmlTag combobox, string presentationExpression, string pickListExpression)
    {
      //Fill Data into it
      var externalIdExpression = Get_modelExpressionForVMClass(vcol) + "." + vcol.RuntimeName + "_AsExternalId";

      // Updates the model on both default and blur events with zero debounce, so a selection
      // reaches the model at once.
      combobox.Attr("ng-model-options", "{'updateOn': 'default blur', 'debounce': {'default': 0, 'blur': 0}}");


      //options inside select  - reset to string class id - use id as value but displays presentation  according to pattern

      var foreachpart = new HtmlTag("option");

      // Marks the pick-list entry whose object id equals the bound external id.
      foreachpart.Attr("ng-selected", "{{opt.VMClassId.VMObjectId == " + externalIdExpression + "}}");
      foreachpart.Attr("ng-repeat", "opt in " + pickListExpression);
      foreachpart.Attr("value", "{{opt.VMClassId.VMObjectId}}"); // modified from syntax with inline assignment 'value="{{opt.VMClassId.VMObjectId = opt....."'
      foreachpart.Text("{{opt." + presentationExpression + "}}");

      //add it
      combobox.Children.Add(foreachpart);

      // This hidden option takes the current external id as its value, so the select always
      // contains an option equal to the bound value, even if the pick list lacks it.
      var emptyoption = new HtmlTag("option");
      emptyoption.Attr("value", "{{" + externalIdExpression + "}}");
      emptyoption.Attr("style", "display:none;"); // workaround for problem with 2way databinding in selects --> uncomment empty value and disable when there is a "real" value 

      combobox.Children.Add(emptyoption);

      AddModelExpressionForColumn(vcol, combobox, "_AsExternalId"); //databind exernal id
    }



    /// <summary>
    /// Returns the ng-click script for an action column. In-place popups get none. Outside grids
    /// the script is a ViewData.Execute or server call. In grids it is an Execute on the row loop
    /// variable.
    /// </summary>
    public override string GetActionClientScriptForActionColumn(ViewModelColumn vcol)
    {
      if (vcol.IsInPlacePopup)
      {
        return "";
      }
      else
      {
        //used for DataTableGrid
        if (!vcol.ViewModelClass.DisplayAsGrid)
        {
          // A column whose action id is opted out by its class falls through to a server call by
          // column name.
          if (vcol.IsAction && vcol.GetAbstractAction() != null && !vcol.ViewModelClass.IsActionIdRefOptedOut(vcol.AbstractActionIdRef))
          {

            var action = vcol.GetAbstractAction();
            var actionClass = vcol.ViewModelClass.RuntimeName;

            if (action is ContextActionRuntime)
              actionClass = (vcol.ViewModel.AllViewModelClasses
                .Where(vm => (vm.Value.ModelName == (action as ContextActionRuntime).OnlyInThisNesting_Name)).FirstOrDefault().Value)?.RuntimeName ?? actionClass;

            return $"ViewData.Execute('{actionClass}','{action.UniqifiedName}', $event)";
          }
          else
            return "StreamingViewModelClient.CallServerAction('" + vcol.ViewModelClass.RuntimeName + "','" + vcol.RuntimeName + "',$event)";
        }
        //used for listview / grid with edit column
        else
        {
          // Grid order of preference: the rendered action's runtime name, then the abstract
          // action's uniqified name, then the column's own name.
          if (vcol.GetRendersAction() != null)
          {
            return "row" + vcol.ViewModelClass.NestingLevelPostfix + ".Execute('" + vcol.GetRendersAction().RuntimeName + "', $event);";
          }
          else
          {
            if (vcol.GetAbstractAction() != null)
            {
              return "row" + vcol.ViewModelClass.NestingLevelPostfix + ".Execute('" + vcol.GetAbstractAction().UniqifiedName + "', $event);";
            }
            else
            {
              return "row" + vcol.ViewModelClass.NestingLevelPostfix + ".Execute('" + vcol.RuntimeName + "', $event)";
            }
          }
        }
      }
    }


    /// <summary>
    /// Only the first column seen for a class is remembered; later recurse points for the same
    /// class add nothing. Every call still emits an ng-include.
    /// </summary>
    public override void RenderedOfRecursePoint(GridControl GC, HtmlTag parentTag)
    {
      if (!_memoryOfNeededRecurseTemplates.ContainsKey(GC.RenderingReference as ViewModelClass))
      {
        _memoryOfNeededRecurseTemplates.Add(GC.RenderingReference as ViewModelClass, GC.ViewModelColumn);
      }

      HtmlTag divTag = new HtmlTag("div");
      // The class name is quoted because ng-include takes an expression. It must match the script
      // id written in FinalizeUIApplyAddTemplatesUsedByRecurse.
      divTag.Attr("ng-include", "'" + (GC.RenderingReference as ViewModelClass).RuntimeName + "'");

      parentTag.Append(divTag);
    }


    /// <summary>
    /// Keyed by class, holding the column of the first recurse point for that class.
    /// RenderedOfRecursePoint fills it and FinalizeUIApplyAddTemplatesUsedByRecurse reads it.
    /// </summary>
    Dictionary<ViewModelClass, ViewModelColumn> _memoryOfNeededRecurseTemplates = new Dictionary<ViewModelClass, ViewModelColumn>();


    /// <summary>
    /// Called after rendering so every recorded class exists. Each becomes an ng-template script
    /// whose id is the class's runtime name, with its contents rendered through the CSS grid
    /// creator's placing-container delegate.
    /// </summary>
    internal override void FinalizeUIApplyAddTemplatesUsedByRecurse(Eco.ViewModel.Runtime.ViewModel vm, StringBuilder completeHTML, Eco.CSSGridLayout.CSSGridViewUICreator cSSGridLayoutCreator)
    {
      base.FinalizeUIApplyAddTemplatesUsedByRecurse(vm, completeHTML, cSSGridLayoutCreator);
      foreach (var kv in _memoryOfNeededRecurseTemplates)
      {
        //create it
        completeHTML.AppendLine("<script type='text/ng-template' id='" + kv.Key.RuntimeName + "'>");
        HtmlTag newRoot = new HtmlTag("div");

        var vcol = kv.Value;
        // Set before RenderHtml so the change is in effect while this template renders.
        kv.Key.NeedNewTreeBuildingData = false; // HACK to Render ColumnHeadersVisible on non root

        // Uses the recorded column's grid position and span.
        var r1 = new Rectangle(vcol.XPos, vcol.YPos, vcol.ColSpan, vcol.RowSpan);

        var newGC = new Eco.BootstrapLayout.GridControl(new
         Eco.BootstrapLayout.DelegateRendering(cSSGridLayoutCreator.RendererOfPlacingContainerInsteadOfDataTableGrid),
       vcol,
       kv.Key, //reference
       r1, true);
        newGC.RenderHtml(
          newRoot);

        completeHTML.AppendLine(newRoot.ToHtmlString());

        completeHTML.AppendLine("</script>");


      }

    }

    public override void AddActionForColumn(ViewModelColumn vcol, HtmlTag addToTag)
    {
      String ng_click = GetActionClientScriptForActionColumn(vcol);
      addToTag.Attr("ng-click", ng_click);
    }
    /// <summary>
    /// Client-sortable columns sort in the browser via orderBy; others ask the server to re-query.
    /// </summary>
    public override void AddColumnHeaderSortingAction(ViewModelColumn vcol, HtmlTag addToTag, bool ColumnClientSortable)
    {
      if (ColumnClientSortable)
        addToTag.Attr("ng-click", "orderBy('" + vcol.ViewModelClass.RuntimeName + "','" + vcol.RuntimeName + "', $event)");
      else
        addToTag.Attr("ng-click", "reQuery('" + vcol.ViewModelClass.RuntimeName + "','" + vcol.RuntimeName + "')");
    }

    protected override void AddActionsToRow(TableRowTag bodyRow, ViewModelClass vclass)
    {
      // Tagged values count as set only when they equal "True" in any case, so "true" works and
      // "yes" does not.
      bool multiSelect = string.Equals(vclass.TaggedValues.ValueForTag("MultiSelect", ""), bool.TrueString, StringComparison.InvariantCultureIgnoreCase);
      bool noActions = vclass.Actions.Count == 0;
      bool editable = string.Equals(vclass.TaggedValues.ValueForTag("Editable", ""), bool.TrueString, StringComparison.InvariantCultureIgnoreCase);
      bool showOldContextMenu = string.Equals(vclass.TaggedValues.ValueForTag("ShowOldContextMenu", ""), bool.TrueString, StringComparison.InvariantCultureIgnoreCase);

      if (multiSelect)
      {
        // Visibility of the checkbox cell is bound only when the root column has a
        // MultiselectVisible subcolumn.
        bool multiselectVisible = CheckForSubColumn(vclass.RootColumn, "MultiselectVisible");
        var multiselectColTD = new HtmlTag("td").AddClass(BEM_BlockName[CSSControlType.ctGrid] + "__cell").AddClass(BEM_BlockName[CSSControlType.ctGrid] + "__cell--multiselect").AddClass("multiselectcol");
        HtmlTag multiselectDiv = GetCheckboxForMultiSelect(vclass, false);

        multiselectColTD.Append(multiselectDiv);
        if (multiselectVisible)
          multiselectColTD.Attr("ng-show", CreateDataBindingExpressionForSubcolumn("MultiselectVisible", vclass.RootColumn));

        bodyRow.Append(multiselectColTD);
        bodyRow.Attr("ng-class", "{'vmCurrentRow':row" + vclass.NestingLevelPostfix + ".vCurrent, 'vmSelectedRow':row" + vclass.NestingLevelPostfix + ".vSelected}");
      }
      else if (noActions || vclass.AlwaysShowActions || editable)
      {
        bodyRow.Attr("ng-class", "{'vmCurrentRow':row" + vclass.NestingLevelPostfix + ".vCurrent}");
      }
      else
      {
        bodyRow.Attr("ng-class", "{'vmCurrentRow':row" + vclass.NestingLevelPostfix + ".vCurrent, 'vmSelectedRow':row" + vclass.NestingLevelPostfix + ".vSelected}");
      }

      // ShowOldContextMenu wires click, double-click and right-click dispatchers on the row.
      // Otherwise the tk-data-table-row attribute is used, with showActions added when
      // AlwaysShowActions is set.
      if (showOldContextMenu)
      {
        bodyRow.Attr("ng-click", "row" + vclass.NestingLevelPostfix + ".ClickDispatcher($event, true)");
        bodyRow.Attr("ng-dblclick", "row" + vclass.NestingLevelPostfix + ".DblClickDispatcher($event, true)");
        bodyRow.Attr("ng-rightclick", "row" + vclass.NestingLevelPostfix + ".RightClickDispatcher($event, true)");
      }
      else
      {
        bodyRow.Attr("tk-data-table-row", "");
        if (vclass.AlwaysShowActions) {
          bodyRow.Attr("showActions", "true");
        }
      }

    }

    protected override void AddDragActions(TableTag table, HtmlTag bodyRow, ViewModelClass vclass)
    {
      bool dragSource = string.Equals(vclass.TaggedValues.ValueForTag("DragSource", ""), bool.TrueString, StringComparison.InvariantCultureIgnoreCase);
      bool dropTarget = string.Equals(vclass.TaggedValues.ValueForTag("DropTarget", ""), bool.TrueString, StringComparison.InvariantCultureIgnoreCase);
      // A drop target accepts drops on the table header, passing the class name, and on each row,
      // passing that row's VMClassId.
      if (dropTarget)
      {
        table.Attr("drop-target");
        table.THead
          .Attr("ng-drop", "true")
          .Attr("ng-drop-success", "onDropSuccess($data,$event,'" + vclass.RuntimeName + "')");
      }
      if (dragSource)
      {
        bodyRow.Attr("ng-drag", "true");
        bodyRow.Attr("ng-drag-scroll");
        bodyRow.Attr("ng-drag-data", "row" + vclass.NestingLevelPostfix + ".VMClassId");
      }
      if (dropTarget)
      {
        bodyRow.Attr("ng-drop", "true");
        bodyRow.Attr("ng-drop-success", "onDropSuccess($data,$event,'{{row" + vclass.NestingLevelPostfix + ".VMClassId}}')");
      }
      // The SwipeLeft tagged value sets ng-swipe-left and SwipeRight sets ng-swipe-right. The
      // value is the action name passed to ExecuteRowClick, and stopPropagation keeps the event
      // from reaching outer handlers.
      var swiperight = vclass.TaggedValues.ValueForTag("SwipeLeft", "");
      if (!string.IsNullOrEmpty(swiperight))
        bodyRow.Attr("ng-swipe-left", "StreamingViewModelClient.ExecuteRowClick(row" + vclass.NestingLevelPostfix + ".VMClassId,'" + swiperight + "'); $event.stopPropagation();");
      var swipeleft = vclass.TaggedValues.ValueForTag("SwipeRight", "");
      if (!string.IsNullOrEmpty(swipeleft))
        bodyRow.Attr("ng-swipe-right", "StreamingViewModelClient.ExecuteRowClick(row" + vclass.NestingLevelPostfix + ".VMClassId,'" + swipeleft + "'); $event.stopPropagation();");

    }
    public override void RendererOfGridFor(GridControl GC, HtmlTag parentTag)
    {
      var vclass = GC.RenderingReference as ViewModelClass;
      // The PivotTable tag is read from the class that owns the root column. Classes without a
      // root column always render as a normal table.
      var pivotTable = (vclass.RootColumn != null) &&
                string.Equals(vclass.RootColumn.ViewModelClass.TaggedValues.ValueForTag("PivotTable", ""),
                      bool.TrueString,
                      StringComparison.InvariantCultureIgnoreCase);
      if (pivotTable)
        RenderPivotTable(GC, parentTag);
      else
        RenderTable(GC, parentTag);
    }
    /// <summary>
    /// Builds the paging bar: a context-menu button, a page size select, first/back/forward/last
    /// buttons that send GLOBAL server commands, and a page info text. Paging state lives in
    /// ViewModelRoot.VM_Variables.
    /// </summary>
    override protected void DoAllSeekMoreButtons(HtmlTag tableContent, ViewModelClass vclass)
    {
      HtmlTag seekmore = new HtmlTag("div");
      seekmore.AddClass(BEM_BlockName[CSSControlType.ctGrid] + BEM_ElementName[CSSBEMElement.bEm__seekmore]);
      tableContent.Append(seekmore);
      // The trailing dot lets names be appended directly, e.g.
      // "ViewModelRoot.VM_Variables.vSeekerPage".
      string varvarname = string.Format("{0}.VM_Variables.", ViewModelRoot);//"ViewModelRoot.VM_Variables";

      var settingsbutton = new HtmlTag("div");
      settingsbutton.Style("display", "flex");
      seekmore.Append(settingsbutton);
      settingsbutton.AddClass("show-actions");

      var above = new HtmlTag("button").Attr("role", "button").Attr("type", "button")
                                  .AddClasses("tk-button__native", "fab", "flat", "icon-button", "ripple-effect", "context-actions");
      above.Attr("ng-click", "StreamingViewModelClient.BringUpSeekerGridMoreMenu($event)");


      var belowt = new HtmlTag("span").AddClass("mi").Text("more_vert");
      above.Append(belowt);
      settingsbutton.Append(above);

      // Add paging engine
      var pagingdiv = new HtmlTag("div");
      pagingdiv.Style("display", "flex");


      var umm = new HtmlTag("div");
      umm.Style("display", "flex");
      umm.AddClass(BEM_BlockName[CSSControlType.ctGrid] + BEM_ElementName[CSSBEMElement.bEm__seekmore]);
      umm.Append(pagingdiv);
      seekmore.Append(umm);
      var pageingtextbox = new HtmlTag("select");
      pageingtextbox.Attr("ng-model", varvarname + "vSeekerPageLength");
      pageingtextbox.Attr("ng-options", "number for number in getListForPageSize()");

      pagingdiv.AppendHtml("<div class='tk-static-text'>Page Size: </div>");
      pagingdiv.Append(pageingtextbox);
      var hasvar = "true";

      // Pages count from zero, so the back buttons are disabled on page 0.
      DoOneSeekMoreButton(umm, "first_page", "__SM_FULLBACK", varvarname + "vSeekerPage<1", hasvar);
      DoOneSeekMoreButton(umm, "chevron_left", "__SM_BACK", varvarname + "vSeekerPage<1", hasvar);

      var index = new HtmlTag("div");
      index.AddClass("tk-static-text");
      index.Attr("style", "justify-content:center;white-space: nowrap; overflow: hidden;text-overflow: ellipsis;");
      index.Text("{{getPageInfoText()}}");
      umm.Append(index);

      // Forward is disabled on the last page: with vSeekerPageCount 5 that is vSeekerPage 4.
      DoOneSeekMoreButton(umm, "chevron_right", "__SM_FORWARD", varvarname + "vSeekerPage>=" + varvarname + "vSeekerPageCount-1", hasvar);
      DoOneSeekMoreButton(umm, "last_page", "__SM_FULLFORWARD", varvarname + "vSeekerPage>=" + varvarname + "vSeekerPageCount-1", hasvar);

      umm.Attr("ng-show", "true");// Want the seeker to be show, but disabled

    }

    /// <summary>
    /// Adds one tk-fab icon button that sends the given command to the server. The disable and show
    /// expressions are passed in by the caller.
    /// </summary>
    private void DoOneSeekMoreButton(HtmlTag seekmorediv, string pres, string command, string disableexpression, string showexpression)
    {
      var seekbutton = new HtmlTag("tk-fab");
      seekbutton.Attr("size", "small");
      seekbutton.Attr("variant", "text");
      var seekbuttont = new HtmlTag("tk-icon");
      seekbuttont.Text(pres);
      seekbutton.Append(seekbuttont);
      seekbutton.Attr("on-click", "StreamingViewModelClient.CallServerAction('GLOBAL','" + command + "')");
      seekbutton.Attr("ng-disabled", disableexpression);
      seekbutton.Attr("ng-show", showexpression);

      seekmorediv.Append(seekbutton);
    }

    /// <summary>
    /// Renders from the parent of the grid's class. The parent's tagged values name the Headers,
    /// Rows and Cells columns, each defaulting to its own name. Cells repeat within each row,
    /// filtered to that row's id and ordered by column number. Cell content comes from override
    /// HTML, then an image column, then filtered text.
    /// </summary>
    public void RenderPivotTable(GridControl GC, HtmlTag parentTag)
    {
      var vclass = (GC.RenderingReference as ViewModelClass).RootColumn.ViewModelClass; // make sure you render from parent
      // The offset class is added only for a positive offset.
      var pivotdiv = new HtmlTag("div").AddClass("col-XX-" + GC.BsWidth);
      if (GC.BsOffset > 0)
        pivotdiv.AddClass("col-XX-offset-" + GC.BsOffset);

      if (!string.IsNullOrWhiteSpace(vclass.RootColumn.PresentationString))
      {
        pivotdiv.Append(new HtmlTag("label").AddClass("vmGridPresentation").Text(vclass.RootColumn.PresentationString));
        AddShowExpression(vclass.RootColumn, pivotdiv);
      }
      var dataResponsivediv = new DivTag("div").AddClass("table-responsive");

      pivotdiv.Append(dataResponsivediv);
      var table = new TableTag();
      table.AddClass("table");
      table.AddClass(vclass.TaggedValues.ValueForTag(StyleClassColumnName, "table-striped"));
      var HeadersAttributeName = vclass.TaggedValues.ValueForTag("Headers", "Headers");
      var HeadersCol = vclass.Columns.Find(c => c.RuntimeName == HeadersAttributeName);
      // The header row appears only when the headers column exists; each header shows
      // col.<Header>.
      if (HeadersCol != null)
      {
        var Header = vclass.TaggedValues.ValueForTag("Header", "Header");
        var theHeaderRow = table.AddHeaderRow();
        var headertd = theHeaderRow.Header("{{col." + Header + "}}");
        headertd.Attr("ng-repeat", "col in " + Get_modelExpressionForColumn(HeadersCol));
      }

      var rooow = table.AddBodyRow();

      var RowsAttributeName = vclass.TaggedValues.ValueForTag("Rows", "Rows");
      var RowsCol = vclass.Columns.Find(c => c.RuntimeName == RowsAttributeName);
      // The rows column is not checked for null, so the parent class must have it.
      rooow.Attr("ng-repeat", GetLevelDependentLoopVarName(vclass) + " in " + Get_modelExpressionForColumn(RowsCol));
      var rowClass = RowsCol.DetailAssociation;
      var CellsAttributeName = vclass.TaggedValues.ValueForTag("Cells", "Cells");
      var CellsCol = vclass.Columns.Find(c => c.RuntimeName == CellsAttributeName);

      // When the parent has no cells column, the root column of the view model class named by the
      // Cells tag is used.
      if (CellsCol == null)
        CellsCol = vclass.ViewModel.AllViewModelClasses[CellsAttributeName].RootColumn;

      var cellClass = CellsCol.DetailAssociation;
      bool multiSelect = string.Equals(cellClass.TaggedValues.ValueForTag("MultiSelect", ""), bool.TrueString, StringComparison.InvariantCultureIgnoreCase);
      bool noActions = cellClass.Actions.Count == 0;
      var valueFormatFilterName = cellClass.TaggedValues.ValueForTag("ValueFormatFilterName", "valueDecoder");
      var formatAttr = cellClass.TaggedValues.ValueForTag("FormatAttr", "");
      var styleAttr = cellClass.TaggedValues.ValueForTag("StyleAttr", "");
      var cssClassAttr = cellClass.TaggedValues.ValueForTag("CssClassAttr", "");
      var colOrderAttr = rowClass.TaggedValues.ValueForTag("ColOrderAttr", "ColNo");
      var rowIdAttr = rowClass.TaggedValues.ValueForTag("RowIdAttr", "RowID");
      var cell = rooow.Cell();
      bool atttributeWasOverridden = false;

      var overrideValue = CheckOverrideGetValue(CellsCol);
      if (!string.IsNullOrEmpty(overrideValue))
      {
        //anyangular UI Override active
        if (OnCheckAngularUIOverrideControlExists != null)
        {
          var args = new OnCheckAngularUIOverrideExistsArgs();
          args.OverrideFileName = overrideValue;
          args.RenderDefaultControl = false;

          OnCheckAngularUIOverrideControlExists(this, args);
          // Override HTML is used only if the handler gives HTML and does not ask for the default
          // control; otherwise the image and text paths below apply.
          if (!(args.RenderDefaultControl) && !string.IsNullOrEmpty(args.ResultingOverrideHTML))
          {
            var div = new HtmlTag("div");
            div.AddClass(ToValidClassName(overrideValue));
            div.AppendHtml(args.ResultingOverrideHTML
             .Replace("[ViewModelColumnName]", CellsCol.RuntimeName)
             .Replace("[ViewModelClassName]", CellsCol.ViewModelClass.RuntimeName)
             );
            cell.Append(div);
            atttributeWasOverridden = true;
          }
        }
      }

      if (!atttributeWasOverridden)
      {
        var valueAttrName = cellClass.TaggedValues.ValueForTag("ValueAttr", "Value");
        var col = cellClass.Columns.Where(c => c.RuntimeName == valueAttrName).FirstOrDefault();
        if (col != null)
        {
          var blobType = col.TaggedValueLocalAndModelInfo(EcoTaggedValues.BlobType.Tag);
          if (blobType == "Image")
          {
            // Despite the variable name this sets a width attribute, e.g. span 3 times ColWidth 40
            // gives " width='120'".
            string pictureheightinStyle = " width='" + (col.ColSpanWhenInGrid * col.ViewModelClass.ViewModel.ColWidth) + "'";
            var theimg = GetHtmlForPictureWithUpload(col, pictureheightinStyle, true, "cell");

            cell.AppendHtml(theimg.ToString());
            atttributeWasOverridden = true;
          }
        }
      }

      // With the defaults the text is "{{cell.Value | valueDecoder}}". A FormatAttr of "Fmt" makes
      // it "{{cell.Value | valueDecoder: cell.Fmt}}". An empty filter name with FormatAttr
      // "currency" gives "{{cell.Value| currency}}".
      if (!atttributeWasOverridden)
      {
        var valueAttr = "cell." + cellClass.TaggedValues.ValueForTag("ValueAttr", "Value");
        if (valueFormatFilterName != "")
        {
          valueAttr = valueAttr + " | " + valueFormatFilterName;
          if (formatAttr != "")
            valueAttr = valueAttr + ": cell." + formatAttr;
        }
        else
        {
          if (formatAttr != "")
            valueAttr = valueAttr + "| " + formatAttr;
        }




        valueAttr = "{{" + valueAttr + "}}";
        cell.Text(valueAttr);
        atttributeWasOverridden = true;
      }

      cell.AddClass("vmPivotCell");
      // The filter uses "row" plus the parent's postfix, so it assumes the body row's loop
      // variable has that name. Example: "cell in ...Cells|filter:{RowID: row.RowID}|
      // orderBy:'ColNo'".
      cell.Attr("ng-repeat", "cell in " + Get_modelExpressionForColumn(CellsCol) + "|filter:{" + rowIdAttr + ": row" + vclass.NestingLevelPostfix + "." + rowIdAttr + "}" + "| orderBy:'" + colOrderAttr + "'");

      // Multi-select toggles the clicked cell. Classes without actions, or showing actions always,
      // mark the cell current. Otherwise the click goes to ClickDispatcher with the row class's
      // root column.
      if (multiSelect)
      {
        cell.Attr("ng-class", "{'vmSelectedRow':cell.vSelected}");
        cell.Attr("ng-click", "ToggleRow(cell)");
      }
      else if (noActions || vclass.AlwaysShowActions)
      {
        cell.Attr("ng-click", "cell.vCurrent=true");
        cell.Attr("ng-class", "{'vmCurrentRow':cell.vCurrent, 'vmSelectedRow':cell.vSelected}");
      }
      else
        cell.Attr("ng-click", "ClickDispatcher(" + Get_modelExpressionForColumn(rowClass.RootColumn) + ", cell, '" + rowClass.RuntimeName + "');");

      if (!noActions)
      {
        cell.Attr("ng-rightclick", String.Format("showMenuFor(cell, '{0}')", rowClass.RuntimeName));
      }


      // Set after the click branch, so a CssClassAttr takes the place of the ng-class set there.
      if (cssClassAttr != "")
        cell.Attr("ng-class", "cell." + cssClassAttr);
      if (styleAttr != "")
        cell.Attr("ng-attr-style", "{{cell." + styleAttr + "}}");

      dataResponsivediv.Append(table);
      AddDocumentation("Data in PivotTable", pivotdiv, vclass.RootColumn);
      parentTag.Append(pivotdiv);
      AddTabOrderForColumn(vclass.RootColumn, pivotdiv);

    }

    /// <summary>
    /// AngularUIOverride takes precedence over Angular_Ext_Component; "" means no override, also
    /// when the column has no tagged values.
    /// </summary>
    private string CheckOverrideGetValue(ViewModelColumn vmcol)
    {
      if (vmcol.TaggedValues == null)
        return "";
      if (vmcol.TaggedValues.GetItemByTag("AngularUIOverride") != null)
      {
        return vmcol.TaggedValues.GetItemByTag("AngularUIOverride").Value;
      }
      if (vmcol.TaggedValues.GetItemByTag("Angular_Ext_Component") != null)
      {
        return vmcol.TaggedValues.GetItemByTag("Angular_Ext_Component").Value;
      }
      return "";
    }

    private string ToValidClassName(string srcString)
    {
      // Each run of characters other than ASCII letters, underscore or hyphen becomes one "_",
      // e.g. "Views/My Ctrl.html" gives "Views_My_Ctrl_html"; digits are replaced too.
      return Regex.Replace(srcString, @"[^a-zA-Z_\-]+", "_");

    }

    protected override void AddInputTypeSettingsForColumn(Type inputType, HtmlTags.HtmlTag inputTag)
    {
      // Floating types get a number input whose pattern allows an optional minus and a decimal
      // part after '.' or ','. "-12,5" passes and "1." fails. Integer types get nothing here.
      if (inputType == typeof(Double) || inputType == typeof(Single) || inputType == typeof(Decimal))
      {
        inputTag.Attr("type", "number");
        inputTag.Attr("ng-pattern", "/^\\-?\\d+((\\.|\\,)\\d+)?$/");
      }
      //No special notice for Int32 or Int64, can use ng-pattern - ng-pattern="/^[0-9]+$/"
    }

    public override void AddHyperLinkToTag(ViewModelColumn vcol, HtmlTag linkTag)
    {
      linkTag.Attr("ng-href", "{{" + Get_modelExpressionForColumn(vcol) + "}}");
    }

    protected override TableRowTag CreateTableBodyrowTemplate(TableTag tableTag, ViewModelClass vclass, bool multiSelect)
    {
      // Removes the root column's name to reach the parent object, e.g.
      // "ViewModelRoot.Curr_Order().Lines" becomes "ViewModelRoot.Curr_Order()". Replace removes
      // every occurrence of that text.
      string varname = Get_modelExpressionForColumnWhenGridList(vclass.RootColumn).Replace("." + vclass.RootColumn.RuntimeName, "");
      var bodyRow = tableTag.AddBodyRow();
      // Rows repeat over the parent's RefreshAndReturnSorted result for this class and root
      // column, rather than over the raw list.
      bodyRow.Attr("ng-repeat", GetLevelDependentLoopVarName(vclass) + " in " + varname + ".RefreshAndReturnSorted('" + vclass.RuntimeName + "','" + vclass.RootColumn.RuntimeName + "')");
      return bodyRow;
    }

    public override HtmlTag AddPlacingContainerListExpression(HtmlTag rootTag, ViewModelClass vclass, bool multiSelect)
    {
      var targetColumn = vclass.RootColumn;
      // A recursing class binds to its true root column instead of its own.
      if (vclass.TrueRootColumnForRecurse != null)
        targetColumn = vclass.TrueRootColumnForRecurse;

      // Outside grids the single object is wrapped in an array, so one repeat pass binds the loop
      // variable.
      if (vclass.DisplayAsGrid)
        rootTag.Attr("ng-repeat", GetLevelDependentLoopVarName(vclass) + " in " + Get_modelExpressionForColumnWhenGridList(targetColumn));
      else
        rootTag.Attr("ng-repeat", GetLevelDependentLoopVarName(vclass) + " in [" + Get_modelExpressionForColumnWhenGridList(targetColumn) + "]");

      rootTag.Attr("pc", "");
      return rootTag;
    }

    public override void AddPlacingContainerStyle(HtmlTag theplacingContainerDiv, ViewModelColumn vcol)
    {
      // The column's value is used directly as the ng-class expression.
      theplacingContainerDiv.Attr("ng-class", Get_modelExpressionForColumn(vcol));
    }

    public override void AddPlacingContainerVisible(HtmlTag theplacingContainerDiv, ViewModelColumn vcol)
    {
      theplacingContainerDiv.Attr("ng-show", Get_modelExpressionForColumn(vcol));
    }

    public override void AddPlacingContainerExtras(HtmlTag theplacingContainerDiv, PlacingContainerRuntime placingContainer, ViewModelClass owningvmc)
    {

    }
  }

}
