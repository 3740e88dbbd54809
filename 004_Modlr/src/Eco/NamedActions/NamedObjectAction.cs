/*
 * NamedObjectAction describes one menu action bound to a model class name, with its callback,
 * category, divider grouping and optional shortcut, wrapped in a WPF RoutedUICommand and
 * CommandBinding. ApplicableToThis checks the action against a focus object and a categories
 * string. If it applies, it stores that object and runs the callback once with InitPass true, so
 * the callback can set Enabled, Checked, Checkable and the presentation text. Perform later runs
 * the same callback with InitPass false inside an undo transaction, then passes the result to the
 * owning NamedObjectActionCollection. The ConvertToKeys methods turn the WPF shortcut into
 * System.Windows.Forms.Keys.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Eco.Services;
using Eco.UmlRt;
using Eco.ObjectRepresentation;
using Eco.Handles;
using System.Windows.Input;
using Eco.Modlr.ModelEditor;
using Eco.Exceptions;
using static Modlr.Logic.GA;
using System.Linq;

namespace Eco.NamedActions
{
    public class NamedObjectAction
    {
        /// <summary>
        /// When the categories string passed to ApplicableToThis contains this marker, actions
        /// whose category is empty are rejected.
        /// </summary>
        public const string IGNOREUNCATEGORIZED = "IGNOREUNCATEGORIZED";
        string _actionObjectClassName;
        /// <summary>
        /// Resolved from _actionObjectClassName the first time ApplicableToThis gets a focus
        /// object, then cached; stays null if the name is not found, so the lookup is retried on
        /// the next call.
        /// </summary>
        IClass _forObjectsOfType = null;
        internal string _name;
        internal string _subMenuName;
        NameObjectActionCallback _actionCallback;
        string _category;
        string _dividerGroupTag;
        internal string _sortLabelInDividerGroup;
        RoutedUICommand _command;
        CommandBinding _commandBinding;
        List<NamedObjectAction> _subMenuActions; 
        Key _shortcutkey = Key.None;
        ModifierKeys _modifier = ModifierKeys.None;
        bool _initpass;
        System.Windows.UIElement _wpfContent = null;

        public string DerivedGrouper
        {
            get
            {
                return _dividerGroupTag;
            }
        }


        public List<NamedObjectAction> SubMenuActions
        {
            get
            {
                return _subMenuActions;
            }
            private set
            {
                _subMenuActions = value;
            }
        }

        public CommandBinding CommandBinding
        {
            get
            {
                return _commandBinding;
            }
        }
        
        public RoutedUICommand Command
        {
            get
            {
                return _command;
            }
        }

        public ModifierKeys Modifier
        {
            get
            {
                return _modifier;
            }
        }

        public Key Shortcutkey
        {
            get
            {
                return _shortcutkey;
            }
        }

        public string Category
        {
            get
            {
                return _category;
            }
            set
            {
                _category = value;
            }
        }

        public Action<object> NativePopulateAction { get; set; }
        
        public NamedObjectAction()
        {
        }

        public NamedObjectAction(string actionObjectClassName, string subMenuName, string name, NameObjectActionCallback actionCallback, string category, string dividerGroupTag, string sortLabelInDividerGroup)
        {
            Init(actionObjectClassName, subMenuName, name, actionCallback, category, dividerGroupTag, sortLabelInDividerGroup, Key.None, ModifierKeys.None);
        }

        public NamedObjectAction(string actionObjectClassName, string subMenuName, string name, NameObjectActionCallback actionCallback, string category, string dividerGroupTag, string sortLabelInDividerGroup, Key shortcutkey, ModifierKeys modifier)
        {
            Init(actionObjectClassName, subMenuName, name, actionCallback, category, dividerGroupTag, sortLabelInDividerGroup, shortcutkey, modifier);
        }

        /// <summary>
        /// The command's Text is the action name, and the binding routes Execute to CommandExecute
        /// and CanExecute to CommandCanExecute. A gesture is added only when a key is given, so a
        /// modifier without a key has no effect.
        /// </summary>
        public void Init(string actionObjectClassName, string subMenuName, string name, NameObjectActionCallback actionCallback, string category, string dividerGroupTag, string sortLabelInDividerGroup, Key shortcutkey, ModifierKeys modifier)
        {
            _category = category;
            _actionObjectClassName = actionObjectClassName;
            _name = name;
            _subMenuName = subMenuName;
            _actionCallback = actionCallback;
            _dividerGroupTag = dividerGroupTag;
            _sortLabelInDividerGroup = sortLabelInDividerGroup;
            _shortcutkey = shortcutkey;
            _modifier = modifier;
            _command = new RoutedUICommand();
            _command.Text = _name;
            _commandBinding = new CommandBinding(_command, CommandExecute, CommandCanExecute);
            if (_shortcutkey != Key.None)
            {
                KeyGesture objkg = new KeyGesture(_shortcutkey, _modifier);
                _command.InputGestures.Add(objkg);
            }            
        }

        /// <summary>
        /// Any exception that reaches this handler is shown in a message box titled with the action
        /// name.
        /// </summary>
        public void CommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                Perform();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error in " + _name, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reports Enabled as last set by ApplicableToThis or the callback; ContinueRouting lets
        /// the routed event keep travelling to other handlers.
        /// </summary>
        public void CommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Enabled;
            e.ContinueRouting = true;
        }

        public object ResultFromAction { get; set; }

        internal void Perform()
        {
            IUndoService undos = null;
            try
            {
                // Clearing the flag tells the callback that this is the real execution, not the
                // populate pass run from ApplicableToThis.
                _initpass = false;
                // The focused object is captured before the callback runs, so the hint
                // notification gets it even if the callback replaces ObjectToPerformActionOn.
                object objasobj = null;
                if (ObjectToPerformActionOn != null)
                {
                    objasobj = ObjectToPerformActionOn.AsObject;
                }
                if (global::Modlr.Logic.GA.Singleton.GetCurrentEcoSpace() != null) undos = global::Modlr.Logic.GA.Singleton.GetCurrentEcoSpace().GetEcoService<IUndoService>();
                // A named undo block is opened only when asked for and no transaction is already
                // open; GetUniqueBlockName derives its name from the action name.
                if (CreateUndoBlock && undos != null && !undos.IsInTransaction)
                    undos.StartUndoBlock(undos.GetUniqueBlockName(_name));
                if (undos != null)
                    undos.StartTransaction();

                // Toggled before the callback, so the callback sees the new checked state.
                if (Checkable)
                    Checked = !Checked;

                if (_actionCallback != null)
                    _actionCallback(this);

                if (NamedObjectActionCollection != null) NamedObjectActionCollection.NotifyAboutHintAndResult(this, objasobj, ResultFromAction);

                // Commit only if the transaction is still open, since work done inside the
                // callback may already have ended it.
                if (undos != null && undos.IsInTransaction)
                    undos.CommitTransaction();
            }
            catch (Exception ex)
            {
                // Undo the transaction's changes; OperationAbortedException is treated as a silent
                // cancel and shows no dialog.
                if (undos != null) undos.RollbackTransaction();
                if (!(ex is OperationAbortedException))
                    ExceptionDialog.Show(ex);
            }
        }

        internal bool ApplicableToThis(IObject focusObject, string categories, object populateProvidedTag, object context)
        {
            try
            {
                // Reset first so that a rejected action keeps no object, tag or context from an
                // earlier focus object.
                Enabled = false;
                ObjectToPerformActionOn = null;
                PopulateProvidedTag = null;
                Context = null;
                // Substring check on the categories string, and an empty categories string accepts
                // every category. Example: category "Edit" passes "Edit;View" but fails "View".
                if (_category != "" && categories != "" && !categories.Contains(_category))
                    return false;

                if (_category == "" && categories.Contains(IGNOREUNCATEGORIZED))
                    return false;

                // A class name that is not found in the type system rejects the action.
                if (_forObjectsOfType == null && _actionObjectClassName != "" && focusObject != null)
                {
                    ITypeSystemService typeservice = focusObject.ServiceProvider.GetEcoService<ITypeSystemService>();
                    _forObjectsOfType = typeservice.TypeSystem.AllClasses.GetItemByName(_actionObjectClassName);
                    if (_forObjectsOfType == null)
                    {
                        return false;
                    }
                }

                AddToMenu = false;
                // Applies when no class name is set (even with a null focus object), or when the
                // focus object's class is that class or a subclass and AsObject is not null.
                // Defaults are reset, then the callback runs in the init pass and may change them,
                // including clearing AddToMenu.
                if (_actionObjectClassName == "" || ((focusObject != null) && focusObject.UmlClass.IsA(_forObjectsOfType) && focusObject.AsObject != null))
                {
                    AddToMenu = true;
                    CreateUndoBlock = true;
                    ContextDependantPresentation = "";
                    Enabled = true;
                    Checked = false;
                    Checkable = false;
                    _initpass = true;

                    ObjectToPerformActionOn = focusObject;
                    PopulateProvidedTag = populateProvidedTag;
                    Context = context;

                    if (_actionCallback != null)
                        _actionCallback(this);
                }
                return AddToMenu;
            }
            catch (Exception ex)
            {
                // On error the dialog is shown and the action is left out of the menu.
                ExceptionDialog.Show(ex);
                return false;
            }
        }

        /// <summary>
        /// True from an applicable ApplicableToThis call until the next Perform.
        /// </summary>
        public bool InitPass
        {
            get
            {
                return _initpass;
            }
        }

        public System.Windows.UIElement WpfContent
        {
            get
            {
                return _wpfContent;
            }
            set
            {
                _wpfContent = value;
            }
        }

        public IObject ObjectToPerformActionOn { get; set; }
        public object PopulateProvidedTag { get; set; }
        public object Context { get; set; }
        //Set to true of the Action should be shown
        public bool AddToMenu { get; set; }
        bool _enabled = false;

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
            }
        }

        public bool Checked { get; set; }

        public bool Checkable { get; set; }

        public string ContextDependantPresentation { get; set; }

        /// <summary>
        /// Set back to true on every applicable populate pass; the callback can switch it off to
        /// skip the undo block in Perform.
        /// </summary>
        public bool CreateUndoBlock { get; set; }

        NamedObjectActionCollection _namedObjectActionCollection;

        public NamedObjectActionCollection NamedObjectActionCollection
        {
            get
            {
                return _namedObjectActionCollection;
            }
        }


        /// <summary>
        /// The owner set here receives NotifyAboutHintAndResult from Perform; with no owner that
        /// call is skipped.
        /// </summary>
        internal void SetOwner(NamedObjectActionCollection namedObjectActionCollection)
        {
            _namedObjectActionCollection = namedObjectActionCollection;
        }

        /// <summary>
        /// ORs the key and modifier flags. Example: Key.C with ModifierKeys.Control gives Keys.C |
        /// Keys.Control.
        /// </summary>
        internal System.Windows.Forms.Keys TranformKeyAndModifierToKeys()
        {
            return ConvertToKeys(Shortcutkey) | ConvertToKeys(Modifier);
        }

        /// <summary>
        /// Letters and F1–F12 are mapped by offset, which relies on both enums keeping those keys
        /// in contiguous order. Example: Key.F5 gives Keys.F1 + 4, which is Keys.F5. Only Delete
        /// and Clear are mapped besides these; every other key gives None.
        /// </summary>
        internal static System.Windows.Forms.Keys ConvertToKeys(Key Shortcutkey)
        {
            if (((int)Shortcutkey >= (int)Key.A) && ((int)Shortcutkey <= (int)Key.Z))
            {
                return (System.Windows.Forms.Keys)(((int)System.Windows.Forms.Keys.A) + ((int)Shortcutkey - (int)Key.A));
            }
            else
            {
                if (((int)Shortcutkey >= (int)Key.F1) && ((int)Shortcutkey <= (int)Key.F12))
                {
                    return (System.Windows.Forms.Keys)(((int)System.Windows.Forms.Keys.F1) + ((int)Shortcutkey - (int)Key.F1));
                }
                else
                {
                    switch (Shortcutkey)
                    {
                        case Key.Delete:
                            return System.Windows.Forms.Keys.Delete;
                        case Key.Clear:
                            return System.Windows.Forms.Keys.Clear;
                        default:
                            return System.Windows.Forms.Keys.None;
                    }
                }
            }
        }

        /// <summary>
        /// Only Alt, Control, Shift and Control+Shift map to Keys flags; Windows and every other
        /// combination give None, so such a shortcut shows no modifier.
        /// </summary>
        internal System.Windows.Forms.Keys ConvertToKeys(ModifierKeys Modifier)
        {
            switch (Modifier)
            {
                case ModifierKeys.Alt:
                    return System.Windows.Forms.Keys.Alt;
                case ModifierKeys.Control:
                    return System.Windows.Forms.Keys.Control;
                case ModifierKeys.None:
                    return System.Windows.Forms.Keys.None;
                case ModifierKeys.Shift:
                    return System.Windows.Forms.Keys.Shift;
                case ModifierKeys.Control | ModifierKeys.Shift:
                    return System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift;
                case ModifierKeys.Windows:
                    return System.Windows.Forms.Keys.None;               
                default:
                    return System.Windows.Forms.Keys.None;
            }
        }

        /// <summary>
        /// Sorting by this string orders actions by group tag, then label, then name. Example: tag
        /// "A", label "2", name "Copy" gives "A#2#Copy".
        /// </summary>
        public string SortName
        {
            get
            {
                return _dividerGroupTag + "#" + _sortLabelInDividerGroup + "#" + _name;
            }
        }

        public bool IsPlugin { get; internal set; }

        /// <summary>
        /// Existing sub-actions are torn down before the list is cleared, and a new empty list is
        /// always assigned, so SubMenuActions is never null afterwards.
        /// </summary>
        internal void InitSubMenuList()
        {
            if (SubMenuActions != null)
            {
                foreach (var item in SubMenuActions)
                {
                    item.TearDown();
                }
                SubMenuActions.Clear();
            }
            SubMenuActions = new List<NamedObjectAction>();
        }

        /// <summary>
        /// Drops the callback, command, binding and cached class; the action cannot run or bind to
        /// a command after this.
        /// </summary>
        private void TearDown()
        {
            _forObjectsOfType = null;
            _actionCallback = null;
            _command = null;
            _commandBinding = null;
        }
    }
}
