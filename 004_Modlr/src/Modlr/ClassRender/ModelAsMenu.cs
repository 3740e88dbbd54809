/*
 * Shows a class model as a menu item whose header is a class viewer. Clicking widgets in the
 * viewer builds a navigation expression, and optionally a secondary one. The constructor adds this
 * item to the supplied ItemCollection, followed by items that show those expressions. Clicking an
 * expression item passes it to the caller's callback. When a span nesting is supplied, extra
 * buttons and an "Add selected as ViewModel columns" item turn the expression, or the picked
 * members, into view model columns. Each of those buttons then closes the menu through Close.
 */
using System;
using System.Windows.Controls;
using Eco.UmlRt;
using Eco.ModelLayer;
using System.Windows;
using TelmeVan;
using System.Windows.Media;
using Eco.Modlr.ModelEditor.Logic;
using Eco.Modlr.ModelEditor;
using Modlr.Logic;
using Eco.ObjectRepresentation;
namespace Modlr.ClassRender
{
    public partial class ModelAsMenu : MenuItem
    {
                
        /// <summary>
        /// Created only in ModelAsMenuInit, so it stays null when no class was given; the
        /// InjectedExpressionToExtend setter checks for that.
        /// </summary>
        private WPFClassViewer _WPFClassViewer;
        private MenuItem _MainExpressionMenuItem;
        private StackPanel _MainExpressionStackPanel;
        private TextBlock _MainExpressionTextBlock;
        private TextBlock _MainExpressionTextBlockTypeInfo;
        /// <summary>
        /// Latest expression from a viewer widget click; the main item's callback and the
        /// main-panel nesting buttons read it.
        /// </summary>
        private string _builtexpression;
        private MenuItem _SecondaryExpressionMenuItem;
        private StackPanel _SecondaryExpressionStackPanel;
        private TextBlock _SecondaryExpressionTextBlock;
        private TextBlock _SecondaryExpressionTextBlockTypeInfo;
        private string _builtexpressionSecondary;

        /// <summary>
        /// Stays false until the first widget click, so clicking an expression item before that
        /// does not call the callback.
        /// </summary>
        private bool _hasexpressionbeenset;
        /// <summary>
        /// Items are appended in this order: this viewer item, the main expression item, the
        /// secondary expression item, then optionally the selected-to-columns item.
        /// </summary>
        private ItemCollection _listToAppearIn;
        private bool _isViewModelColumnCreator;
        private SpanNestingBase _spannesting;

        private PlacingContainer _spannestingPlacingContainer;
        /// <summary>
        /// Taken from the placing container when one gives an IObject, otherwise from the span
        /// nesting; passed as the original caller to every column creation call.
        /// </summary>
        private IObject _orginalCaller;

        private MenuItem _SelectedToViewModelColumnsMenuItem;
        
        /// <summary>
        /// Does nothing visible when theClass is null: the item is not added and no initialisation
        /// runs. The class is looked up again by Id in the current EcoSpace, so the model-layer
        /// Class is what the viewer gets.
        /// </summary>
        public ModelAsMenu(ItemCollection listToAppearIn, IClass theClass, 
            Action<string,string> callbackOnClick, SpanNestingBase spannesting, PlacingContainer placingContainer)
        {
            // These fields must be set before ModelAsMenuInit, which reads _spannesting to decide
            // which column creation controls to build.
            _isViewModelColumnCreator = spannesting != null;
            _spannesting = spannesting;
            _listToAppearIn = listToAppearIn;

            _spannestingPlacingContainer = placingContainer;
            if (_spannestingPlacingContainer != null) _orginalCaller = _spannestingPlacingContainer.AsIObject();
            if (_orginalCaller == null && _spannesting != null) _orginalCaller = _spannesting.AsIObject();

            if (theClass != null)
            {                
                Eco.ModelLayer.Class cl = Modlr.Logic.ModlrLogic.FindClassFromId(Modlr.Logic.GA.Singleton.GetCurrentEcoSpace(), theClass.Id);
                // Added before ModelAsMenuInit so this viewer item comes ahead of the expression
                // items it adds to the same list.
                listToAppearIn.Add(this);
                ModelAsMenuInit(cl, callbackOnClick,null);                
            }
        }

        /// <summary>
        /// Pick-and-choose mode for a placed class. No callback and no span nesting are set, so the
        /// expression items do nothing when clicked and no column buttons are created.
        /// </summary>
        public ModelAsMenu(ItemCollection listToAppearIn, PlacedClass pc)
        {
            _listToAppearIn = listToAppearIn;
            if (pc.Class != null)
            {                
                listToAppearIn.Add(this);
                ModelAsMenuInit(pc.Class, null, pc);
            }
        }


        private string _InjectedExpressionToExtend;

        /// <summary>
        /// Stores the value and forwards it to the viewer when one exists; each widget click sets
        /// it to the viewer's current expression.
        /// </summary>
        public string InjectedExpressionToExtend
        {
            get { return _InjectedExpressionToExtend;  }
            set
            {
                _InjectedExpressionToExtend = value;
                if (_WPFClassViewer!=null)
                _WPFClassViewer.SetInjectedExpressionToExtend(_InjectedExpressionToExtend);
            }
        }

        /// <summary>
        /// Builds the viewer, the two expression items and the optional column controls, wires
        /// their handlers, and then fills the viewer in one of three modes.
        /// </summary>
        private void ModelAsMenuInit(Eco.ModelLayer.Class cl, Action<string,string> callbackOnClick, PlacedClass placeClassForChooseAndPick)
        {
            
            _callbackOnClick=callbackOnClick;
            _WPFClassViewer = new WPFClassViewer();
            _WPFClassViewer.HideToolbar();
            _WPFClassViewer.HideCrossrefLinks();

            _WPFClassViewer.HorizontalAlignment=System.Windows.HorizontalAlignment.Stretch;
            _WPFClassViewer.VerticalAlignment=System.Windows.VerticalAlignment.Stretch;
            _WPFClassViewer.ScrollViewer.HorizontalAlignment=System.Windows.HorizontalAlignment.Stretch;
            _WPFClassViewer.ScrollViewer.VerticalAlignment=System.Windows.VerticalAlignment.Stretch;
            _WPFClassViewer.ScrollViewer.VerticalContentAlignment=System.Windows.VerticalAlignment.Stretch;
            _WPFClassViewer.ScrollViewer.HorizontalContentAlignment=System.Windows.HorizontalAlignment.Stretch;

            _MainExpressionMenuItem = new MenuItem();
           
            _MainExpressionStackPanel = new StackPanel();
            _MainExpressionStackPanel.Orientation=Orientation.Horizontal;

            _MainExpressionTextBlock = new TextBlock();
            // The yellow "Pick class to navigate" prompt appears only outside placed-class mode;
            // there the main text block starts empty.
            if (placeClassForChooseAndPick == null)
            {
                _MainExpressionTextBlock.Text = "Pick class to navigate";
                _MainExpressionTextBlock.Background = new SolidColorBrush(Colors.Yellow);
                _MainExpressionTextBlock.Margin = new Thickness(0, 0, 10, 0);
            }

            _MainExpressionStackPanel.Children.Add(_MainExpressionTextBlock);

            _MainExpressionTextBlockTypeInfo = new TextBlock()
            {
                Margin = new Thickness(0, 0, 10, 0)
            };

            _MainExpressionStackPanel.Children.Add(_MainExpressionTextBlockTypeInfo);

            _MainExpressionMenuItem.Header = _MainExpressionStackPanel;

            _listToAppearIn.Add(_MainExpressionMenuItem);

            _SecondaryExpressionMenuItem = new MenuItem();
            // Hidden until a widget click yields a non-empty alternative expression.
            _SecondaryExpressionMenuItem.Visibility=Visibility.Collapsed;
            
            _SecondaryExpressionStackPanel = new StackPanel();
            _SecondaryExpressionStackPanel.Orientation=Orientation.Horizontal;
            
            _SecondaryExpressionTextBlock = new TextBlock()
            {
                Background=new SolidColorBrush(Colors.Yellow),
                Margin = new Thickness(0, 0, 10, 0)
            };
            _SecondaryExpressionStackPanel.Children.Add(_SecondaryExpressionTextBlock);

            _SecondaryExpressionTextBlockTypeInfo = new TextBlock()
            {                
                Margin = new Thickness(0, 0, 10, 0)
            };

            _SecondaryExpressionStackPanel.Children.Add(_SecondaryExpressionTextBlockTypeInfo);

            _SecondaryExpressionMenuItem.Header = _SecondaryExpressionStackPanel;

            _listToAppearIn.Add(_SecondaryExpressionMenuItem);


            _SelectedToViewModelColumnsMenuItem= new MenuItem();
            _SelectedToViewModelColumnsMenuItem.Header = new TextBlock { Text = "Add selected as ViewModel columns" };

            // Only view model column creation gets this item; it turns the members picked in the
            // viewer into columns.
            if (_spannesting != null)
            {
                _listToAppearIn.Add(_SelectedToViewModelColumnsMenuItem);
                _SelectedToViewModelColumnsMenuItem.Click += (s, e) => 
                {
                    // A null list means nothing is picked in view model mode, and no columns are
                    // added.
                    var list = _WPFClassViewer.GetCurrentlyPickedMembersIfViewModelPicker();
                    if (list != null)
                    {
                        foreach (var item in list)
                        {
                            if (item is Eco.ModelLayer.Attribute)
                            {
                                // An attribute becomes a plain column: RuntimeName "Name" gives
                                // Expression "self.Name", and the column name is made unique
                                // within the span nesting from that same name.
                                Column col= ComplexViewModelColumnCreation.AddColumn(_spannesting, _spannestingPlacingContainer);
                                col.Expression="self."+(item as Eco.ModelLayer.Attribute).RuntimeName;                                
                                col.Name=col.GetUniqueColumnName(_spannesting,(item as Eco.ModelLayer.Attribute).RuntimeName);
                            }
                            else
                                if (item is AssociationEnd)
                                {
                                    var ae = item as AssociationEnd;
                                    // An association end becomes a nested complex column on
                                    // "self.<RuntimeName>", targeting the end's participant class,
                                    // with no link role and no association class link.
                                    ComplexViewModelColumnCreation.AddComplexViewModelColumn(
                                        new ArgumentsToAddSomethingNestingLike()
                                        {
                                            OriginalObjectThatWasCalled = _orginalCaller,
                                            Expression = "self." + ae.RuntimeName,
                                            AEThatGotTheCall = ae,
                                            LinkRoleName = "",
                                            LinkToAssociationClass = false,
                                            OwnerOfNewColumn = _spannesting.AsIObject(),
                                            TargetTypeForAssociation = ae.Participant
                                        });                                    
                                }
                        }
                    }
                };
            }


            if (_spannesting !=null)
            {
                DoAllTheSpecialViewModelColumnCreationButtons();
            }

            _MainExpressionMenuItem.Click += (s, e) => 
            {
                // Calls back with the main expression and the first suggested name.
                if (_callbackOnClick != null && _hasexpressionbeenset) _callbackOnClick(_builtexpression, _suggestedName1); 
            };

            // Each widget click copies the viewer's current expression into the injected
            // expression, the main text block and _builtexpression, and marks an expression as
            // set.
            _WPFClassViewer.OnWidgetClick += (WPFClassViewer s,  OnWidgetClickClassRendEventArgs e) => 
            {
                string exp =  _WPFClassViewer.GetCurrentExpression();
                InjectedExpressionToExtend = exp;                
                _MainExpressionStackPanel.Orientation = System.Windows.Controls.Orientation.Horizontal;
                _MainExpressionTextBlock.Text = exp;
                _hasexpressionbeenset = true;
                _builtexpression = exp;

                string altExp = _WPFClassViewer.GetCurrentExpressionAltAttribute();
                // Once shown, the secondary item stays visible. A later click with an empty
                // alternative leaves the previous secondary expression in place.
                if (!string.IsNullOrEmpty(altExp))
                {
                    _SecondaryExpressionMenuItem.Visibility=Visibility.Visible;
                    _SecondaryExpressionTextBlock.Text = altExp;
                    _builtexpressionSecondary = altExp;
                }
                // Visibility of the column creation buttons is refreshed after every click,
                // because each button starts collapsed.
                CheckButtonsVisibility();

            };

            Header = _WPFClassViewer;

            _SecondaryExpressionMenuItem.Click += (s, e) =>
            {
                if (_callbackOnClick != null && _hasexpressionbeenset) _callbackOnClick(_builtexpressionSecondary, _suggestedName2); 
            };

            // Mode priority is placed class first, then view model picking, then plain class view.
            // All three use an 800 by 650 area.
            if (placeClassForChooseAndPick != null)
            {
                _WPFClassViewer.UpdateAutoClassPickAndChoosePlacedClass(Modlr.Logic.GA.Singleton.GetCurrentEcoSpace(),placeClassForChooseAndPick, 800, 650, false);
            }
            else
            if (_spannesting != null)
            {
                _WPFClassViewer.UpdateAutoClassPickAndChooseViewModel(Modlr.Logic.GA.Singleton.GetCurrentEcoSpace(), 800, 650, false, _spannesting,_spannestingPlacingContainer);
            }
            else
            if (cl!=null)
            _WPFClassViewer.Update(Modlr.Logic.GA.Singleton.GetCurrentEcoSpace(), cl.AsIObject(),800,650,false);

            

            Click += (s, e) =>
            {
                // Marks the routed Click as handled so it does not bubble on to parent menu items.
                e.Handled = true;
            };
            
            // Keeps the menu open while the user clicks through the viewer; Close clears this
            // again.
            StaysOpenOnClick = true;


        }

        /// <summary>
        /// Builds five column creation buttons, each collapsed at first. The three grid variants
        /// sit beside the main expression and use _builtexpression. The two single-link variants
        /// sit beside the secondary expression and use _builtexpressionSecondary. On success a
        /// button closes the menu. On an exception it shows ExceptionDialog and leaves the menu
        /// open.
        /// </summary>
        private void DoAllTheSpecialViewModelColumnCreationButtons()
        {
            _addGridNesting=new Button()
            {
                Content="Grid Nesting"
            };
            _addGridNesting.Visibility=Visibility.Collapsed;
            _MainExpressionStackPanel.Children.Add(_addGridNesting);

            _addGridNesting.Click+=(s, e) => 
            {
                if (_spannesting == null) return;


                try
                {
                    ComplexViewModelColumnCreation.AddComplexViewModelColumn(
                        new ArgumentsToAddSomethingNestingLike()
                        {
                            OriginalObjectThatWasCalled = _orginalCaller,
                            Expression = _builtexpression,
                            AEThatGotTheCall = _lastAESeen,
                            LinkRoleName = _linkroleName,
                            LinkToAssociationClass = !string.IsNullOrEmpty(_linkroleName),
                            OwnerOfNewColumn = _spannesting.AsIObject(),
                            TargetTypeForAssociation = _TargetTypeForAssociation
                        });
                    
                    Close();
                }
                catch (Exception ex)
                {

                    ExceptionDialog.Show("AddComplexViewModelColumn:\r\n", ex);
                }
            };

            _addGridCreateDeleteNesting = new Button()
            {
                Content = "Grid + Create/Del"
            };
            _addGridCreateDeleteNesting.Visibility = Visibility.Collapsed;
            _MainExpressionStackPanel.Children.Add(_addGridCreateDeleteNesting);

            _addGridCreateDeleteNesting.Click += (s, e) =>
            {
               
                try
                {
                    if (_spannesting == null) return;
                    ComplexViewModelColumnCreation.AddGridWithAddAndDelete(
                        new ArgumentsToAddSomethingNestingLike()
                        {
                            OriginalObjectThatWasCalled = _orginalCaller,
                            Expression = _builtexpression,
                            AEThatGotTheCall = _lastAESeen.OtherEnd,
                            LinkRoleName = _lastAESeen.RuntimeName,
                            LinkToAssociationClass = false,
                            OwnerOfNewColumn = _spannesting.AsIObject(),
                            TargetTypeForAssociation=_TargetTypeForAssociation
                        });

                    Close();
                }
                catch (Exception ex)
                {

                    ExceptionDialog.Show("AddComplexViewModelColumn:\r\n", ex);
                }
            };

            _addGridPickerAddRemoveNesting = new Button()
            {
                Content = "Grid + picker + Add/Remove"
            };
            _addGridPickerAddRemoveNesting.Visibility = Visibility.Collapsed;
            _MainExpressionStackPanel.Children.Add(_addGridPickerAddRemoveNesting);

            _addGridPickerAddRemoveNesting.Click += (s, e) =>
            {
                if (_spannesting == null)   return;

                try
                {
                    // Grid plus picker with add and remove buttons, built with the same end and
                    // link role arguments as the create and delete variant.
                    ComplexViewModelColumnCreation.GridAndComboWithAddRemoveButtons(
                        new ArgumentsToAddSomethingNestingLike()
                        {
                            OriginalObjectThatWasCalled = _orginalCaller,
                            Expression = _builtexpression,
                            AEThatGotTheCall = _lastAESeen.OtherEnd,
                            LinkRoleName = _lastAESeen.RuntimeName,
                            LinkToAssociationClass = false,
                            OwnerOfNewColumn = _spannesting.AsIObject(),
                            TargetTypeForAssociation = _TargetTypeForAssociation
                        });
                    Close();
                }
                catch (Exception ex)
                {

                    ExceptionDialog.Show("AddComplexViewModelColumn:\r\n", ex);
                }
            };

            _addSingleLink = new Button()
            {
                Content = "Single link Nesting"
            };
            _addSingleLink.Visibility = Visibility.Collapsed;
            _SecondaryExpressionStackPanel.Children.Add(_addSingleLink);

            _addSingleLink.Click += (s, e) =>
            {
                if (_spannesting == null) return;
                try
                {
                    // Single-link nesting uses the secondary expression and leaves the link role
                    // and association class arguments at their defaults.
                    ComplexViewModelColumnCreation.AddComplexViewModelColumn(
                        new ArgumentsToAddSomethingNestingLike()
                        {
                            OriginalObjectThatWasCalled = _orginalCaller,
                            Expression = _builtexpressionSecondary,
                            AEThatGotTheCall = _lastAESeen,                            
                            OwnerOfNewColumn = _spannesting.AsIObject(),
                            TargetTypeForAssociation = _TargetTypeForAssociation
                        });
                    Close();
                }
                catch (Exception ex)
                {

                    ExceptionDialog.Show("AddComplexViewModelColumn:\r\n", ex);
                }
            };


            _addSingleLinkWithSetter = new Button()
            {
                Content = "Combobox Single setter "
            };
            _addSingleLinkWithSetter.Visibility = Visibility.Collapsed;
            _SecondaryExpressionStackPanel.Children.Add(_addSingleLinkWithSetter);

            _addSingleLinkWithSetter.Click += (s, e) =>
            {
                try
                {
                    // Builds a combobox that sets the single link, from the opposite end of the
                    // last association end seen and the secondary expression.
                    ComplexViewModelColumnCreation.AddComboOnSingleLink(_orginalCaller, _lastAESeen.OtherEnd, _spannesting, _builtexpressionSecondary, null);
                    Close();
                }
                catch (Exception ex)
                {

                    ExceptionDialog.Show("AddComplexViewModelColumn:\r\n", ex);
                }                
            };
        }

        

        private Button _addGridNesting;
        private Button _addGridCreateDeleteNesting;
        private Button _addGridPickerAddRemoveNesting;
        private Button _addSingleLink;
        private Button _addSingleLinkWithSetter;
        /// <summary>
        /// Read by the column creation buttons to fill their association end, link role and target
        /// type arguments.
        /// </summary>
        private AssociationEnd _lastAESeen;
        private string _linkroleName;
        /// <summary>
        /// Passed to the callback together with the main expression and the secondary expression
        /// respectively.
        /// </summary>
        private string _suggestedName1;
        private string _suggestedName2;
        private Class _TargetTypeForAssociation;

        /// <summary>
        /// Clears StaysOpenOnClick first, then raises this item's click through OnClick, so that
        /// click is not held open.
        /// </summary>
        private void Close()
        {
            StaysOpenOnClick=false;
            OnClick();
        }

        /// <summary>
        /// Receives the chosen expression and a suggested name; it is null in placed-class mode.
        /// </summary>
        private Action<string,string> _callbackOnClick;

    }
}
