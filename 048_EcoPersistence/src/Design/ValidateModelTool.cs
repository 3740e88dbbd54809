/*
 * Toolbox command that validates the model and exposes the latest report through ValidationReport,
 * which is replaced on each run. A non-runnable type system yields one error incident per type
 * system error. Otherwise the validator plugins run with the database config, which is null when
 * no database mapper is found. The report then gets an info incident and is written to the
 * messages line by line.
 */
using Eco.Exceptions;
using Eco.Handles.Design;
using Eco.ModelValidation;

namespace Eco.Persistence.Design
{
    [System.Drawing.ToolboxBitmap(typeof(ValidateModelTool), "Eco.Persistence.Design.ValidateModelTool.bmp")]
    public class ValidateModelTool : DBToolBase, IModelValidateTool
    {
        public override string GetCaption()
        {
            return PersistenceStringRes.sEcoToolValidateModelHint;
        }

        protected override string GetMessageCaption()
        {
            return PersistenceStringRes.sModelValidationCaption;
        }
        private ValidationReport m_ValidationReport = new ValidationReport();

        public ValidationReport ValidationReport
        {
            get { return m_ValidationReport; }
        }

        protected override void DoExecute(ExecuteArgs executeArgs)
        {
            var tss = GetTypeSystemService(executeArgs);
            PersistenceMapperDb db = GetPersistenceMapper(executeArgs, PersistenceStringRes.sModelValidationCaption, true);
            var dbc = db != null ? db.SqlDatabaseConfig : null;
            var ts = tss.TypeSystem;
            if (!ts.IsRunnable)
            {
                m_ValidationReport = new ValidationReport();
                foreach (string error in ts.Errors)
                    ValidationReport.Incidents.Add(new ValidationIncident(Severity.Error, error));
            }
            else
            {
                ValidatorPluginsValidator vpv = new ValidatorPluginsValidator(tss.StaticEcoServices, dbc);
                vpv.Validate();
                m_ValidationReport = vpv.Report;
            }
            // An empty report gets a single OK info incident. A non-empty report gets a heading
            // incident inserted at index 0; for example, two errors become three incidents with
            // the info heading first.
            if (m_ValidationReport.Incidents.Count == 0)
                m_ValidationReport.Incidents.Add(new ValidationIncident(Severity.Info, PersistenceStringRes.sModelValidatedOK));
            else 
                m_ValidationReport.Incidents.Insert(0, new ValidationIncident(Severity.Info, PersistenceStringRes.sModelErrors));
            var lines = m_ValidationReport.GetMessages();
            foreach (string line in lines)
                MessageHelper.AddMessage(line);
        }
    }
}
