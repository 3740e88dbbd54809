/*
 * Hosts a TableLayoutPanel that a view model fills with generated controls, and builds that view
 * model lazily. At design time the view model name and EcoSpace type name are resolved through the
 * designer Site. At run time the build waits until a view model name and an EcoSpace are both set.
 * WndProc checks on every window message, so content appears on the first message after the
 * settings are complete. Changing either name drops the built view model so it is rebuilt. Column
 * style events are passed to subscribers, and with none, labels get a default h1/h2/h3 styling.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Eco.AutoContainers;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Support;
using Eco.ViewModel.Runtime;

namespace Eco.ViewModel.WinForms
{
  public class ViewModelUserControl : UserControl

  {
    public TableLayoutPanel TableLayoutPanel;

    /// <summary>
    /// Set before a design-time build is tried, so a failed attempt is not repeated on every
    /// message; cleared again when ViewModelName or EcoSpaceTypeName changes.
    /// </summary>
    private bool _designTimeInitiated;

    internal Eco.ViewModel.Runtime.ViewModel _ViewModel;

    private string _ViewModelName;

    /// <summary>
    /// Makes a nested EnsureViewModel call that arrives while CreateContent is running return at
    /// once instead of starting a second build.
    /// </summary>
    private bool _insideEnsureViewModel = false;

    private string _EcoSpaceTypeName = string.Empty;

    private EcoSpace m_ecoSpace;

    /// <summary>
    /// Created together on first use by EnsureFonts, from the control's font name.
    /// </summary>
    private Font _labelfonth1;
    private Font _labelfonth2;
    private Font _labelfonth3;

    public ViewModelUserControl()
    {
      // Every generated control lives in this panel; Clear, FocusFirst and DesiredSize work on its
      // Controls.
      TableLayoutPanel = new TableLayoutPanel_DBUFF();
      TableLayoutPanel.Parent = this;
      TableLayoutPanel.Dock = DockStyle.Fill;
      this.DefaultDataSourceUpdateMode = DataSourceUpdateMode.OnValidation;
      // Assigned here so the runtime default matches the DefaultValue(true) attribute the designer
      // uses.
      this.AutoformOnDoubleClick = true;
      this.DoubleBuffered = true;
    }

    protected override
      void WndProc(ref Message m)
    {
      // Runs on every message; both paths return early once a view model exists, so the check
      // stays cheap.
      if (DesignMode)
        this.UpdateDesignTimeView();
      else
        this.EnsureViewModel();
      base.WndProc(ref m);
    }

    private void UpdateDesignTimeView()
    {
      if (!_designTimeInitiated)
      {
        if (ViewModelName != null && EcoSpaceTypeName != string.Empty && _ViewModel == null)
        {
          // Set before resolving, so a failed resolution is not retried until one of the names
          // changes.
          _designTimeInitiated = true;
          Runtime.ViewModelRTCreator vmc = Runtime.ViewModelDefinitionsInApplication.ViewModelInDesignTime(ViewModelName, EcoSpaceTypeName, Site);
          Type tEcoSpace = TypeSupport.ResolveType(EcoSpaceTypeName, Site, typeof (EcoSpaceBase));
          ObjectRepresentation.IEcoServiceProvider ecosistr = null;
          if (tEcoSpace != null)
            ecosistr = Runtime.ViewModelDefinitionsInApplication.GetStaticEcoServicesFromEcoType(tEcoSpace);

          if (vmc != null && ecosistr != null)
            _ViewModel = CreateViewModelWinForm(vmc).PopulateUserControl(this, this.EcoSpaceTypeName, m_ecoSpace, ecosistr);
          else
          {
            // Removes any earlier generated controls when the definition or EcoSpace type cannot
            // be resolved.
            Clear();
          }
        }
      }
    }

    public event CreateDataGridViewDelegate OnCreateDataGrid;
    private void Clear()
    {
      TableLayoutPanel.Controls.Clear();
    }

    public DataGridView CreateDataGrid()
    {
      if (OnCreateDataGrid != null)
        return OnCreateDataGrid();
      else
        return new DataGridView();
    }

    [Browsable(false)]
    public bool Preview { get; set; }

    [Browsable(false)]
    public Eco.ViewModel.Runtime.ViewModel ViewModel
    {
      get
      {
        // Reading the property can trigger the build, and it still returns null while the name or
        // EcoSpace is unset.
        EnsureViewModel();
        return _ViewModel;
      }
    }

    private void EnsureViewModel()
    {
      if (_insideEnsureViewModel)
        return;
      _insideEnsureViewModel = true;
      try
      {
        if (_ViewModel == null && ViewModelName != null && this.m_ecoSpace != null)
          CreateContent();
      }
      finally
      {
        _insideEnsureViewModel = false;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (_ViewModel != null)
        _ViewModel.CleanForFree();
      base.Dispose(disposing);
    }

    protected virtual ViewModelImplementorWinForms CreateViewModelWinForm(ViewModelRTCreator vmc)
    {
      return new ViewModelImplementorWinForms(vmc);
    }

    private void CreateContent()
    {
      Runtime.ViewModelRTCreator vmc = Runtime.ViewModelDefinitionsInApplication.ViewModelFromName(ViewModelName, m_ecoSpace);
      if (vmc != null)
      {
        // The EcoSpace is passed both as the space and as the service provider.
        _ViewModel = CreateViewModelWinForm(vmc).PopulateUserControl(this, EcoSpaceTypeName, m_ecoSpace, m_ecoSpace);
        _ViewModel.OnPeriodicActionPotentialExecute +=_ViewModel_OnPeriodicActionPotentialExecute;
      }
    }

    void _ViewModel_OnPeriodicActionPotentialExecute(object sender, OnPeriodicActionPotentialExecuteArgs e)
    {
      // Clicks the button generated for the column only if the "control" artifact is a Button and
      // is enabled; anything else is ignored.
      var b = e.Column.SpawnedArtifacts["control"] as Button;
      if (b != null && b.Enabled)
        b.PerformClick();
    }

    public void FocusFirst()
    {
      // Keeps the topmost, then leftmost, focusable control, skipping read-only text boxes; for
      // example a control at column 1, row 0 beats one at column 0, row 2.
      Control best = null;
      int col = int.MaxValue;
      int row = int.MaxValue;
      foreach (Control c in TableLayoutPanel.Controls)
      {
        if (c.CanFocus && c.CanSelect)
        {
          var tb = c as TextBox;
          if (tb!=null && tb.ReadOnly)
          {
            continue;
          }
          TableLayoutPanelCellPosition pos= TableLayoutPanel.GetCellPosition(c);
          if ((pos.Row<row) || (pos.Row==row && pos.Column<col))
          {
            col = pos.Column;
            row = pos.Row;
            best = c;
          }
        }
      }
      if (best != null)
        best.Focus();
    }

    public string ViewModelName
    {
      get
      {
        return _ViewModelName;
      }
      set
      {
        // Assigning the same value keeps the existing view model.
        if (_ViewModelName != value)
        {
          _ViewModelName = value;
          _ViewModel = null;
          _designTimeInitiated = false;
          // The repaint sends messages through WndProc, which triggers the rebuild.
          this.Invalidate();
        }
      }
    }

    [TypeConverter("Eco.Handles.Design.EcoSpaceTypeNameTypeConverter, Eco.Handles.Design, Version=7.2.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c")]
    [System.ComponentModel.DefaultValue("")]
    public string EcoSpaceTypeName
    {
      get
      {
        return _EcoSpaceTypeName;
      }
      set
      {
        if (EcoSpaceTypeName != value)
        {
          _EcoSpaceTypeName = value;
          _ViewModel = null;
          _designTimeInitiated = false;
          this.Invalidate();
        }
      }
    }

    [Browsable(false)]
    public EcoSpace EcoSpace
    {
      get
      {
        return m_ecoSpace;
      }
    }

    public void SetEcoSpace(EcoSpace EcoSpace)
    {
      if (m_ecoSpace != EcoSpace)
      {
        // Assigned before SetElement, because SetElement reads ViewModel and may build it now,
        // which needs m_ecoSpace.
        m_ecoSpace = EcoSpace;
        if (_ViewModel != null)
          _ViewModel.RootHandle.EcoSpace = EcoSpace;
        if (m_ecoSpace!=null)
          SetElement(null);
      }
    }

    public void SetElement(IEcoObject obj)
    {
      if (ViewModel!=null)
        ViewModel.SetElement(obj);
    }

    public bool ReadOnly { get; set; }

    /// <summary>
    /// Prefers the element of a CurrencyManagerHandle, then that of the plain Handle, else null.
    /// </summary>
    public IElement Current(ViewModelClass vc)
    {
      if (vc.CurrencyHandle is CurrencyManagerHandle)
      {
        return (vc.CurrencyHandle as CurrencyManagerHandle).Element;
      }   
      else if (vc.Handle != null)
        return vc.Handle.Element;
      else
        return null;
    }

    public void Navigate(IElement element)
    {
      if (element == null)
        return;

      // The container service is asked for a container for the element in this control's EcoSpace,
      // and the container is shown only if one is returned.
      AutoContainerArgs args = new AutoContainerArgs(EcoSpace);
      IAutoContainer cont = Eco.AutoContainers.AutoContainerService.Instance.RetrieveContainer(element, args);
      if (cont != null)
        cont.Show(args);
    }

    public DataSourceUpdateMode DefaultDataSourceUpdateMode { get; set; }

    public Size DesiredSize
    {
      // Returns the furthest right and bottom edges of all child controls, taken as Left+Width and
      // Top+Height; a control at Left 10 with Width 200 gives a right of 210.
      get
      {
        // Layout stays suspended while docking is changed and restored below.
        SuspendLayout();
        EnsureViewModel();
        int right = 0;
        int bottom = 0;
        // Used as a set, so a control found in both the last row and the last column is added
        // once.
        Dictionary<Control, Control> bottomRightList = new Dictionary<Control, Control>();

        for (int i = 0; i < TableLayoutPanel.ColumnCount; i++)
        {
          Control add = TableLayoutPanel.GetControlFromPosition(i, TableLayoutPanel.RowCount - 1);
          if (add != null && !bottomRightList.ContainsKey(add))
            bottomRightList.Add(add,add);
        }
        for (int i = 0; i < TableLayoutPanel.RowCount; i++)
        {
          Control add = TableLayoutPanel.GetControlFromPosition(TableLayoutPanel.ColumnCount - 1, i);
          if (add != null && !bottomRightList.ContainsKey(add)) 
            bottomRightList.Add(add, add);
        }
        
        foreach (Control cont in TableLayoutPanel.Controls)
        {
          bool needsSet = false;
          if (bottomRightList.ContainsKey(cont))
            needsSet = true;
          DockStyle stylesave = cont.Dock;
          // Controls in the last row or column are measured with Dock set to None, then their
          // original Dock is put back.
          if (needsSet)
            cont.Dock=DockStyle.None;
          int hh = cont.Left + cont.Width;
          int vv = cont.Top + cont.Height;
          if (needsSet)
            cont.Dock = stylesave;
          if (hh > right)
            right = hh;
          if (vv > bottom)
            bottom = vv;
        }

        ResumeLayout();
        return new Size(right, bottom);
      }

    }

    public event EventHandler<OnColumnUIApplyStyleArgs> OnColumnUIApplyStyle;
    public event EventHandler<OnColumnUIOverrideArgs> OnColumnUIOverride;

    /// <summary>
    /// Relays the view model's column events to this control's own events, with this control as the
    /// sender.
    /// </summary>
    internal void HookViewModelEvents(Runtime.ViewModel vm)
    {
      vm.OnColumnUIApplyStyle += vm_OnColumnUIApplyStyle;
      vm.OnColumnUIOverride += vm_OnColumnUIOverride;

    }

    void vm_OnColumnUIOverride(object sender, OnColumnUIOverrideArgs e)
    {
      if (OnColumnUIOverride!=null)
        OnColumnUIOverride(this,e);
    }

    void vm_OnColumnUIApplyStyle(object sender, OnColumnUIApplyStyleArgs e)
    {
      if (OnColumnUIApplyStyle != null)
      {
        // A subscriber replaces the default styling entirely.
        OnColumnUIApplyStyle(this, e);
      }
      else
      {
        string style = e.ViewModelColumn.StyleRef;
        if (style != null)
        {
          // Lower-cased so "H1" and "h1" match the same branch in StyleLabel.
          style = style.ToLower();
          if (e.ViewModelColumn.SpawnedArtifacts.ContainsKey("label"))
          {
            Label lbl = e.ViewModelColumn.SpawnedArtifacts["label"] as Label;
            if (lbl != null)
            {
              StyleLabel(e, style, lbl);
            }
          }                
          // For static columns the control itself may be a Label, and it gets the same styling as
          // the caption.
          if (e.ViewModelColumn.IsStatic && e.ViewModelColumn.SpawnedArtifacts.ContainsKey("control"))
          {
            Label lbl = e.ViewModelColumn.SpawnedArtifacts["control"] as Label;
            if (lbl != null)
            {
              StyleLabel(e, style, lbl);
            }
          }
        }
      }
    }

    void EnsureFonts()
    {
      // All three fonts are created together, so checking h1 covers them; they are built once and
      // do not follow later changes to Font.
      if (_labelfonth1 == null)
      {
        _labelfonth1 = new Font(Font.Name, 14, FontStyle.Bold, GraphicsUnit.Point,0);
        _labelfonth2 = new Font(Font.Name, 12, FontStyle.Bold, GraphicsUnit.Point,0);
        _labelfonth3 = new Font(Font.Name, 10, FontStyle.Italic, GraphicsUnit.Point,0);
      }
    }
    private void StyleLabel(OnColumnUIApplyStyleArgs e, string style, Label label)
    {
      EnsureFonts();

      // h1 is 14pt bold with no indent, h2 12pt bold indented 5, h3 10pt italic indented 10, and
      // any other style keeps the control's font with a left margin of 10 and a top margin of 3.
      if (style == "h1")
      {
        label.Margin = new Padding(0, 0, 0, 0);
        label.Font = _labelfonth1; 
      }
      else if (style == "h2")
      {
        label.Margin = new Padding(5, 0, 0, 0);
        label.Font = _labelfonth2;
      }
      else if (style == "h3")
      {
        label.Margin = new Padding(10, 0, 0, 0);
        label.Font = _labelfonth3;
      }
      else
      {
        label.Margin = new Padding(10, 3, 0, 0);
        label.Font = this.Font;
      }
    }

    [System.ComponentModel.DefaultValue(true)]
    public bool AutoformOnDoubleClick { get; set; }
  }
}
