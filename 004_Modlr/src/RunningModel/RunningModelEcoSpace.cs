/*
 * Eco space for running a prototype. It keeps the view-model creators, action creator and report
 * dictionary given at construction. Init hands them to
 * ViewModelDefinitionsInApplication.ExternalInit, and ShowStartPoint calls Init and then opens
 * Form_RunningModel as a modal dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Eco.ViewModel.Runtime;
using Eco.Handles;


namespace RunningModel
{
    public class RunningModelEcoSpace : PrototypeEcoSpace
    {
        Dictionary<string, ViewModelRTCreator> _viewModelRTCreators = null;
        Eco.Actions.Runtime.ActionsRTCreator _actionsrtcreator = null;
        Dictionary<string, string> _reportDictionary = null;

        public RunningModelEcoSpace(Eco.UmlRt.IEcoTypeSystem ets, Dictionary<string, ViewModelRTCreator> viewModelRTCreators, Eco.Actions.Runtime.ActionsRTCreator actionsrtcreator, Dictionary<string, string> reportdictionary)
            : base(ets)
        {
            _viewModelRTCreators = viewModelRTCreators;
            _actionsrtcreator = actionsrtcreator;
            _reportDictionary = reportdictionary; 
        }

        public void Init()
        {
            // Passes this instance's runtime type together with the stored creators and reports.
            ViewModelDefinitionsInApplication.ExternalInit(this.GetType(), this, _viewModelRTCreators, _actionsrtcreator, _reportDictionary);
        }

        public void ShowStartPoint()
        {
            // Init runs again on every call, before the form is created.
            Init();
            
            Form_RunningModel runningmodelform = new Form_RunningModel();
            
            runningmodelform.InstallRunningModelEcoSpace(this);
            try
            {
                // An exception thrown while the dialog runs is shown as a "Prototyping:" message
                // box and is not passed to the caller.
                runningmodelform.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Prototyping: " + ex.Message);
                return;
            }
        }

    }
}
