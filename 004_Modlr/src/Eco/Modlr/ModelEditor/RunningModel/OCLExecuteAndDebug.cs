/*
 * Hosts the WPF OCL execute-and-debug control in a Windows Forms window. It also answers that
 * control's callbacks, such as saved settings, editor and view model lookups, and persistence
 * descriptions, mostly by delegating to ModlrLogic and VibeUIDesign. The form subscribes to
 * ModlrLogic's pre-close event so closing the model also closes the window, and it unsubscribes
 * when the form closes. ReReadModelFromDebugger deactivates the current eco space, builds a new
 * one from the current model, and moves the previous persistence mapper to it. Expression and
 * variable texts are saved per model on close and on reload.
 */
using Eco.Handles;
using Eco.Modlr.ModelEditor.Logic;
using Eco.Services;
using Eco.UmlRt;
using Modlr.Logic;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Runtime.InteropServices;
using System.Windows;

namespace Eco.Modlr.ModelEditor.RunningModel
{
    public class OCLExecuteAndDebug : Form, NorviRen.WPF.Debugger.IDebuggerSeparator
    {
        Eco.Handles.DefaultEcoSpace _ecoSpace;
        /// <summary>
        /// Reported through AllowReReadModelFromDebugger; fixed at construction.
        /// </summary>
        readonly bool _AllowReReadModelFromDebugger;

        public OCLExecuteAndDebug(DefaultEcoSpace ecoSpace, bool allowReReadModelFromDebugger)
        {
            {
                // Must run first: it creates elementHost1, which the control is placed into on the
                // next lines.
                InitializeComponent();
                _AllowReReadModelFromDebugger = allowReReadModelFromDebugger;
                _ecoSpace = ecoSpace;
                var uc= new NorviRen.WPF.Debugger.OCLExecuteAndDebugUC();
                elementHost1.Child = uc;
                // The control is given this form as its callback target, so the debugger's
                // requests arrive at the methods below.
                uc.Init(ecoSpace, this);
                uc.OnVMUIGetResourceDictionaryForStyleInModel += (s, args) =>
                {
                    // Styles are built from the eco space returned by
                    // GA.Singleton.GetCurrentEcoSpace(), not from the one passed to this form.
                    args.CreatedResourceDictionary = ModlrLogic.GetStylesInModelAsWPFReourceDictionary(global::Modlr.Logic.GA.Singleton.GetCurrentEcoSpace(), uc);
                };

                ModlrLogic.OnCleanBeforeModelClose += ModlrLogic_OnCleanBeforeModelClose;
            }
        }

        private void ModlrLogic_OnCleanBeforeModelClose(object sender, EventArgs e)
        {
            // Close raises FormClosing, whose handler unsubscribes. The control's Closing and
            // SaveSettings therefore run again there.
            ManagedClose();
        }

        private void OCLExecuteAndDebug_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Unsubscribing here stops a closed form from being closed again when the model later
            // closes.
            ModlrLogic.OnCleanBeforeModelClose -= ModlrLogic_OnCleanBeforeModelClose;
            (elementHost1.Child as NorviRen.WPF.Debugger.OCLExecuteAndDebugUC).Closing();
            SaveSettings();
        }

        internal void ManagedClose()
        {
            (elementHost1.Child as NorviRen.WPF.Debugger.OCLExecuteAndDebugUC).Closing();
            SaveSettings();
            this.Close();
        }

        private void SaveSettings()
        {
            var uc = (elementHost1.Child as NorviRen.WPF.Debugger.OCLExecuteAndDebugUC);
            //persist UI settings
            global::Modlr.Logic.ModlrSettings.SetSettingModelSpecific("DebuggerOcl", uc.GetTBExpressions());
            global::Modlr.Logic.ModlrSettings.SetSettingModelSpecific("DebuggerVars", uc.GetTBVars());
        }

        public void ReReadModelFromDebugger()
        {
            try
            {
                var uc = (elementHost1.Child as NorviRen.WPF.Debugger.OCLExecuteAndDebugUC);
                uc.ShowBusy(true);
                SaveSettings();

                // The prompt appears only when data is persistent and there are unsaved objects.
                // Answering No leaves the changes to be dropped when the eco space is deactivated
                // below.
                if (EcoServiceHelper.GetPersistenceService(_ecoSpace).IsPersistent && EcoServiceHelper.GetDirtyListService(_ecoSpace).HasDirtyObjects())
                {
                    if (System.Windows.MessageBox.Show("You are about to reload the model, and you have changed data \r\n" +
                        "If you do not save - changes will be lost.\r\n\r\n" +
                        "Would you like to save changes?"
                        , "Save changes", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                        EcoServiceHelper.GetPersistenceService(_ecoSpace).ApplyAllChanges();
                        EcoServiceHelper.GetPersistenceService(_ecoSpace).UpdateDatabaseWithList(
                            EcoServiceHelper.GetDirtyListService(_ecoSpace).AllDirtyObjects());
                    }
                }

                uc.Closing();
                SaveSettings();

                //close EcoSpace
                var small = _ecoSpace;
                // Lets the space be deactivated while it still holds dirty objects. Display
                // updates are flushed before deactivation and cleared afterwards.
                small.AllowDeactivateDirty = true;

                DisplayQueue.DisplayAll();
                small.Active = false;
                uc.EcoSpaceWasDeactivated();
                Eco.Handles.DisplayQueue.DisplayClearFreshStart();

                //die persMap may be null for transient
                var persmap = small.PersistenceMapper;

                //reopen eco space
                var newEcoSpace = ModlrLogic.PrototypeRunGetNewRunningModelEcoSpace(true, true);

                if (newEcoSpace != null)
                {
                    newEcoSpace.Init();
                    _ecoSpace = newEcoSpace;
                    //re-use connection:
                    var sqlpers = persmap as Eco.Persistence.PersistenceMapperAdo2;
                    // For an Ado2 mapper, its connections are closed before it is attached to the
                    // new space.
                    if (sqlpers != null)
                        sqlpers.CloseConnections(true);
                    _ecoSpace.PersistenceMapper = persmap;
                    _ecoSpace.Active = true;
                    uc.Init(_ecoSpace, this);
                    uc.ShowBusy(false);
                }
            }
            catch (Exception e)
            {
                // Any failure during reload is shown in a dialog instead of being raised to the
                // caller.
                ExceptionDialog.Show(e);
            }
        }

        /// <summary>
        /// Returns a second active eco space on the current persistence mapper, or null if none
        /// could be built. The caller hands it back to
        /// TempEcoSpaceForCacheInvalidationManifestCheck_Destroy.
        /// </summary>
        public DefaultEcoSpace CreateNewTempEcoSpaceForCacheInvalidationManifestCheck()
        {
            DefaultEcoSpace retval = null;

            //die persMap may be null for transient
            var persmap = _ecoSpace.PersistenceMapper;

            var newEcoSpace = ModlrLogic.PrototypeRunGetNewRunningModelEcoSpace(true, true);

            if (newEcoSpace != null)
            {
                newEcoSpace.Init();
                retval = newEcoSpace;
                retval.PersistenceMapper = persmap;
                retval.Active = true;
            }
            return retval;
        }

        /// <summary>
        /// Deactivates the temporary space even if it holds unsaved changes, after flushing pending
        /// display updates.
        /// </summary>
        public void TempEcoSpaceForCacheInvalidationManifestCheck_Destroy(DefaultEcoSpace es)
        {
            es.AllowDeactivateDirty = true;
            DisplayQueue.DisplayAll();
            es.Active = false;
        }

        public string GetSavedSetting_Expression()
        {
            return global::Modlr.Logic.ModlrSettings.GetSettingModelSpecific("DebuggerOcl");
        }

        public string GetSavedSetting_Variables()
        {
            return global::Modlr.Logic.ModlrSettings.GetSettingModelSpecific("DebuggerVars");
        }

        public string BringUpEditorReturnUpdatesExpression(
            IClassifier context
            , Support.OclEditorKind oclEditorKind
            , String exp
            , NorviRen.WPF.Debugger.OCLExecuteAndDebugUC oCLExecuteAndDebugUC
            , Eco.ObjectRepresentation.IExternalVariableList externalVariableList
            , Action<String> onOkAction
            )
        {
            // Opens the OCL editor titled "Execute and Debug" on the hosted control and returns
            // the edited expression with surrounding white space trimmed.
            return global::Modlr.Logic.ModlrLogic.BringUpOCLEditor
                (
                "Execute and Debug"
                , oclEditorKind
                , exp
                , this.elementHost1.Child as NorviRen.WPF.Debugger.OCLExecuteAndDebugUC
                , externalVariableList
                , null
                , context
                , null
                , onOkAction
                )
                .Trim();
        }

        public Eco.ViewModel.Runtime.ViewModelRTCreator GetFreshViewModelDefinition(string ViewModelName)
        {
            return global::Modlr.Logic.ModlrLogic.ReturnLatestViewModelDefinitionIfUnderEdit(ViewModelName);
        }

        public void GetFreshViewModelDefinitionHotReloadCallbackOnChange(Guid subscriberid, Action<string> callbackOnViewModelChange)
        {
            global::Modlr.Logic.ModlrLogic.HotReloadViewModelDefinitionIfUnderEdit(subscriberid, callbackOnViewModelChange);
        }

        public bool AllowReReadModelFromDebugger => _AllowReReadModelFromDebugger;

        /// <summary>
        /// Gives a short label for the active data source: the Web API address, the XML file name,
        /// the SQL mapper's type name, or "Transient" for any other mapper.
        /// </summary>
        public string CurrentPSPres()
        {
            //must avoid persistent activation and deactivation during anysort of nonpersistent model pauses/debugga
            if ((_ecoSpace != null) && (_ecoSpace.Active))
            {
                if (_ecoSpace.PersistenceMapper is NorviRen.WebApi.Client.PersistenceMapperWEBAPIClient)
                    return (_ecoSpace.PersistenceMapper as NorviRen.WebApi.Client.PersistenceMapperWEBAPIClient).Uri;
                else if (_ecoSpace.PersistenceMapper is Eco.Persistence.PersistenceMapperXml)
                    return System.IO.Path.GetFileName((_ecoSpace.PersistenceMapper as Eco.Persistence.PersistenceMapperXml).FileName);
                else if (_ecoSpace.PersistenceMapper is Eco.Persistence.PersistenceMapperAdo2)//sql pers
                {
                    // Only the mapper's type name is shown, not connection details.
                    return "SQLConnection:" + _ecoSpace.PersistenceMapper.GetType().Name;
                }
                else
                    return "Transient";
            }
            else
                return "<not active>";
        }

        public List<string> ListDiagrams()
        {
           return VibeUIDesign.GetListOfClassDiagramNames();
        }

        public void CreateDemoDataThroughVibingDiagram(string diagram, DefaultEcoSpace es)
        {
            VibeUIDesign.CreateDemoDataThroughVibingDiagram(diagram, es);
        }

        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes designer components when disposing is true, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: one ElementHost fills the 834 by 454 client area, and FormClosing is
        /// wired to the handler that unsubscribes and saves settings.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OCLExecuteAndDebug));
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(834, 454);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = null;
            // 
            // OCLExecuteAndDebug
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(834, 454);
            this.Controls.Add(this.elementHost1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "OCLExecuteAndDebug";
            this.Text = "OCLExecuteAndDebug";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OCLExecuteAndDebug_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
