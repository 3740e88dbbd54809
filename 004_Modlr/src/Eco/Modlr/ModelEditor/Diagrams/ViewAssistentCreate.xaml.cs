/*
 * Hosts four view-model editors for creating a class, an association, a variable or an attribute,
 * and shows one at a time. The constructor replaces the resources with the Material Design
 * dictionary, binds all four editors to the current EcoSpace, and takes its size from the class
 * editor. Each InitFor method shows its editor through ShowThisCollapseOther and writes its
 * arguments into named OCL variables of that view model. The back button raises OnBack.
 */
using Modlr.Logic;
using TelmeVan;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Eco.Modlr.ModelEditor.Diagrams
{
    public partial class ViewAssistentCreate : UserControl
    {

        public ViewAssistentCreate()
        {
            InitializeComponent();
            // The whole Resources dictionary is then replaced, not merged into; the path written
            // back through ref is not used here.
            this.Resources.MergedDictionaries.Clear();
            string actualPath = "";
            this.Resources = ModlrLogic.GetResourceDictionaryForMaterialDesign(ref actualPath, true);
            ViewAssistentVMCreateClass.SetEcoSpace(GA.Singleton.GetCurrentEcoSpace());
            ViewAssistentVMCreateAssociation.SetEcoSpace(GA.Singleton.GetCurrentEcoSpace());
            ViewAssistentVMCreateVariable.SetEcoSpace(GA.Singleton.GetCurrentEcoSpace());
            ViewAssistentVMCreateAttribute.SetEcoSpace(GA.Singleton.GetCurrentEcoSpace());
            // The size comes from the class editor at construction, and the other editors are
            // shown at that same size.
            this.Width = ViewAssistentVMCreateClass.Width;
            this.Height = ViewAssistentVMCreateClass.Height;
        }
        internal void TearDown()
        {
            // Teardown is called only on the class editor.
            ViewAssistentVMCreateClass.Teardown();
        }

        internal void SetCurrentSpan(Span span)
        {
            // The variable editor is not given "vVM"; it receives its span as "vSpan" in
            // InitForVariable.
            ViewAssistentVMCreateClass.ViewModel.GetOclVariableValueFromName("vVM").AsObject = span;
            ViewAssistentVMCreateAssociation.ViewModel.GetOclVariableValueFromName("vVM").AsObject = span;
            ViewAssistentVMCreateAttribute.ViewModel.GetOclVariableValueFromName("vVM").AsObject = span;
        }

        public void SetCurrentColumn(Column column)
        {
            // A column refers to a nesting, a pick list, or neither; when it is neither, IsAction
            // decides whether it counts as an action or a plain type value.
            bool isTypeValue = (column.ReferedNesting == null && column.ColumnForPickList == null && !column.IsAction);
            bool isAction = (column.ReferedNesting == null && column.ColumnForPickList == null && column.IsAction);
            bool isPickList = (column.ColumnForPickList != null);
            bool isNesting = (column.ReferedNesting != null);
        }

        internal void InitForClassCreate(Eco.ModelLayer.Package pack)
        {
            ShowThisCollapseOther(ViewAssistentVMCreateClass);
            ViewAssistentVMCreateClass.ViewModel.GetOclVariableValueFromName("vPackage").AsObject = pack;
        }
        internal void InitForAssociation(Eco.ModelLayer.Class croot, Eco.ModelLayer.Class ctarget)
        {
            ShowThisCollapseOther(ViewAssistentVMCreateAssociation);
            ViewAssistentVMCreateAssociation.ViewModel.GetOclVariableValueFromName("vStartClass").AsObject = croot;
            ViewAssistentVMCreateAssociation.ViewModel.GetOclVariableValueFromName("vEndClass").AsObject = ctarget;
        }
        internal void InitForVariable(Span theSpan, Eco.ModelLayer.Class thetargetClass)
        {
            ShowThisCollapseOther(ViewAssistentVMCreateVariable);
            ViewAssistentVMCreateVariable.ViewModel.GetOclVariableValueFromName("vSpan").AsObject = theSpan;
            ViewAssistentVMCreateVariable.ViewModel.GetOclVariableValueFromName("vClass").AsObject = thetargetClass;
        }

        /// <summary>
        /// Every editor other than the one passed in is collapsed by reference comparison, so after
        /// any InitFor call exactly one of the four is visible.
        /// </summary>
        private void ShowThisCollapseOther(Eco.ViewModel.WPF.ViewModelWPFUserControl viewAssistentVM)
        {
            viewAssistentVM.Visibility = Visibility.Visible;
            if (viewAssistentVM != ViewAssistentVMCreateClass)
                ViewAssistentVMCreateClass.Visibility = Visibility.Collapsed;
            if (viewAssistentVM != ViewAssistentVMCreateAssociation)
                ViewAssistentVMCreateAssociation.Visibility = Visibility.Collapsed;
            if (viewAssistentVM != ViewAssistentVMCreateAttribute)
                ViewAssistentVMCreateAttribute.Visibility = Visibility.Collapsed;
            if (viewAssistentVM != ViewAssistentVMCreateVariable)
                ViewAssistentVMCreateVariable.Visibility = Visibility.Collapsed;
        }

        internal void InitForAddAttribute(Eco.ModelLayer.Class classx, Span theSpan, string targetType)
        {
            ShowThisCollapseOther(ViewAssistentVMCreateAttribute);
            ViewAssistentVMCreateAttribute.ViewModel.GetOclVariableValueFromName("vClass").AsObject = classx;
            ViewAssistentVMCreateAttribute.ViewModel.GetOclVariableValueFromName("vSpan").AsObject = theSpan;
            ViewAssistentVMCreateAttribute.ViewModel.GetOclVariableValueFromName("vTargetType").AsObject = targetType;
        }

        public event EventHandler<EventArgs> OnBack;
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The null check makes the button do nothing when no one has subscribed to OnBack.
            if (OnBack != null)
                OnBack(this, EventArgs.Empty);
        }
    }
}
