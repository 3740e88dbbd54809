/*
 * Builds the HTML and CSS for one view model screen. Callbacks register one GridControl per
 * column, group box, grid, action, override or in-place popup into _gridContentList, each with a
 * grid rectangle and a render delegate. FinalizeUI reads that list, so it must run after the
 * callbacks. It groups controls under their parent group boxes and writes CSS grid placement for
 * each control plus a container rule (flexbox CSS instead when the root class has a placing
 * container). It then renders the controls into a main section div and appends everything to
 * _completeHTML. Nested rendering (list rows, popups) swaps _gridContentList for a fresh list and
 * restores the outer one in finally blocks, and every control that passes through rendering is
 * kept for the tag/value dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Eco.BootstrapLayout;
using Eco.ViewModel.Runtime;
using Eco.MVC;
using HtmlTags;
using System.IO;

namespace Eco.CSSGridLayout
{
  using ViewModel = Eco.ViewModel.Runtime.ViewModel;

  public class CSSGridViewUICreator : IViewUICreator
  {
    /// <summary>
    /// The list that registration callbacks currently append to. Nested renderers replace it with a
    /// fresh list for the duration of an inner iteration and then put the outer list back.
    /// </summary>
    protected List<GridControl> _gridContentList = new List<GridControl>();
    /// <summary>
    /// Receives every control handed to RenderListOfGridControls and is only added to here. A
    /// control can be recorded more than once, which is why the tag dictionary filler skips names
    /// it has already stored.
    /// </summary>
    protected List<GridControl> _gridContentListSavedForTagExpander = new List<GridControl>();

    protected WebControlRenderer _htmlControlRenderer;
    /// <summary>
    /// Output buffer for the style tags and the main section div. The first constructor writes into
    /// the caller's builder; the second creates a private one.
    /// </summary>
    protected StringBuilder _completeHTML;

    ViewModelRTCreator _viewModelRTCreator;

    /// <summary>
    /// Nesting depth of list-row or placing-container rendering. Each increment is paired with a
    /// decrement in a finally block, so it returns to its previous value even if iteration throws.
    /// </summary>
    int _youAreCurrentlyInDataTableGridAsSimpleUI = 0;

    // Send the data needed to make the rendering
    public CSSGridViewUICreator(WebControlRenderer controlRenderer, StringBuilder completeHTML, ViewModelRTCreator viewModelRTCreator)
    {
      _htmlControlRenderer = controlRenderer;
      _completeHTML = completeHTML;
      _viewModelRTCreator = viewModelRTCreator;
    }

    /// <summary>
    /// Besides wiring the fields, this constructor sets devInfo on the renderer that is passed in,
    /// so the renderer instance itself is changed.
    /// </summary>
    public CSSGridViewUICreator(WebControlRenderer controlRenderer, List<RenderingDevInfo> _devInfo, ViewModelRTCreator viewModelRTCreator) {
      _htmlControlRenderer = controlRenderer;
      _htmlControlRenderer.devInfo = _devInfo;
      _viewModelRTCreator = viewModelRTCreator;
      _completeHTML = new StringBuilder();
    }

    /// <summary>
    /// Must be called before the columns are iterated so that column overrides reach
    /// ColumnOverride. Subscribing twice makes the event invoke the handler twice, which would add
    /// two controls per override.
    /// </summary>
    public void PrepareDisplayGrid(ViewModel vm)
    {
      vm.OnColumnUIOverride += ColumnOverride;
    }

    /// <summary>
    /// Widens a column's cell to the left so its presentation label shares the control's grid area.
    /// Example: XPos 5, PresentationStringColSpan 2, ColSpan 3 gives x1 3, spanPres 2 and a
    /// rectangle at column 3 that is 5 wide. With XPos 1 the start clamps to 0, so spanPres is 1
    /// and the width is 4.
    /// </summary>
    Rectangle VColToRectangle(ViewModelColumn vcol)
    {
      int x1 = Math.Max(0, vcol.XPos - vcol.PresentationStringColSpan);
      // A column with no label text, or a group box, keeps its own start column, so spanPres
      // becomes 0 and the width equals ColSpan.
      if (string.IsNullOrEmpty(vcol.PresentationString) || vcol.IsGroupBox)
         x1 = vcol.XPos;

      // spanPres is the number of label columns actually gained after clamping, not the configured
      // label span.
      int spanPres = vcol.XPos - x1;

      int lenPres = vcol.ColSpan + spanPres;

      int presentationWidth = vcol.PresentationStringColSpan;
      if (vcol.IsGroupBox)
        presentationWidth = 0;

      return new Rectangle(x1, vcol.YPos, lenPres, vcol.RowSpan);
    }


    // Per column in the datamodel utilized in callback
    public void SimpleUIFor(ViewModelColumn vcol)
    {
      //Don't create this is overridden
      if (vcol.ViewModel.CheckColumnOverride(vcol, ViewModelUIComponentType.simple))
      {
        // A control is registered only when CheckColumnOverride returns true for the simple
        // component type. Group boxes get the group-box renderer and all other columns the
        // simple-field renderer; both are placed by VColToRectangle, so the label columns are
        // included.
        GridControl gc;
        if (vcol.IsGroupBox)
        {
          gc = new GridControl(_htmlControlRenderer.RendererOfGroupBox, vcol, vcol, VColToRectangle(vcol), true);
        }
        else
        {
          //Default behavior
          gc = new GridControl(_htmlControlRenderer.RendererOfSimpleUIFor, vcol, vcol, VColToRectangle(vcol), true);
        }
        _gridContentList.Add(gc);
      }
    }

    /// <summary>
    /// Unlike SimpleUIFor there is no override check: a combobox control is always added to the
    /// current list, placed with its label span included.
    /// </summary>
    public void Combobox(ViewModelColumn vcol)
    {
      //Default behavior
      GridControl gc = new GridControl(_htmlControlRenderer.RendererOfCombobox, vcol, vcol, VColToRectangle(vcol), true);
      _gridContentList.Add(gc);
    }


    /// <summary>
    /// Chooses one of three renderers for a nested class. A set recurse root column gives a recurse
    /// point; otherwise a placing container with child containers is rendered as flexbox rows
    /// instead of a table, and anything else becomes a data table grid. The rectangle uses the root
    /// column's raw position and span, without label widening.
    /// </summary>
    public void GridFor(ViewModelClass vclass)
    {
      if (vclass.TrueRootColumnForRecurse != null)
      {
        var gridrootc = vclass.TrueRootColumnForRecurse;
        Rectangle gridPlace = new Rectangle(gridrootc.XPos, gridrootc.YPos, gridrootc.ColSpan, gridrootc.RowSpan);
        GridControl gc = new GridControl(_htmlControlRenderer.RenderedOfRecursePoint, gridrootc, vclass, gridPlace, true);
        _gridContentList.Add(gc);
      }
      else
      {
        var gridrootc = vclass.RootColumn;
        Rectangle gridPlace = new Rectangle(gridrootc.XPos, gridrootc.YPos, gridrootc.ColSpan, gridrootc.RowSpan);

        // A placing container that has no child containers falls through to the table grid
        // renderer.
        if (vclass.PlacingContainer != null && vclass.PlacingContainer.ChildContainers.Count > 0)
        {
          GridControl gcp = new GridControl(RendererOfPlacingContainerInsteadOfDataTableGrid, gridrootc, vclass, gridPlace, true);
         _gridContentList.Add(gcp);
        }
        else
        {
          GridControl gc = new GridControl(_htmlControlRenderer.RendererOfGridFor, gridrootc, vclass, gridPlace, true);
          _gridContentList.Add(gc); // Sets up the Angular stuff for integrating widget with data repeated as a table
        }
      }
    }

    /// <summary>
    /// Registers a control whose renderer, at render time, builds an inner data level inside a list
    /// row. The recurse root column, when set, takes over from RootColumn for both the reference
    /// column and the rectangle.
    /// </summary>
    public void NeedNewTreeBuildingData(ViewModelClass vclass)
    {
      // Add a div for building an inner tree level in a grid row

      var gridrootc = vclass.RootColumn;
      if (vclass.TrueRootColumnForRecurse != null)
        gridrootc = vclass.TrueRootColumnForRecurse;

      Rectangle rectRender = new Rectangle(gridrootc.XPos, gridrootc.YPos, gridrootc.ColSpan, gridrootc.RowSpan);
      GridControl gc = new GridControl(RenderNewDataLevelInListViewRow, gridrootc, vclass, rectRender, true);
      _gridContentList.Add(gc); // Sets up the Angular stuff for integrating widget with data repeated as a table

    }

    /// <summary>
    /// Runs when the control is rendered, not when it is registered. It swaps in an empty list,
    /// lets IterateAsListViewRow call back into this creator to fill it with the row's controls,
    /// and indexes them by column. DoPlacingContainer then lays them out inside a repeated list div
    /// under parentTag. Without a runtime creator nothing is rendered.
    /// </summary>
    public void RenderNewDataLevelInListViewRow(GridControl GC, HtmlTag parentTag)
    {
      /// Simple rendering of the model's classes and attributes
      /// Using grid model as designed in the model
      /// Need to define custom static pages because of limitations in
      /// ASP.NET grid quirks.
      // Walk the layout placement as defined in the "BiggerGraphForms"      

      ViewModelClass vclass = GC.RenderingReference as ViewModelClass;
      if (_viewModelRTCreator != null)
      {
        // The outer list is saved and restored in finally, so callbacks made after this nested
        // pass keep appending to the outer list even if iteration throws.
        var oldlist = _gridContentList;
        _youAreCurrentlyInDataTableGridAsSimpleUI++;
        try
        {
          var newlist = new List<GridControl>();
          _gridContentList = newlist;
          // fill up gridContentList with columns to render
          _viewModelRTCreator.IterateAsListViewRow(this, vclass);

          // only render columns placed in placingcontainer, to delegated workload, so the renderer later don't need to have this code
          Dictionary<ViewModelColumn, GridControl> colGcDict = new Dictionary<ViewModelColumn, GridControl>();

          // Only controls tied to a column are indexed. Dictionary.Add throws if two controls
          // share one column.
          foreach (var item in newlist)
          {
            if (item.ViewModelColumn != null)
              colGcDict.Add(item.ViewModelColumn, item);
          }
          // Each call creates a div, lets the renderer turn it into a list-repeat element, appends
          // it to parentTag and returns it as the placement target. DoPlacingContainer invokes the
          // creator once per call that receives it.
          Func<HtmlTag> repeatCreator = () =>
          {
            HtmlTag repeatDiv = new HtmlTag("div");
            HtmlTag listDiv = _htmlControlRenderer.AddPlacingContainerListExpression(repeatDiv, vclass, false);
            parentTag.Children.Add(listDiv);
            return listDiv;
          };

          DoPlacingContainer(vclass, vclass.PlacingContainer, colGcDict, null, parentTag, repeatCreator);
        }
        finally
        {
          _gridContentList = oldlist;
          _youAreCurrentlyInDataTableGridAsSimpleUI--;
        }
      }
    }


    /// <summary>
    /// Same flow as RenderNewDataLevelInListViewRow, used by GridFor when a class has a placing
    /// container with child containers. The difference is that the rendered control's column is
    /// held as the recurse root while the layout is built.
    /// </summary>
    public void RendererOfPlacingContainerInsteadOfDataTableGrid(GridControl GC, HtmlTag parentTag)
    {
      /// Simple rendering of the model's classes and attributes
      /// Using grid model as designed in the model;
      /// Need to define custom static pages because of limitations in
      /// ASP.NET grid quirks.
      /// Walk the layout placement as defined in the "BiggerGraphForms"      

      ViewModelClass vclass = GC.RenderingReference as ViewModelClass;
      if (_viewModelRTCreator != null)
      {
        var oldlist = _gridContentList;
        _youAreCurrentlyInDataTableGridAsSimpleUI++;
        try
        {
          var newlist = new List<GridControl>();
          _gridContentList = newlist;
          /// walk the placement of the widget in the each row's columns laied out as ngRepeat-list
          _viewModelRTCreator.IterateAsListViewRow(this, vclass);

          // only render columns placed in placingcontainer, to delegated workload, so the renderer later don't need to have this code
          Dictionary<ViewModelColumn, GridControl> colGcDict = new Dictionary<ViewModelColumn, GridControl>();

          foreach (var item in newlist)
          {
            if (item.ViewModelColumn != null)
              colGcDict.Add(item.ViewModelColumn, item);
          }
          Func<HtmlTag> repeatCreator = () =>
          {
            HtmlTag repeatDiv = new HtmlTag("div");
            HtmlTag listDiv = _htmlControlRenderer.AddPlacingContainerListExpression(repeatDiv, vclass, false);
            parentTag.Children.Add(listDiv);
            return listDiv;
          };

          // While this is set, GridFor and NeedNewTreeBuildingData use this column instead of
          // RootColumn for any class rendered during the placing pass. It is cleared right after
          // DoPlacingContainer returns.
          vclass.TrueRootColumnForRecurse = GC.ViewModelColumn;
          /// uses generic ui layout manager for the rest of a tree
          DoPlacingContainer(vclass, vclass.PlacingContainer, colGcDict, null, parentTag, repeatCreator);
          vclass.TrueRootColumnForRecurse = null;
        }
        finally
        {
          _gridContentList = oldlist;
          _youAreCurrentlyInDataTableGridAsSimpleUI--;
        }
      }
    }
    /// <summary>
    /// Wraps the column and its execute delegate in an ActionRenderInfo for the action renderer.
    /// The rectangle is the column's raw cell, with no label widening.
    /// </summary>
    public void Action(ViewModelColumn vcol, Action onExecute)
    {
      ActionRenderInfo gridaction = new ActionRenderInfo() { column = vcol, action = onExecute };

      GridControl gc = new GridControl(_htmlControlRenderer.RendererOfAction, vcol, gridaction, new Rectangle(vcol.XPos, vcol.YPos, vcol.ColSpan, vcol.RowSpan), true);
      _gridContentList.Add(gc); // Sets up the Angular stuff for integrating widget with data repeated as a table
    }

    /// <summary>
    /// Registers the popup button in the outer list first, then collects the popup's inner controls
    /// into a separate list stored on the same ActionRenderInfo. Without a runtime creator
    /// InPlacePopupContentList stays null, and the popup renderer then outputs nothing.
    /// </summary>
    public void InPlacePopup(ViewModelColumn vcol)
    {
      ActionRenderInfo inplpopup = new ActionRenderInfo() { column = vcol };

      GridControl gc = new GridControl(RendererOfInPlacePopupButtonAndPopup, vcol, inplpopup, new Rectangle(vcol.XPos, vcol.YPos, vcol.ColSpan, vcol.RowSpan), true);
      _gridContentList.Add(gc); // Sets up the Angular stuff for integrating widget with data repeated as a table

      if (_viewModelRTCreator != null)
      {
        // Saving and restoring in finally keeps inner popup controls out of the outer list, so
        // they are rendered only inside the popup.
        var savedlist = _gridContentList;
        // Walk the inner VM and render all combined as one widget
        _gridContentList = new List<GridControl>();
        try
        {
          _viewModelRTCreator.IterateForInPlacePopup(this, vcol);
          // This is the fresh list that IterateForInPlacePopup filled through the callbacks,
          // captured before the outer list is restored.
          inplpopup.InPlacePopupContentList = _gridContentList;
        }
        finally
        {
          _gridContentList = savedlist;
        }
      }
    }


    /// <summary>
    /// Renders the popup's action button, then the popup content into a hidden, absolutely
    /// positioned div under the same parent. Content is rendered as a nested screen whose group
    /// boxes are resolved only among the popup's own controls.
    /// </summary>
    void RendererOfInPlacePopupButtonAndPopup(GridControl gc, HtmlTag parentTag)
    {
      ActionRenderInfo gridaction = gc.RenderingReference as ActionRenderInfo;

      if (gridaction != null && gridaction.InPlacePopupContentList != null)
      {
        // The "common" case of nested table in popup
        string classattribute = gridaction.column.OwningDisplayClass.RuntimeName + "_" + gridaction.column.RuntimeName;
        string placementcssclass = WebControlRenderer.BEM_BlockName[WebControlRenderer.CSSControlType.ctInPlacePopup]+WebControlRenderer.BEM_ElementName[WebControlRenderer.CSSBEMElement.bEm__popup];

        _htmlControlRenderer.RendererOfAction(gc, parentTag);

        // The button is taken to be the first child that RendererOfAction added. If the parent has
        // no child, no click handler is attached.
        var btnTag = parentTag.FirstChild();
        if (btnTag != null)
        {
          btnTag.Attr("ng-click", "controller.inPlacePopupCloseWhenClickOutside($event,'." + classattribute + "." + placementcssclass + "');");
        }

        // ctInPlacePopup for all popups
        parentTag.AddClass(WebControlRenderer.CSSControlType.ctInPlacePopup.ToString());
        parentTag.AddClass(WebControlRenderer.BEM_BlockName[WebControlRenderer.CSSControlType.ctInPlacePopup]);

        StringBuilder stb = new StringBuilder();
        // First pass finds the group boxes among the popup controls; the second assigns each
        // control to its parent group box only when that group box is also in the popup. A control
        // whose group box lies outside the popup is in no list and is not rendered.
        Dictionary<ViewModelColumn, List<GridControl>> unusedgroupboxlist = new Dictionary<ViewModelColumn, List<GridControl>>();
        foreach (var pgc in gridaction.InPlacePopupContentList)
        {
          ViewModelColumn pvc = ResolveViewModelColumn(pgc);
          if (pvc != null && pvc.IsGroupBox && !unusedgroupboxlist.ContainsKey(pvc))
            unusedgroupboxlist.Add(pvc, new List<GridControl>());
        }
        foreach (var pgc in gridaction.InPlacePopupContentList)
        {
          ViewModelColumn pvc = ResolveViewModelColumn(pgc);
          ViewModelColumn pgb = pvc?.GetParentGroupBox();
          if (pgb != null && unusedgroupboxlist.ContainsKey(pgb))
            unusedgroupboxlist[pgb].Add(pgc);
        }
        // A group-box map built from the popup's own controls is passed, so group boxes inside a
        // popup hold the popup controls placed in them.
        RenderListOfGridControls(gridaction.column.DetailAssociation, gridaction.InPlacePopupContentList, unusedgroupboxlist, stb);
        // The outer div is appended even though the inner div starts with the hidden class; top
        // 20px and z-index 1000 position the popup over the button's area.
        HtmlTag popTableOuterDiv = new HtmlTag("div"); // Where the pop content will go, regardless of if is is visible or not
        HtmlTag popTableInnerDiv = new HtmlTag("div");
        popTableInnerDiv.AddClass("hidden");
        popTableInnerDiv.AddClass(classattribute);
        popTableInnerDiv.Style("position", "absolute");
        popTableInnerDiv.Style("top", "20px");
        popTableInnerDiv.Style("z-index", "1000");

        popTableInnerDiv.AddClass(WebControlRenderer.CSSControlType.ctInPlacePopup.ToString());

        popTableInnerDiv.AddClass(placementcssclass);

        parentTag.Append(popTableOuterDiv);
        popTableOuterDiv.Append(popTableInnerDiv);
        popTableInnerDiv.AppendHtml(stb.ToString()); // will go directly into the popup div

        // Called after the popup content is in place, so the popup renderer sees the full parent
        // tag.
        _htmlControlRenderer.RendererOfInplacePopup(gc, parentTag);
      }

    }

    /// <summary>
    /// Handler for the view model's column override event. The renderer always produces the
    /// override HTML. A fixed-HTML control at the column's raw cell is added only when
    /// ContinueWithDefault is false; otherwise nothing is added here.
    /// </summary>
    void ColumnOverride(object viewModel, OnColumnUIOverrideArgs overrideArgs)
    {
      string result = _htmlControlRenderer.RendererOfColumnOverride(viewModel as ViewModel, overrideArgs);

      if (!overrideArgs.ContinueWithDefault)
      {
        GridControl gc = new GridControl(result, overrideArgs.ViewModelColumn, new Rectangle(overrideArgs.ViewModelColumn.XPos, overrideArgs.ViewModelColumn.YPos, overrideArgs.ViewModelColumn.ColSpan, overrideArgs.ViewModelColumn.RowSpan), true);
        _gridContentList.Add(gc);
      }
    }
    void RecursedNow(ViewModelColumn vmcol)
    {
      // Membership set of columns already handled by recursion; FinalizeUI clears it before each
      // run.
      _recursedViewModelColumns.Add(vmcol);
    }
    bool RecursedAlready(ViewModelColumn vmcol)
    {
      return _recursedViewModelColumns.Contains(vmcol);
    }
    HashSet<ViewModelColumn> _recursedViewModelColumns = new HashSet<ViewModelColumn>(); //should be enogh to keep viewmodelcolumns
    /// <summary>
    /// Collects one flexbox class block per DoPlacingContainer call across the whole render,
    /// including nested list-row passes, and is written into the page style in FinalizeUI.
    /// </summary>
    StringBuilder _placingContainerCss = new StringBuilder();

    /// <summary>
    /// Turns the registered controls into the page: group boxes, per-control grid CSS, rendered
    /// control HTML, container CSS, then the main div. The order matters because rendering and
    /// per-control CSS both set state that the container CSS reads.
    /// </summary>
    public void FinalizeUI(ViewModel vm)
    {
      // Without a root class no CSS or HTML is written.
      if (vm.RootViewModelClass == null) return;

      _recursedViewModelColumns.Clear();

      var groupboxes = new Dictionary<ViewModelColumn, List<GridControl>>();

      StringBuilder viewComponentCSS = new StringBuilder();
      viewComponentCSS.AppendLine();
      List<int> lastYCord = new List<int>();
      // Also sets isTableInLastRow while writing per-control CSS, which GetCSSForContainer reads
      // further down, so this must run first.
      BuildGroupBoxes(vm, groupboxes, viewComponentCSS, lastYCord);
      string mainGridClassName = "mg_" + vm.RootViewModelClass.RuntimeName;
      bool fixedColSize = string.Equals(vm.TaggedValues.ValueForTag("FixColSize", ""), Boolean.TrueString, StringComparison.InvariantCultureIgnoreCase);
      var yvalues = lastYCord.ToArray();
      // RowCount becomes the largest Bottom + 1. Example: controls with Bottom 3 and 7 give
      // RowCount 8. With no resolvable controls, RowCount keeps its previous value.
      if (lastYCord.Count > 0)
        vm.RowCount = lastYCord.Max();

      StringBuilder controlcontent = new StringBuilder();
      // Rendering runs the render delegates, which for placing-container and list-row controls
      // append more blocks to _placingContainerCss. It can also rebuild _gridContentList in place
      // when the root class has a placing container, so the search below sees only controls left
      // for grid layout.
      RenderListOfGridControls(vm.RootViewModelClass, _gridContentList, groupboxes, controlcontent);

      /////
      // All gridrows and columns are now done, put all the content to the output stream
      /////
      /// search for outer most iterative viewmodelcolumn - for css to toggle to be used instead of main grid class
      /// 

      GridControl gridRow = null;
      // Looks for the first top-level collection that starts at column 0, spans the full width and
      // ends above the last row. Example: ColCount 12, RowCount 10, Left 0, Width 12, Bottom 6
      // qualifies. That control's rows become flexible in the container CSS.
      foreach (var gc in _gridContentList)
      {
        if (gc.Left == 0 && gc.Width == vm.ColCount && gc.Bottom < vm.RowCount - 1)
        {
          // scroll container on us
          ViewModelColumn gcvmcol = ResolveViewModelColumn(gc);
          if (gcvmcol != null)
          {
            if (!gcvmcol.IsGroupBox && gcvmcol.GetParentGroupBox() == null)
            {
              if (gcvmcol.IsCollection)
              {
                gridRow = gc;
                break;
              }
            }
          }
        }
      }

      /////
      // All gridrows and columns are now done, THEN build up the grid layout css for them and output to the client
      /////
      var cssforcontrol = "";
      // A root without a placing container gets a CSS grid rule on the main grid class; otherwise
      // the wrapper becomes a vertical flexbox and the root placing container class fills its
      // height.
      if (vm.RootViewModelClass.PlacingContainer == null)
        cssforcontrol = "." + mainGridClassName + "{" + GetCSSForContainer(10, 10, vm.ColCount, vm.RowCount, fixedColSize, gridRow) + "}";
      else
        cssforcontrol = "#viewmodelWrapper{display:flex;flex-direction:column;} ." + vm.RootViewModelClass.PlacingContainer.ViewUniqueName + "{height:100%;max-height:100%;}";

      // Container rule first, then per-control and group-box rules, then the flexbox blocks
      // collected during rendering.
      cssforcontrol = cssforcontrol + viewComponentCSS + _placingContainerCss;
      HtmlTag cssintopage = new HtmlTag("style").Attr("type", "text/css").AppendHtml(cssforcontrol);
      // Kept so GetCSSGridStyleDefAsString can return the full style tag after FinalizeUI.
      _cssinpage = cssintopage.ToHtmlString();

      _completeHTML.Append(cssintopage);
      // Compared after lowercasing, so "True" also hides the menu; the padding reset is added
      // together with it.
      if (vm.TaggedValues.ValueForTag("HideMenubar", "false").ToLower()=="true") 
      {
            _completeHTML.Append(_CSSThatHidesMenu);
            _completeHTML.Append(_CSSRemovesGlobalPadding);
      }

      // The main div follows the style tag in the output, then the renderer adds its own
      // finalization and the templates used by recursion.
      MountResultInMainDivAndSetCssClasses(vm, mainGridClassName, controlcontent);
      _htmlControlRenderer.FinalizeUI(vm, _completeHTML);
      _htmlControlRenderer.FinalizeUIApplyAddTemplatesUsedByRecurse(vm, _completeHTML, this);

    }


    /// <summary>
    /// Renders a control list into controlcontent. Controls claimed by the class's placing
    /// container are rendered there first; the rest go through the group-box-aware grid pass. Each
    /// control is also recorded for the tag dictionary.
    /// </summary>
    private void RenderListOfGridControls(ViewModelClass viewmodelclass, List<GridControl> gridContentList, Dictionary<ViewModelColumn, List<GridControl>> groupboxes, StringBuilder controlcontent)
    {
      var columns = new Dictionary<ViewModelColumn, GridControl>();

      foreach (var gc in gridContentList)
      {
        if (gc.ViewModelColumn != null)
        {
          // Keyed by column, so DoPlacingContainer can claim a control by removing it.
          // Dictionary.Add throws when two controls carry the same column.
          columns.Add(gc.ViewModelColumn, gc);
        }
        _gridContentListSavedForTagExpander.Add(gc);
      }

      bool hadplacingcontainer = false;
      if (viewmodelclass.PlacingContainer != null)
      {
        hadplacingcontainer = true;
        /// Render the root, and in case there are other html attributes and not directly translatable to placing container/flexbox
        // this piece of code (the class extra, if not listview) ends up inside the main grid container outer div if rendered as main grid, if not config and runtime error...
        HtmlTag placer = new HtmlTag("div");
        DoPlacingContainer(viewmodelclass, viewmodelclass.PlacingContainer, columns, groupboxes, placer, null);
        // The placing container div is written only when it received at least one child.
        if ( placer.Children.Count>0)
          controlcontent.Append(placer);
      }

      // "Optimization", remove placingcontainer assigned columns, so they will  ignore what is in grid (should be the null layout WYSIWYG rendered content)
      if (hadplacingcontainer)
      {
        // The caller's list is changed in place. Afterwards it holds only controls that no placing
        // container claimed, and controls without a ViewModelColumn are dropped because they were
        // never in the dictionary.
        gridContentList.Clear();
        // rebuild content in new order
        foreach (var gc in columns.Values)
        {
          gridContentList.Add(gc);
        }
      }

      #region render standard way
      /// Render all widgets not being inside the placement container
      /// Widgets appears in the same order as in codegeneration, so the groupbox rendering works as expected in angular
      foreach (var gc in gridContentList)
      {
        // Starting with a null group-box filter means controls inside a group box return null here
        // and are rendered inside their group box instead.
        ViewModelColumn vc = ResolveViewModelColumn(gc);

        if (vc != null)
        {
          HtmlTag showingDiv = RenderHtmlInFormGroupPlusInnerGroupBoxContentIfAvailable(gc, vc, null, groupboxes);
          if (showingDiv != null)
            controlcontent.Append(showingDiv);
        }
      }
      #endregion
    }

    /// <summary>
    /// Lays out one placing container as a flexbox div and recurses into nested and child
    /// containers. Each control it places is removed from colGcDict so it is rendered once. With a
    /// repeatCreator, the content goes into a list-repeat div returned by that creator instead of
    /// the container div itself.
    /// </summary>
    void DoPlacingContainer(ViewModelClass vmclass, PlacingContainerRuntime placingContainer, Dictionary<ViewModelColumn, GridControl> colGcDict, Dictionary<ViewModelColumn, List<GridControl>> groupboxes, HtmlTag theplacingContainerDiv, Func<HtmlTag> repeatCreator)
    {
      theplacingContainerDiv.AddClass(placingContainer.ViewUniqueName);
      theplacingContainerDiv.Attr("IsPlacingContainer", placingContainer.ViewUniqueName);
      theplacingContainerDiv.Attr("PlacingContainerOwnerVMClass", vmclass.RuntimeName);
      // Written as a boolean attribute so the output shows whether this container was rendered as
      // a repeated list.
      theplacingContainerDiv.Attr("IsListView", repeatCreator != null);

      if (repeatCreator != null)
      {
        if (vmclass.RootColumn != null)
        {
          theplacingContainerDiv.AddClass("tk-component");
        }
      }
      else
      {
        /// Overall structure for widget placement and resizing - placed inside the widget grid, typically as collection, so that it "fills" and grow in size, and later with css rendered over the table on original location.
        theplacingContainerDiv.AddClass("tk-placingcontainer");
      }

      /// Write all extra css-codes in class declaration, like "max-width", flex-direction etc., not directly coupled to a widget, but a widget container
      _htmlControlRenderer.AddPlacingContainerExtras(theplacingContainerDiv, placingContainer, vmclass);

      // For list-builder levels, visibility and style columns are looked up on the class that owns
      // the root column, which requires RootColumn to be set there.
      ViewModelClass renderVM = vmclass;
      /// When you have attributes placed in a list, you need to use the isListExpression for the PlacingContainer-div, for correct parent etc
      if (placingContainer.IsListViewBuilderLevel)
      {
        // attribute showing/styling in list context is not using the columns of the vmclass (embedded class) but it is it's parent that do
        renderVM = vmclass.RootColumn.OwningDisplayClass;
      }


      // The other rendering specific visibility/style
      if (!string.IsNullOrEmpty(placingContainer.VisibleExpression))
      {
        // If the named column is not found, the visibility binding is silently left off; the same
        // holds for the style binding below.
        ViewModelColumn vis = renderVM.ColumnFromName(placingContainer.NameForVisibleColumn);
        if (vis != null) _htmlControlRenderer.AddPlacingContainerVisible(theplacingContainerDiv, vis);
      }

      if (!string.IsNullOrEmpty(placingContainer.StyleExpression))
      {
        ViewModelColumn sty = renderVM.ColumnFromName(placingContainer.NameForStyleColumn);
        if (sty != null) _htmlControlRenderer.AddPlacingContainerStyle(theplacingContainerDiv, sty);
      }
      /// Create the flexbox css for the container, and later output in css style - see later in code
      CreatePlacingContainerCss(placingContainer.ViewUniqueName, placingContainer);

      HtmlTag listDiv=null;
      HtmlTag currentPlacer = theplacingContainerDiv;

      if (repeatCreator != null)
      {
        // The list div becomes the target for this container's controls and is also kept for the
        // first child container below.
        currentPlacer = repeatCreator();
        listDiv = currentPlacer;
      }

      List<PlacingContainerRuntime> rowsOrColumnsWhereWorkIsPlaced = new List<PlacingContainerRuntime>();

      foreach (var vmcol in placingContainer.Columns)
      {

        GridControl gc;
        if (colGcDict.TryGetValue(vmcol, out gc))
        {
          // Removing the entry stops the later grid pass, or another container, from rendering the
          // same control again.
          colGcDict.Remove(vmcol);
          HtmlTag showingDiv = RenderHtmlInFormGroupPlusInnerGroupBoxContentIfAvailable(gc, vmcol, null, groupboxes);
          if (showingDiv != null)
          {
            string selfAligCssCode = GetSelfAlignCssSnippet(vmcol.PCSelfAlign);
            string basisValue = "auto";
            // With PCIgnoreContent the item's size comes only from flex-grow. Example: PCGrow 1 in
            // a row container with PCMaxSize 200 gives "flex-grow:1;flex-basis:0;max-width:200px;"
            // followed by the min, margin and align parts.
            if (vmcol.PCIgnoreContent) basisValue = "0";
            showingDiv.Attr("style", $"flex-grow:{vmcol.PCGrow.ToString()};flex-basis:{basisValue};" + GetPCMarginsAndMinMaxForOneControl(placingContainer, vmcol) + selfAligCssCode);
            currentPlacer.Children.Add(showingDiv);
          }
        }
        else
        {
          // A column with no control of its own recurses only when it is a detail association that
          // has its own placing container, is not a pick list and is not shown as a grid.
          if (vmcol.DetailAssociation != null && vmcol.DetailAssociation.PlacingContainer != null && vmcol.PickListForColumn == null && !vmcol.DetailAssociation.DisplayAsGrid)
          {
            // nested rowcontainer, columncontainer etc.
            HtmlTag innerPlacer = new HtmlTag("div");

            // The repeatCreator is passed on unchanged, so the nested container also asks the same
            // creator for a list div.
            DoPlacingContainer(vmcol.DetailAssociation, vmcol.DetailAssociation.PlacingContainer, colGcDict, groupboxes, innerPlacer, repeatCreator);
            currentPlacer.Children.Add(innerPlacer);

            // Recorded so the child-container loop below does not render the same container a
            // second time.
            rowsOrColumnsWhereWorkIsPlaced.Add(vmcol.DetailAssociation.PlacingContainer);
          }
          else
          {
            // Just ignored non-rendered stuff - detailassociations without placingcontainer?
            continue;
          }
        }
      }
      // Yes the children can include more placing containers...
      int ix = 0;
      foreach (var childPlacingContainer in placingContainer.ChildContainers)
      {
        if (rowsOrColumnsWhereWorkIsPlaced.Contains(childPlacingContainer)) continue; // already rendered
        // When a list div exists, the first child container is rendered directly onto it, so that
        // child's classes and attributes land on the repeated element. Later children get their
        // own divs under the current placer.
        if (listDiv != null)
        {
          // Only allow one listexpression for multiple children, and rendering in one time
          DoPlacingContainer(vmclass, childPlacingContainer, colGcDict, groupboxes, listDiv, null);
          listDiv = null; // Next will get anonymous <div>
        }
        else
        {
          HtmlTag rowOrColumnDiv = new HtmlTag("div");

          DoPlacingContainer(vmclass, childPlacingContainer, colGcDict, groupboxes, rowOrColumnDiv, null);

          currentPlacer.Children.Add(rowOrColumnDiv);
        }
        ix++;
      }
    }


    /// <summary>
    /// Maps the model's alignment names to an align-self declaration; null, empty or NotSet give an
    /// empty string. Example: "End" gives "align-self:flex-end;".
    /// </summary>
    static string GetSelfAlignCssSnippet(string selfAlignValue)
    {
      if (string.IsNullOrEmpty(selfAlignValue)) return "";
      string s = "align-self:";
      switch (selfAlignValue)
      {
        case "NotSet":
          s = "";
          break;
        case "Start":
          s += "flex-start;";
          break;
        case "End":
          s += "flex-end;";
          break;
        case "Center":
          s += "center;";
          break;
        case "Baseline":
          s += "baseline;";
          break;
        case "Stretch":
          s += "stretch;";
          break;
      }
      return s;
    }


    /// <summary>
    /// Builds per-control size and margin CSS. The main axis is width in a row container and height
    /// in a column container, and the secondary axis is the other one. Example: row container,
    /// PCMinSize 0, ColWidth 40, ColSpan 3 gives "min-width:120px;".
    /// </summary>
    string GetPCMarginsAndMinMaxForOneControl(PlacingContainerRuntime placingContainer, ViewModelColumn vmcol)
    {
      string sizeStyle = "";
      string baseWidth = "height";
      string sizeSecond = "width";

      if (placingContainer.IsRow)
      {
        baseWidth = "width";
        sizeSecond = "height";
      }

      if (vmcol.PCMaxSize > 0)
        sizeStyle += "max-" + baseWidth + ":" + vmcol.PCMaxSize.ToString() + "px;";

      // An explicit PCMinSize wins. Otherwise the minimum is the grid cell size on the main axis,
      // but only when the view model's column width or row height is above 1.
      if (vmcol.PCMinSize > 0)
        sizeStyle += "min-" + baseWidth + ":" + vmcol.PCMinSize.ToString() + "px;";
      else
      {
        if (placingContainer.IsRow)
        {
          if (vmcol.ViewModel.ColWidth > 1)
            sizeStyle += "min-" + baseWidth + ":" + (vmcol.ColSpan*vmcol.ViewModel.ColWidth).ToString() + "px;"; // To avoid squeeze in viewmodel border/side when shrinking.
        }
        else
        {
          if (vmcol.ViewModel.RowHeight > 1)
            sizeStyle += "min-" + baseWidth + ":" + (vmcol.RowSpan*vmcol.ViewModel.RowHeight).ToString() + "px;"; // To avoid squeeze in viewmodel border/side when shrinking.
        }
      }

      // Secondary-axis limits come only from explicit values above zero; there is no grid-based
      // fallback.
      if (vmcol.PCMaxSizeSecondary > 0)
      {
        sizeStyle += "max-" + sizeSecond + ":" + vmcol.PCMaxSizeSecondary.ToString() + "px;";
      }

      if (vmcol.PCMinSizeSecondary > 0)
      {
        sizeStyle += "min-" + sizeSecond + ":" + vmcol.PCMinSizeSecondary.ToString() + "px;";
      }

      string marginCssproperties = "";
      // Only non-zero margins are written, so negative values are passed through as negative pixel
      // margins.
      if (vmcol.PCMarginBottom != 0)
        marginCssproperties += "margin-bottom:" + (vmcol.PCMarginBottom).ToString() + "px;";
      if (vmcol.PCMarginLeft != 0)
        marginCssproperties += "margin-left:" + (vmcol.PCMarginLeft).ToString() + "px;";
      if (vmcol.PCMarginRight != 0)
        marginCssproperties += "margin-right:" + (vmcol.PCMarginRight).ToString() + "px;";
      if (vmcol.PCMarginTop != 0)
        marginCssproperties += "margin-top:" + (vmcol.PCMarginTop).ToString() + "px;";

      sizeStyle += marginCssproperties;

      return sizeStyle;
    }
    /// <summary>
    /// Writes the flexbox class block for one placing container. Direction, size limits, margins,
    /// alignment, wrapping, overflow, positioning and flex sizing are each emitted only when
    /// configured, except wrap, overflow, position and flex values, which are always written.
    /// Example: Type "Row" with Reverse set gives "flex-direction:row-reverse;".
    /// </summary>
    void CreatePlacingContainerCss(string placingcontCssName, PlacingContainerRuntime placingContainer)
    {
      _placingContainerCss.AppendLine("." + placingcontCssName + "{");
      _placingContainerCss.AppendLine("display: flex;");
      string placingType = placingContainer.Type.ToLower();
      if (placingContainer.Reverse)
        placingType += "-reverse";

      _placingContainerCss.AppendLine("flex-direction:" + placingType + ";");//; rtl:row-reverse/column-reverse
      double scale = 1.0;
      string size = "";
      string baseWidth = "height";
      string sizeSecond = "width";
      string scrollFloat = "-y";
      if (placingContainer.IsRow)
      {
        baseWidth = "width";
        sizeSecond = "height";
        scrollFloat = "-x";
      }
      bool isthereanyAutoWrapChildren=false;
      bool isthereanyWrapColumnAutoWrapChildren=false;
      // Scans this container and all its descendants for row and column wrapping, so a wrapping
      // descendant can cap this container at 100% on that axis.
      DoesChildrenUseWrap(placingContainer, ref isthereanyAutoWrapChildren, ref isthereanyWrapColumnAutoWrapChildren);
      bool decidedsizes = false;
      bool decidedrowWrap=false;
      bool decidedcolwrap=false;
      // An explicit maximum on the main axis takes precedence over the 100% cap for that axis.
      // Example: a column container with MaxSize 300 and a wrapping row descendant gets
      // "max-height:300px;max-width:100%;".
      if (placingContainer.MaxSize > 0)
      {
        size +=("max-" + baseWidth + ":" + (placingContainer.MaxSize * scale).ToString() + "px;");
        if (placingContainer.IsRow)
          decidedrowWrap=true;
        else decidedcolwrap=true;
      }
      if (!decidedrowWrap & isthereanyAutoWrapChildren)
      {
        size +=("max-width:100%;");
      }
      if (!decidedcolwrap & isthereanyWrapColumnAutoWrapChildren)
      {
        size +=("max-height:100%;");
      }


      if (placingContainer.MinSize > 0)
        size += ("min-" + baseWidth + ":" + (placingContainer.MinSize * scale).ToString() + "px;");

      // SizePercent sets the main-axis size as a percentage of the parent.
      if (placingContainer.SizePercent > 0)
        size += (baseWidth + ":" + placingContainer.SizePercent.ToString() + "%;");

      if (!string.IsNullOrEmpty(size))
        _placingContainerCss.AppendLine(size);

      string margins = "";
      if (placingContainer.MarginBottom != 0)
        margins += "margin-bottom:" + (placingContainer.MarginBottom * scale).ToString() + "px;";
      if (placingContainer.MarginLeft != 0)
        margins += "margin-left:" + (placingContainer.MarginLeft * scale).ToString() + "px;";
      if (placingContainer.MarginRight != 0)
        margins += "margin-right:" + (placingContainer.MarginRight * scale).ToString() + "px;";
      if (placingContainer.MarginTop != 0)
        margins += "margin-top:" + (placingContainer.MarginTop * scale).ToString() + "px;";

      if (!string.IsNullOrEmpty(margins))
        _placingContainerCss.AppendLine(margins);

      string alignItem = "";
      // Values not matched below produce no align-items line; the same holds for align-content and
      // justify-content.
      switch (placingContainer.AlignItem)
      {
        case "Start":
          alignItem = "flex-start";
          break;
        case "End":
          alignItem = "flex-end";
          break;
        case "Center":
          alignItem = "center";
          break;
        case "Basline":
          alignItem = "baseline";
          break;
        case "Stretch":
          alignItem = "stretch";
          break;
      }

      if (!string.IsNullOrEmpty(alignItem))
        _placingContainerCss.AppendLine("align-items:" + alignItem + ";");

      string alignContent = "";
      switch (placingContainer.AlignContent)
      {
        case "Start":
          alignContent = "flex-start";
          break;
        case "End":
          alignContent = "flex-end";
          break;
        case "Center":
          alignContent = "center";
          break;
        case "Basline":
          alignContent = "baseline";
          break;
        case "Stretch":
          alignContent = "stretch";
          break;
        case "SpaceBetween":
          alignContent = "space-between";
          break;
        case "SpaceAround":
          alignContent = "space-around";
          break;
      }

      if (!string.IsNullOrEmpty(alignContent))
        _placingContainerCss.AppendLine("align-content:" + alignContent + ";");

      string justifyContent = "";
      switch (placingContainer.JustifyContent)
      {
        case "Start":
          justifyContent = "flex-start";
          break;
        case "End":
          justifyContent = "flex-end";
          break;
        case "Center":
          justifyContent = "center";
          break;
        case "Basline":
          justifyContent = "baseline";
          break;
        case "Stretch":
          justifyContent = "stretch";
          break;
        case "SpaceBetween":
          justifyContent = "space-between";
          break;
        case "SpaceAround":
          justifyContent = "space-around";
          break;
      }

      if (!string.IsNullOrEmpty(justifyContent))
        _placingContainerCss.AppendLine("justify-content:" + justifyContent + ";");

      // And wrapping

      if (placingContainer.Wrap)
      {
        if (placingContainer.Reverse)
          _placingContainerCss.AppendLine("flex-wrap:wrap-reverse;");
        else
          _placingContainerCss.AppendLine("flex-wrap:wrap;");
      }
      else
      {
        _placingContainerCss.AppendLine("flex-wrap:unset;");
      }

      // CanScroll takes priority over HideOverflow; with neither set, overflow stays visible.
      if (placingContainer.CanScroll)
        _placingContainerCss.AppendLine("overflow:auto;");
      else if (placingContainer.HideOverflow)
        _placingContainerCss.AppendLine("overflow:hidden;");
      else
        _placingContainerCss.AppendLine("overflow:visible;");

      // A floating container covers its parent completely and lets pointer events pass through to
      // what lies underneath.
      if (placingContainer.FloatInParent)
      {
        _placingContainerCss.AppendLine("position:absolute;");
        _placingContainerCss.AppendLine("top:0px;");
        _placingContainerCss.AppendLine("left:0px;");
        _placingContainerCss.AppendLine("width:100%;");
        _placingContainerCss.AppendLine("height:100%;");
        _placingContainerCss.AppendLine("pointer-events: none;");
      }
      else
      {
        _placingContainerCss.AppendLine("position:relative;");
        _placingContainerCss.AppendLine("pointer-events: auto;");
      }
      _placingContainerCss.AppendLine("flex-grow:" + (placingContainer.Grow).ToString() + ";");
      _placingContainerCss.AppendLine("flex-shrink:" + (placingContainer.Grow).ToString() + ";");
      if (placingContainer.IgnoreContent)
        _placingContainerCss.AppendLine("flex-basis:0;");
      else
        _placingContainerCss.AppendLine("flex-basis:auto;");

      string selfAligCssCode=GetSelfAlignCssSnippet(placingContainer.SelfAlign);
      
      if (!string.IsNullOrEmpty(selfAligCssCode))
        _placingContainerCss.AppendLine(selfAligCssCode);

      _placingContainerCss.AppendLine("}");
    }

    /// <summary>
    /// Depth-first walk that only ever sets the flags to true. It stops descending once both are
    /// set, since no further child can change the result.
    /// </summary>
    private void DoesChildrenUseWrap(PlacingContainerRuntime placingContainer, ref bool yesRowWrap, ref bool yesColumnWrap)
    {
      if (placingContainer.Wrap)
      {
        if (placingContainer.IsRow)
          yesRowWrap=true;
        else yesColumnWrap=true;
      }
      foreach (var child in placingContainer.ChildContainers)
      {
        if (yesRowWrap&yesColumnWrap)
        {
          return;
        }
        DoesChildrenUseWrap(child, ref yesRowWrap, ref yesColumnWrap);
      }
    }

    /// <summary>
    /// Wraps the rendered controls in the viewmodelSection div and adds classes and attributes
    /// taken from the view model's tagged values and from asset files. The finished div is appended
    /// to _completeHTML.
    /// </summary>
    private void MountResultInMainDivAndSetCssClasses(ViewModel vm, string mainGridClassName, StringBuilder controlcontent)
    {
      HtmlTag mainSectionDiv = new HtmlTag("div").Id("viewmodelSection");

      // Asset files are looked up as View_Assets/<vm.Name>/<vm.Name>.css and .js under the
      // application's physical path; an attribute is added only for each file that exists.
      string cssFilePath = string.Format("{0}\\View_Assets\\{1}\\{1}.css", MapPathService.ApplicationPhysicalPath(), vm.Name);
      string jsFilePath = string.Format("{0}\\View_Assets\\{1}\\{1}.js", MapPathService.ApplicationPhysicalPath(), vm.Name);
      if (File.Exists(cssFilePath))
        mainSectionDiv.Attr("custom-styles", "");
      if (File.Exists(jsFilePath))
        mainSectionDiv.Attr("custom-scripts", "");

      // The CSS grid class matches the container rule written in FinalizeUI; flexbox screens only
      // get a marker class.
      if (vm.RootViewModelClass.PlacingContainer == null)
        mainSectionDiv = mainSectionDiv.AddClass(mainGridClassName).AddClass("CSSGridRendering");
      else
        mainSectionDiv = mainSectionDiv.AddClass("FlexboxRendering");

      mainSectionDiv = mainSectionDiv.AppendHtml(controlcontent.ToString());
      string modalSize = vm.TaggedValues.ValueForTag("ModalSize", "").ToString();
      if (!string.IsNullOrEmpty(modalSize)) {
        mainSectionDiv.AddClass(modalSize);
      }
      bool hideSidebar = string.Equals(vm.TaggedValues.ValueForTag("HideSidebar", ""), Boolean.TrueString, StringComparison.InvariantCultureIgnoreCase);
      bool isSavebar = string.Equals(vm.TaggedValues.ValueForTag("Savebar", ""), Boolean.TrueString, StringComparison.InvariantCultureIgnoreCase);
      // Savebar implies a hidden sidebar, so the sidebar class is added even when HideSidebar is
      // not set.
      if (isSavebar)
      {
        hideSidebar = true;
        mainSectionDiv.Attr("savebar-active", "");
      }
      if (hideSidebar)
      {
        mainSectionDiv.AddClass("sidebar-hidden");
      }
      bool skipwhenbacking = string.Equals(vm.TaggedValues.ValueForTag("SkipWhenBacking", ""), Boolean.TrueString, StringComparison.InvariantCultureIgnoreCase);
      if (skipwhenbacking)
        mainSectionDiv.Attr("SkipWhenBacking", "true");

      if (vm.RootViewModelClass != null)
        mainSectionDiv.Attr("VMRuntimeName", vm.RootViewModelClass.RuntimeName);

      mainSectionDiv.Attr("VMName", vm.Name);

      _completeHTML.AppendLine(mainSectionDiv.ToString());
    }

    /// <summary>
    /// Writes each control's grid placement CSS, records each control's Bottom + 1 for the row
    /// count, and registers every group box with an empty child list plus its own inner grid rule.
    /// A second pass fills each group box's list with the controls whose parent group box was
    /// registered.
    /// </summary>
    private void BuildGroupBoxes(ViewModel vm, Dictionary<ViewModelColumn, List<GridControl>> groupboxes, StringBuilder viewComponentCSS, List<int> lastYCord)
    {
      ///
      // Set the css for each widget including groupboxes
      // All iterative parts (TableOrLists) are also gathered
      // in local memory
      //
      foreach (var gc in _gridContentList)
      {
        ViewModelColumn vc = ResolveViewModelColumn(gc);
        if (vc != null)
        {
          int y2;

          // Bottom + 1 is the number of rows needed to hold this control; FinalizeUI takes the
          // largest as RowCount.
          y2 = gc.Bottom + 1;

          lastYCord.Add(y2);
          // Converts zero-based cells to 1-based CSS grid lines, with exclusive end lines.
          // Example: Left 2, Right 4, Top 1, Bottom 1 give grid-column:3/6 and grid-row:2/3.
          viewComponentCSS.AppendLine(GetCSSForControl(gc.Left + 1, gc.Right + 2, gc.Top + 1, gc.Bottom + 2, vc, vm));

          // Build all group boxes also
          if (vc.IsGroupBox)
          {
            // The group box's inner grid is sized by its own ColSpan and RowSpan and honours its
            // own FixColSize tag.
            if (!groupboxes.ContainsKey(vc)) groupboxes.Add(vc, new List<GridControl>());
            bool fixedColSize = string.Equals(vc.TaggedValues.ValueForTag("FixColSize", ""), Boolean.TrueString, StringComparison.InvariantCultureIgnoreCase);
            string sCSS = ".GBGrid_" + vc.OwningDisplayClass.RuntimeName + "_" + vc.RuntimeName + "{" + GetCSSForContainer(10, 10, vc.ColSpan, vc.RowSpan, fixedColSize, null) + "}";
            viewComponentCSS.AppendLine(sCSS);
          }
        }
      }
      //
      // Build a list of the child elements for the groupboxes
      //
      if (groupboxes.Count > 0)
      {
        // A control whose parent group box is not among the registered controls is placed in no
        // list; since its parent is not null, it is not rendered at the top level either.
        foreach (var gc in _gridContentList)
        {
          ViewModelColumn vc = ResolveViewModelColumn(gc);
          if (vc != null)
          {
            ViewModelColumn gbOfVc = vc.GetParentGroupBox();
            if (gbOfVc != null && groupboxes.ContainsKey(gbOfVc))
            {
              groupboxes[gbOfVc].Add(gc);
            }
          }
        }
      }
    }    


    /// <summary>
    /// Returns the wrapper div for a control only when its parent group box equals groupBoxFilter,
    /// where null means top level. A group box renders its grouped controls recursively with itself
    /// as the filter and places them in an inner grid div that matches the GBGrid rule from
    /// BuildGroupBoxes.
    /// </summary>
    private HtmlTag RenderHtmlInFormGroupPlusInnerGroupBoxContentIfAvailable(GridControl gc, ViewModelColumn vc, ViewModelColumn groupBoxFilter, Dictionary<ViewModelColumn, List<GridControl>> groupboxedcontrols)
    {
      
      ///
      /// 1. Add all controls to the form
      /// 2. Add all groupboxes, and in the groupbox add all grouped items

      if (vc.GetParentGroupBox() == groupBoxFilter)
      {
        // filter happens in recursion to only render working controls, i.e ctrls in this groupbox(null=page root) 

        HtmlTag controlContainerDiv = new HtmlTag("div").AddClass(vc.OwningDisplayClass.RuntimeName + "_" + vc.RuntimeName).AddClass("tk-component");
        _htmlControlRenderer.AddClassStyleExpression(vc, controlContainerDiv);
        _htmlControlRenderer.AddShowExpression(vc, controlContainerDiv, false);
        
        // Render all in group content...

        if (!vc.IsGroupBox)
        {
          // regular ordinary
          gc.RenderHtml(controlContainerDiv);
          // An ordinary control is rendered straight into its wrapper, which carries the class
          // that its grid placement CSS targets.
          return controlContainerDiv;
        }
        else
        {
          StringBuilder stbGroupboxContent = new StringBuilder();
          // The map must contain this group box; the Dictionary indexer throws for a missing key.
          // Children are rendered before the box header, but their HTML is inserted after it.
          foreach (GridControl gbOfferedControl in groupboxedcontrols[vc])
          {
            ViewModelColumn gbOfferedVmCol = ResolveViewModelColumn(gbOfferedControl);
            HtmlTag gbOfferedHTML = RenderHtmlInFormGroupPlusInnerGroupBoxContentIfAvailable(gbOfferedControl, gbOfferedVmCol, vc, groupboxedcontrols);
            //append from ControlContainerDiv to stbGroupboxContent
            stbGroupboxContent.Append(gbOfferedHTML);
          }

          // AddClass returns the same tag, so the wrapper itself becomes the panel and the header
          // is rendered into it.
          var groupBoxDiv = controlContainerDiv.AddClass("panel panel-default");
          gc.RenderHtml(groupBoxDiv);

          var groupBoxContentDiv = groupBoxDiv.Add("div");
          groupBoxContentDiv.AddClass("GBGrid_" + vc.OwningDisplayClass.RuntimeName + "_" + vc.RuntimeName);
          groupBoxContentDiv.AddClass(WebControlRenderer.BEM_BlockName[WebControlRenderer.CSSControlType.ctGroupbox] +
                                      WebControlRenderer.BEM_ElementName[WebControlRenderer.CSSBEMElement.bEm__content]);
          groupBoxContentDiv.AppendHtml(stbGroupboxContent.ToString());

          return groupBoxDiv;
        }
      }
      else return null;

    }

    /// <summary>
    /// Writes the placement rule for one control. The -ms- values double the column numbers because
    /// the legacy grid declared in GetCSSForContainer alternates a 1fr track with a gap track.
    /// Example: x1 3 and x2 6 give -ms-grid-column 5 and span 5.
    /// </summary>
    private string GetCSSForControl(int x1, int x2, int y1, int y2, ViewModelColumn vc, ViewModel vm)
    {
      string res = "." + vc.OwningDisplayClass.RuntimeName + "_" + vc.RuntimeName + "{\r\n";
      res += string.Format("grid-column:{0}/{1};grid-row:{2}/{3};", x1, x2, y1, y2);
      res += string.Format("-ms-grid-column:{0};-ms-grid-column-span:{1};-ms-grid-row:{2};-ms-grid-row-span:{3};"
                            , (x1 - 1) * 2 + 1, (x2 - x1) * 2 - 1, y1, y2 - y1); // TB-1169 IE11 Grid-fix

      if (vc.IsCollection)
      {
        // Marks a collection that reaches the last row, so the container rule gives that last row
        // the remaining space.
        if (vc.YPos + vc.RowSpan >= vm.RowCount)
        {
          isTableInLastRow = true;
        }

        // Collections rendered through a nested placing container or as an in-place popup get no
        // minimum height. Other collections get the CSS variable height times RowSpan, for example
        // RowSpan 4 gives calc(var(--table-min-height-span, 36px) * 4).
        if (vc?.DetailAssociation?.PlacingContainer != null)
        { 
          // leave it out
            
        }else if (vc.IsInPlacePopup)
        {
              
        }
        else
          res += string.Format("min-height: calc(var(--table-min-height-span, 36px) * {0});", vc.RowSpan);
      }

      res += "}\r\n";

      // A grid-placed collection that neither spans all rows nor ends on the last row gets its
      // native table absolutely positioned inside its cell.
      if (vc.IsCollection && vc.PlacingContainer == null)
      {
        if (vc.RowSpan != vm.RowCount && vc.YPos + vc.RowSpan != vm.RowCount)
        {
          res = res + ".";
          res = res + vc.OwningDisplayClass.RuntimeName + "_" + vc.RuntimeName;
          res = res + " " + ".tk-data-table__native {";
          res += "position : absolute";
          res += "}";
        }
      }

      return res;
    }

    bool isTableInLastRow = false;
    string _cssinpage = "";
    /// <summary>
    /// Hides the global navigation and collapses its grid row to 0px; it is also offered to tag
    /// templates as NoMenu.control.
    /// </summary>
    const string _CSSThatHidesMenu = "<style>  #globalNavWrapper {   visibility: hidden;  }    #bodyWrapper {    -ms-grid-rows: 0px auto;    grid-template-rows: 0px auto;}</style>";

    const string _CSSRemovesGlobalPadding = "<style>  #viewmodelSection {   padding: unset;  }  </style>";

   /// <summary>
   /// Builds the grid container declarations for the main grid or a group box. Columns are fixed
   /// 1fr tracks or content-sized minmax(0px, auto) tracks, and there is a legacy -ms- column list
   /// with gap tracks. Rows become auto, with a final 1fr when a table reaches the last row, or
   /// flexible around flexcontrol when one is given.
   /// </summary>
   private string GetCSSForContainer(int gapx, int gapy, int colCount, int rowCount,bool fixedColSize, GridControl flexcontrol)
    {
      int gridrows = rowCount - 1;
      string css = "display: grid;display: -ms-grid;";
      if (isTableInLastRow && !(gridrows < 1))
      {
        // Example: rowCount 8 gives repeat(7, auto) 1fr, so the last row takes the leftover
        // height; with fewer than 2 rows nothing is written.
        css += string.Format("grid-template-rows: repeat({0}, auto) 1fr;", gridrows);
      }

      if (fixedColSize)
        css += string.Format("grid-template-columns: repeat({0}, 1fr);", colCount);
      else css+=string.Format("grid-template-columns: repeat({0}, minmax(0px, auto));", colCount);

      if (flexcontrol != null)
      {
        StringBuilder reshape = new StringBuilder();
        // Example: Top 2, Height 3, Bottom 4 and rowCount 10 give two auto rows, three
        // minmax(36px, 1fr) rows and five auto rows, 10 tracks in all. Being declared later, this
        // overrides the template rows written above.
        reshape.Insert(0, "auto ", flexcontrol.Top);
        reshape.Insert(reshape.Length, "minmax(36px, 1fr) ", flexcontrol.Height);
        reshape.Insert(reshape.Length, "auto ", rowCount - flexcontrol.Bottom - 1);
        css = css + "grid-template-rows: " + reshape + ";";
        css = css + "height: 100%;";
      }

      // Example: gapx 10 and 12 columns give "(1fr 10px)[12]", a repeated pair of a content track
      // and a gap track.
      string sizes = string.Format("(1fr {0}px)[{1}] ", gapx, colCount);
      css = css + "display: -ms-grid;-ms-grid-columns:" + sizes + ";";

      return css;
    }

    /// <summary>
    /// Finds the column behind a control: its own ViewModelColumn first, then a column reference,
    /// the root column of a class reference, or the column of an ActionRenderInfo; otherwise null.
    /// </summary>
    private ViewModelColumn ResolveViewModelColumn(GridControl gc)
    {
      if (gc.ViewModelColumn != null)
        return gc.ViewModelColumn;
      var vmc = gc.RenderingReference as ViewModelColumn;
      if (gc.RenderingReference is ViewModelClass)
        vmc = (gc.RenderingReference as ViewModelClass).RootColumn;
      else if (gc.RenderingReference is ActionRenderInfo)
        vmc = (gc.RenderingReference as ActionRenderInfo).column;
      return vmc;
    }

    /// <summary>
    /// Not used anymore for viewmodels, then functionality must encode if used, because of timing problems
    /// </summary>
    public bool ReadOnly => false;

    /// <summary>
    /// The full CSS for the page
    /// </summary>
    /// <returns></returns>
    public string GetCSSGridStyleDefAsString()
    {
      // Empty until FinalizeUI has built the style tag.
      return _cssinpage;
    }

    /// <summary>
    /// Raw content that used when not using codegenerator for the screen
    /// </summary>
    public List<GridControl> ListOfSeenGridControlsForBlazor
    {
      get
      {

        // The same list that RenderListOfGridControls records into, so it only contains controls
        // once rendering has run.
        return _gridContentListSavedForTagExpander;
      }
    }

    /// <summary>
    /// This only works with the values - for client Html rendering use razor UI callback render method
    /// </summary>
    /// <param name="tagsAndValuesDict"></param>
    public void FillTagAndValueDictionaryWithTheControlsDefinitions(Dictionary<string, string> tagsAndValuesDict)
    {
      // Renders every recorded control again into a fresh div and stores the HTML under
      // "<name>.control". Only the first control for a column name is stored. Data, expression and
      // label entries are then added for that column and, for grid detail associations, for each
      // detail column. Save, Cancel and NoMenu defaults are added only when absent.
      foreach (var gridControl in _gridContentListSavedForTagExpander)
      {
        ViewModelColumn vc = ResolveViewModelColumn(gridControl);

        if (vc != null)
        {
          /////////////////////////////
          // Render the entire thing
          //////////////////////////////
          HtmlTag showingDiv = new HtmlTag("div");

          // Don't need to worry about nest - all divs are input param
          HtmlTag theResult=gridControl.RenderHtml(showingDiv);

          // Several controls can share a column name, such as a save button or a table column, so
          // only the first rendered control per name is stored.
          if (tagsAndValuesDict.ContainsKey(vc.Name + ".control"))
          {
            continue;
          }

          tagsAndValuesDict.Add(vc.Name + ".control", showingDiv.ToString());

          HandleTagExpanderForAllButControl(tagsAndValuesDict, vc);

          // Columns of a detail shown as a grid get data, expression and label entries but no
          // control entry of their own.
          if (vc.DetailAssociation != null && vc.DetailAssociation.DisplayAsGrid)
          {
            foreach (var detailvc in vc.DetailAssociation.Columns)
            {
              if (tagsAndValuesDict.ContainsKey(detailvc.Name + ".data"))
                continue;
              HandleTagExpanderForAllButControl(tagsAndValuesDict, detailvc);
            }
          }


        }




        // seen columns only - and it need to be keyed on viewmodelcolumn name because of multiple controls with one ViewmodelColumn, save button, table column selfchange and rest etc..

      }

      var actiontag = "***THEACTIONNAME***";

      // A state-action button template; the placeholder is replaced by the action name so the
      // repeat filter selects only that action.
      string baseForSaveAndCancenStyle = "<div class='actions__item' ng-repeat=\"oneaction in ViewData.StateActions() | filter:{ActionName:'" + actiontag + "'}\">  <button type='button' class='tk-state-action ripple-effect' ng-class='oneaction.Class' ng-click='oneaction.Execute($event);' ng-show='oneaction.Enable'>    {{oneaction.Presentation}}  </button></div>";


      if (!tagsAndValuesDict.ContainsKey("Save.control")) tagsAndValuesDict.Add("Save.control", baseForSaveAndCancenStyle.Replace(actiontag, "Save"));
      if (!tagsAndValuesDict.ContainsKey("Cancel.control")) tagsAndValuesDict.Add("Cancel.control", baseForSaveAndCancenStyle.Replace(actiontag, "Cancel"));
      if (!tagsAndValuesDict.ContainsKey("NoMenu.control")) tagsAndValuesDict.Add("NoMenu.control", _CSSThatHidesMenu);
    }
    /// <summary>
    /// Adds "&lt;name&gt;.data", an optional "&lt;name&gt;.expression" and "&lt;name&gt;.label" for
    /// a column. It returns early when the data key already exists, so the three keys are always
    /// added together. Example: data "{{row.Amount}}" gives the expression "row.Amount".
    /// </summary>
    private void HandleTagExpanderForAllButControl(Dictionary<string, string> tagsAndValuesDict, ViewModelColumn vc)
    {

      if (tagsAndValuesDict.ContainsKey(vc.Name + ".data"))
        return;

      string dataexpression = _htmlControlRenderer.GetColumnAsPlainData(vc);
      tagsAndValuesDict.Add(vc.Name + ".data", dataexpression);

      // A non-action column whose data is not wrapped in double braces gets no expression entry;
      // action columns use their client script instead.
      if (!vc.IsAction && dataexpression.StartsWith("{{") && dataexpression.EndsWith("}}"))
      {
        string onlyexpression = dataexpression.Substring(2, dataexpression.Length - 4);
        tagsAndValuesDict.Add(vc.Name + ".expression", onlyexpression);
      }
      else if (vc.IsAction)
      {
        // action expressions
        string clientScriptExpression = _htmlControlRenderer.GetActionClientScriptForActionColumn(vc);
        tagsAndValuesDict.Add(vc.Name + ".expression", clientScriptExpression);
      }

      // PresentationString is evaluated on every call here.
      string preslabel = vc.PresentationString; // heavy processing (recalculate per request..)
      tagsAndValuesDict.Add(vc.Name + ".label", preslabel);
    }
  }


}
