using System;
using System.Windows.Forms;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.ViewModel.Runtime;
using Eco.WinForm;

namespace Eco.ViewModel.WinForms
{
  /// <summary>
  /// Builds a view model into a ViewModelUserControl: one ExpressionHandle per view model class
  /// (the root class on the root object, a nesting on the current row of its master), the
  /// columns of the root class as labelled controls in the table layout at their XPos/YPos and
  /// spans, a nesting as a DataGridView bound to its handle (a CurrencyManagerHandle follows its
  /// current row), pick lists as combo boxes and actions as buttons.
  /// </summary>
  public class ViewModelImplementorWinForms : IViewDataCreator, IViewUICreator
  {
    private readonly ViewModelRTCreator _viewModelRTCreator;
    private ViewModelUserControl _targetcontrol;

    public ViewModelImplementorWinForms(ViewModelRTCreator vmc)
    {
      _viewModelRTCreator = vmc;
    }

    public Runtime.ViewModel PopulateUserControl(ViewModelUserControl viewModelUserControl, string ecoSpaceTypeName, EcoSpace ecoSpace, IEcoServiceProvider sp)
    {
      _targetcontrol = viewModelUserControl;
      _targetcontrol.TableLayoutPanel.Controls.Clear();
      _targetcontrol.TableLayoutPanel.SuspendLayout();
      try
      {
        return _viewModelRTCreator.Iterate(this, this, ecoSpaceTypeName, ecoSpace == null ? null : ecoSpace.GetType(), ecoSpace,
          _targetcontrol.HookViewModelEvents, sp, false);
      }
      finally
      {
        _targetcontrol.TableLayoutPanel.ResumeLayout();
      }
    }

    public bool ReadOnly
    {
      get { return _targetcontrol.ReadOnly; }
    }

    #region IViewDataCreator
    public RootedHandle CreateHandle(Runtime.ViewModel vm, string name)
    {
      ExpressionHandle handle = new ExpressionHandle();
      handle.AddDefaultProperties = false;
      handle.AddDefaultNestings = false;
      handle.RefName = name;
      vm.SpawnedDataComponents[name] = handle;
      ViewModelClass vclass;
      if (vm.AllViewModelClasses.TryGetValue(name, out vclass))
      {
        vclass.Handle = handle;
        vclass.FunctionToFindCurrent = _targetcontrol.Current;
        if (vclass == vm.RootViewModelClass)
        {
          handle.RootHandle = vm.RootHandle;
          handle.Expression = "self";
        }
      }
      return handle;
    }

    public void AddViewModelColumn(ViewModelClass vclass, ViewModelColumn vcol)
    {
      if (vclass.Handle == null || vcol.IsStatic || string.IsNullOrEmpty(vcol.Expression))
        return;
      OclColumn c = new OclColumn();
      c.Name = vcol.RuntimeName;
      c.Expression = vcol.Expression;
      c.IsReadOnly = vcol.ExpressionResultIsImmutable;
      vclass.Handle.Columns.Add(c);
    }

    void IViewDataCreator.AddViewModelAction(ViewModelClass vclass, ViewModelColumn vcol)
    {
    }

    public void SetExpressionOnHandle(string exp, ViewModelClass vclass)
    {
      ExpressionHandle eh = vclass.Handle as ExpressionHandle;
      if (eh != null)
        eh.Expression = exp;
    }

    /// <summary>
    /// The detail handle takes the master's current row as root (the master's currency handle,
    /// else its handle) and the root column's expression; a detail of objects gets a
    /// CurrencyManagerHandle that follows the grid's current row.
    /// </summary>
    public void ConnectMasterDetail(ViewModelClass vclassMaster, ViewModelClass vclassDetail)
    {
      if (vclassDetail.Handle == null)
        return;
      vclassDetail.Handle.RootHandle = (vclassMaster.CurrencyHandle as ElementHandle) ?? vclassMaster.Handle;
      SetExpressionOnHandle(vclassDetail.RootColumn.Expression, vclassDetail);
      if (vclassDetail.IsAdmin)
        return;
      CurrencyManagerHandle cmh = new CurrencyManagerHandle();
      cmh.AddDefaultProperties = false;
      cmh.AddDefaultNestings = false;
      cmh.RootHandle = vclassDetail.Handle;
      vclassDetail.CurrencyHandle = cmh;
      vclassDetail.ViewModel.SpawnedDataComponents[vclassMaster.RuntimeName + "." + vclassDetail.RootColumn.RuntimeName] = cmh;
    }

    bool IViewDataCreator.GetIsPreview()
    {
      return _targetcontrol.Preview;
    }
    #endregion

    #region IViewUICreator
    public void PrepareDisplayGrid(Runtime.ViewModel vm)
    {
      TableLayoutPanel panel = _targetcontrol.TableLayoutPanel;
      panel.ColumnStyles.Clear();
      panel.RowStyles.Clear();
      panel.ColumnCount = Math.Max(1, vm.ColCount);
      panel.RowCount = Math.Max(1, vm.RowCount);
      for (int i = 0; i < panel.ColumnCount; i++)
        panel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, Math.Max(vm.ColWidth, 1) * 2));
      for (int i = 0; i < panel.RowCount; i++)
        panel.RowStyles.Add(new RowStyle(SizeType.Absolute, Math.Max(vm.RowHeight, 1) + 6));
    }

    /// <summary>
    /// Columns of the root class get a control; the columns of a nesting are shown by its grid.
    /// </summary>
    public void SimpleUIFor(ViewModelColumn vcol)
    {
      if (vcol.OwningDisplayClass != vcol.ViewModel.RootViewModelClass)
        return;
      Control ctrl;
      if (vcol.IsStatic)
        ctrl = new Label() { Text = vcol.PresentationString, AutoSize = true };
      else
      {
        Type t = vcol.ExpressionResultType != null ? vcol.ExpressionResultType.ObjectType : null;
        bool readOnly = ReadOnly || vcol.ExpressionResultIsImmutable;
        string property;
        if (t == typeof(bool))
        {
          ctrl = new CheckBox() { Enabled = !readOnly };
          property = "Checked";
        }
        else
        {
          ctrl = new TextBox() { ReadOnly = readOnly };
          property = "Text";
        }
        Binding binding = new Binding(property, vcol.OwningDisplayClass.Handle, vcol.RuntimeName, true, _targetcontrol.DefaultDataSourceUpdateMode);
        ctrl.DataBindings.Add(binding);
        // a changed cell (ItemChanged of its row) is read again: Mono's CurrencyManager does not pass it on to the bindings
        ((System.ComponentModel.IBindingList)((System.ComponentModel.IListSource)vcol.OwningDisplayClass.Handle).GetList()).ListChanged += (s, e) =>
        {
          if (e.ListChangedType == System.ComponentModel.ListChangedType.ItemChanged && (e.PropertyDescriptor == null || e.PropertyDescriptor.Name == vcol.RuntimeName))
            binding.ReadValue();
        };
      }
      AddAndPosition(vcol, ctrl, !vcol.IsStatic);
    }

    public void GridFor(ViewModelClass vclass)
    {
      DataGridView grid = _targetcontrol.CreateDataGrid();
      grid.ReadOnly = ReadOnly;
      grid.AllowUserToAddRows = false;
      grid.CellFormatting += EcoWinFormHelper.DataGridView_CellFormattingEmptyImages;
      grid.DataSource = vclass.Handle;
      CurrencyManagerHandle cmh = vclass.CurrencyHandle as CurrencyManagerHandle;
      if (cmh != null)
        cmh.BindingContext = grid;
      if (_targetcontrol.AutoformOnDoubleClick)
        grid.DoubleClick += delegate { _targetcontrol.Navigate(_targetcontrol.Current(vclass)); };
      vclass.RootColumn.SpawnedArtifacts["grid"] = grid;
      AddAndPosition(vclass.RootColumn, grid, true);
    }

    public void Combobox(ViewModelColumn vcol)
    {
      if (vcol.OwningDisplayClass != vcol.ViewModel.RootViewModelClass)
        return;
      ComboBox combo = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList, Enabled = !ReadOnly };
      ViewModelClass pick = vcol.ColumnForPickList.DetailAssociation;
      if (pick != null && pick.Handle != null)
      {
        combo.DataSource = pick.Handle;
        if (pick.Columns.Count > 0)
          combo.DisplayMember = pick.Columns[0].RuntimeName;
      }
      vcol.SpawnedArtifacts["combobox"] = combo;
      AddAndPosition(vcol, combo, true);
    }

    public void Action(ViewModelColumn vcol, System.Action onExecute)
    {
      if (vcol.OwningDisplayClass != vcol.ViewModel.RootViewModelClass)
        return;
      Button button = new Button() { Text = vcol.PresentationString, Enabled = !ReadOnly };
      if (onExecute != null)
        button.Click += delegate { onExecute(); };
      AddAndPosition(vcol, button, false);
    }

    public void InPlacePopup(ViewModelColumn vcol)
    {
    }

    public void FinalizeUI(Runtime.ViewModel vm)
    {
    }

    public void NeedNewTreeBuildingData(ViewModelClass viewmodelclass)
    {
    }
    #endregion

    /// <summary>
    /// Places the control in the cell (XPos, YPos) with the column's spans and records it under
    /// "control"; the label goes PresentationStringColSpan cells to the left.
    /// </summary>
    private void AddAndPosition(ViewModelColumn vcol, Control ctrl, bool addLabel)
    {
      TableLayoutPanel panel = _targetcontrol.TableLayoutPanel;
      ctrl.Name = vcol.RuntimeName;
      ctrl.Dock = DockStyle.Fill;
      panel.Controls.Add(ctrl, Math.Min(vcol.XPos, panel.ColumnCount - 1), Math.Min(vcol.YPos, panel.RowCount - 1));
      panel.SetColumnSpan(ctrl, Math.Max(1, vcol.ColSpan));
      panel.SetRowSpan(ctrl, Math.Max(1, vcol.RowSpan));
      vcol.SpawnedArtifacts["control"] = ctrl;
      if (addLabel && vcol.PresentationString.Trim() != "" && vcol.XPos - vcol.PresentationStringColSpan >= 0)
      {
        Label lbl = new Label() { Text = vcol.PresentationString.Trim(), AutoSize = true, Anchor = AnchorStyles.Left };
        panel.Controls.Add(lbl, vcol.XPos - vcol.PresentationStringColSpan, vcol.YPos);
        panel.SetColumnSpan(lbl, Math.Max(1, vcol.PresentationStringColSpan));
        vcol.SpawnedArtifacts["label"] = lbl;
      }
    }
  }
}
