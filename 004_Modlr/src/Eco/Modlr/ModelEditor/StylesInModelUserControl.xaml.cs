/*
 * WPF control for editing the model's style definitions, colors and fonts, with its context menus
 * and dialogs wired to the shared Modlr logic. The constructor loads shared styles and routes key
 * presses to the common undo/redo and shortcut handler. SetEcoSpace then builds the menu handling
 * and attaches handlers to the StylesInModelView view model. Those handlers fill the 'UsedBy' and
 * 'UsedUndeclaredStyles' submenus from cross-reference results. They also replace the standard
 * action for the colors-and-fonts view with a modal dialog and open color editing on a
 * double-click.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Eco.ViewModel.Runtime;
using Eco.ViewModel.WPF;
using Eco.Handles;

namespace Eco.Modlr.ModelEditor{
/// <summary>
/// Interaction logic for StylesInModelUserControl.xaml
/// </summary>
public partial class StylesInModelUserControl : UserControl {

		/// <summary>
		/// Created in SetEcoSpace and used by ViewModel_OnViewModelActionPopulate, so it is null
		/// until SetEcoSpace has run.
		/// </summary>
		WECPOFLogic.MenuHandling _menuHandling;
    public StylesInModelUserControl() {

			InitializeComponent();
			ResourceDictionary rd = new ResourceDictionary();
			// Loads EAInformationStyles.xaml from this assembly's resources through a pack URI and
			// merges it, so its styles resolve for the control's content.
			rd.Source = new Uri("pack://application:,,,/" + GetType().Assembly.FullName + ";component/EAInformationStyles.xaml", UriKind.RelativeOrAbsolute);
			Resources.MergedDictionaries.Add(rd);
			 
			// PreviewKeyDown tunnels down from this control, so the shortcut handler sees key
			// presses before child controls handle them.
			PreviewKeyDown += delegate(object s, KeyEventArgs e) {
				global::Modlr.Logic.ModlrLogic.HandleUndoRedoAndCommonKeyboardshortcuts(e);
			};

	}

		/// <summary>
		/// Each view-model handler is removed before it is added, so calling this again does not
		/// stack duplicate subscriptions. The menu handling is created anew on every call.
		/// </summary>
		internal void SetEcoSpace(EcoSpace es) {

			_menuHandling = new WECPOFLogic.MenuHandling(es);
			this.TheWECPOFWindowEnvironment.InstallMenuHandling(_menuHandling);
			_menuHandling.OnAfterMenuPopulate+=new EventHandler<WECPOFLogic.AfterMenuPopulateArgs>(_menuHandling_OnAfterMenuPopulate);
			_menuHandling.InitMainMenu(null, this.TheWECPOFWindowEnvironment, this.TheWECPOFWindowEnvironment, this);

			StylesInModelView.SetEcoSpace(es);

			StylesInModelView.ViewModel.OnViewModelActionPopulate-=ViewModel_OnViewModelActionPopulate;
			StylesInModelView.ViewModel.OnViewModelActionPopulate += ViewModel_OnViewModelActionPopulate;
			StylesInModelView.ViewModel.OnBringUpView -= new EventHandler<OnBringUpViewEventArgs>(ViewModel_OnBringUpView);
			StylesInModelView.ViewModel.OnBringUpView += new EventHandler<OnBringUpViewEventArgs>(ViewModel_OnBringUpView);
			StylesInModelView.OnDoubleClickInGrids -= new EventHandler<OnDoubleClickInGridsArgs>(StylesInModelView_OnDoubleClickInGrids);
			StylesInModelView.OnDoubleClickInGrids += new EventHandler<OnDoubleClickInGridsArgs>(StylesInModelView_OnDoubleClickInGrids);
			StylesInModelView.ViewModel.OnViewModelActionExecute -= new EventHandler<OnViewModelActionExecuteEventArgs>(ViewModel_OnViewModelActionExecute);
			StylesInModelView.ViewModel.OnViewModelActionExecute += new EventHandler<OnViewModelActionExecuteEventArgs>(ViewModel_OnViewModelActionExecute);

		}

		void _menuHandling_OnAfterMenuPopulate(object sender, WECPOFLogic.AfterMenuPopulateArgs e) {
			// Only context menus for the StyleColorProperties and StyleTarget view-model classes
			// are changed. Submenu entries are added only under the 'UsedBy' and
			// 'UsedUndeclaredStyles' items, and all other items are left as they are.
			if (e.ViewModelClass != null && e.ViewModelClass.Name == "StyleColorProperties") {
				foreach (var o in e.ContextMenu.Items) {
					MenuItem mi = o as MenuItem;
					if (mi != null && (mi.Command as WECPOFLogic.WecpofCommand).Name == "UsedBy") {
						// Reads the object currently selected in that view-model class through the
						// class's runtime current-variable name.
						var el=e.ViewModelClass.ViewModel.GetOclVariableValueFromName(e.ViewModelClass.NameOfCurrentVariable_Runtime());
						TelmeVan.StyleColorProperties scp = el.AsObject as TelmeVan.StyleColorProperties;
						if (scp != null) {
							var sl1 = scp.StyleDefinitionUsedAsFill;
							var sl2 = scp.StyleDefinitionUsedAsStroke;
							var sl3 = scp.StyleDefinitionUsedAsFontColor;
							// Example: a color used as Fill by two style targets and used nowhere
							// else gives two entries ending in 'uses as Fill' and none for Stroke
							// or FontColor.
							if (sl1.Count > 0 || sl2.Count > 0 || sl3.Count>0) {
								DoMenuListForColorUsage(mi, sl1, "uses as Fill");
								DoMenuListForColorUsage(mi, sl2, "uses as Stroke");
								DoMenuListForColorUsage(mi, sl3, "uses as FontColor");
							} else {
								mi.Items.Add(new MenuItem() { Header = "No usage found of " + scp.Name });
							}
						}
					}
				}

			} else if (e.ViewModelClass != null && e.ViewModelClass.Name == "StyleTarget") {
				foreach (var o in e.ContextMenu.Items) {
					MenuItem mi = o as MenuItem;
					if (mi != null && (mi.Command as WECPOFLogic.WecpofCommand).Name == "UsedBy") {
						TelmeVan.StyleDefinition sd = null;
						var el = e.ViewModelClass.ViewModel.GetOclVariableValueFromName(e.ViewModelClass.NameOfCurrentVariable_Runtime());
						// For StyleTarget the variable holds an array, and its first element is
						// taken as the StyleDefinition.
						if (el != null && el.AsObject is Object[])
							sd = (el.AsObject as Object[])[0] as TelmeVan.StyleDefinition;
						if (sd != null) {
							// Usages are looked up through cross references keyed by the style
							// name plus '_STYLEREF', so a style named Header looks up
							// 'Header_STYLEREF'. Clicking an entry opens and focuses the model
							// element that uses the style.
							var l = global::Modlr.Logic.ModlrLogicCrossRef.GetCrossRefUsersFromIdEvenIfOldIndex(sd.Name + "_STYLEREF");
							if (l != null) {
								foreach (var cru in l) {
									MenuItem mi3 = new MenuItem() { Header = cru.MessageContext };
									mi3.Click += (s, args) => { global::Modlr.Logic.ModlrLogic.ShowAndFocusAnObject(global::Modlr.Logic.ModlrLogic.ResolveToModelElementFromId(cru.UsingObjectId)); };
									mi.Items.Add(mi3);
								}
							} else {
								mi.Items.Add(new MenuItem() { Header = "No usage found of " + sd.Name });
							}
						}
					} else if (mi != null && (mi.Command as WECPOFLogic.WecpofCommand).Name == "UsedUndeclaredStyles") {
						// Lists style names that are referenced but not declared, sorted by name.
						// Clicking an entry adds a new StyleDefinition with that name to the
						// singleton StylesInModel.
						var l = global::Modlr.Logic.ModlrLogicCrossRef.GetUndeclaredStyleRefsByCheckingCrossRefUsers();
						if (l == null || l.Count==0) {
							mi.Items.Add(new MenuItem() { Header = "No usage of undeclared styles found"});
						} else {
							var stylesInModel = Eco.Services.EcoServiceHelper.GetOclService(StylesInModelView.EcoSpace).Evaluate("StylesInModel.oclSingleton").GetValue<TelmeVan.StylesInModel>();
							l.Sort();
							foreach (var cru in l) {
								MenuItem mi3 = new MenuItem() { Header = cru+" - declare it" };
								mi3.Click += (s, args) => { stylesInModel.StyleDefinitions.Add(new TelmeVan.StyleDefinition(StylesInModelView.EcoSpace) { Name = cru }); };
								mi.Items.Add(mi3);
							}
						}
					}

				}

			}
		}


    void ViewModel_OnViewModelActionExecute(object sender, OnViewModelActionExecuteEventArgs e) {
        // Intercepts only actions that bring up StylesInModelEditAddColorsAndFontsView. The
        // standard implementation is turned off, and after the style font is refreshed the view is
        // shown as a modal dialog instead.
        if (e.ViewModelColumn.GetAbstractAction() != null && e.ViewModelColumn.GetAbstractAction().BringUpViewModel_Name == "StylesInModelEditAddColorsAndFontsView") {
            e.ContinueWithStandardImplementation = false;

            global::Modlr.Logic.ModlrLogic.RefreshStyleFont();
            Window w;
            ViewModelWPFUserControl uc;
            w=global::Modlr.Logic.ModlrLogic.GenericWPFWindowToShowAsDialog(null, "StylesInModelEditAddColorsAndFontsView", "Fonts", out uc);
						// The dialog's grids get the same double-click handler, so colors listed
						// there can be edited the same way.
						uc.OnDoubleClickInGrids+=new EventHandler<OnDoubleClickInGridsArgs>(StylesInModelView_OnDoubleClickInGrids);
            w.ShowDialog();
        }
    }

        void StylesInModelView_OnDoubleClickInGrids(object sender, OnDoubleClickInGridsArgs e) {
#pragma warning disable
            // Both color property classes are handled. The row's element is opened in the color
            // editor, which is passed the control spawned for the root column.
            if (e.ViewModelClass.Name == "StyleColorProperties" || e.ViewModelClass.Name == "ThemeStyleColorProperties") {
#pragma warning restore
                TelmeVan.StyleColorProperties scp = e.Element.AsObject as TelmeVan.StyleColorProperties;
                if (scp != null)
                    scp.BringUpColorDefinition2(e.ViewModelClass.RootColumn.SpawnedArtifacts["control"]);
            }
        }

				void ViewModel_OnBringUpView(object sender, OnBringUpViewEventArgs e) {
            // Stops the default bring-up of views raised by this view model.
            e.ContinueWithDefault = false;
        }

        void ViewModel_OnViewModelActionPopulate(object sender, Eco.ViewModel.Runtime.OnViewModelActionPopulateEventArgs e) {
            // The action context menu is built by the menu handling only when the root column has
            // a spawned 'control' artifact. The automatic form action is turned off in every case.
            if (e.ViewModelClassToPerformActionOn.RootColumn != null && e.ViewModelClassToPerformActionOn.RootColumn.SpawnedArtifacts.ContainsKey("control")) {
                FrameworkElement uc = e.ViewModelClassToPerformActionOn.RootColumn.SpawnedArtifacts["control"] as FrameworkElement;
                _menuHandling.ContextMenuPopulateBasedOnViewModelClass(e.ViewModelClassToPerformActionOn, uc, e.UntypedMenuToFill as ContextMenu);
            }
            e.AddAutoFormAction = false;
        }

        #region Wecpof


        internal System.Windows.FrameworkElement GetFocusedWPFElement() {

            // Returns the element last clicked through a render action. Falls back to the layout
            // grid when there is none or it is not a FrameworkElement.
            var ret= this.StylesInModelView.LastClickedSenderByRendersAction as System.Windows.FrameworkElement;

            if (ret == null)
                return this.StylesInModelView.LayoutGrid;
            else
                return ret;
        }
        private void StylesInModelView_ContextMenuOpening(object sender, ContextMenuEventArgs e) {

        }
        #endregion

        /// <summary>
        /// Adds one entry per style target, formatted as StyleDefinition name, a dot, the
        /// StyleTargetType name and then the usage text. An empty list adds nothing.
        /// </summary>
        private static void DoMenuListForColorUsage(MenuItem mi, Eco.ObjectImplementation.IEcoList<TelmeVan.StyleTarget> list1, string extra) {
            foreach (var x in list1) {
                mi.Items.Add(new MenuItem { Header = x.StyleDefinition.Name + "." + x.StyleTargetType.Name + " "+extra });
            }
        }
    }

}
