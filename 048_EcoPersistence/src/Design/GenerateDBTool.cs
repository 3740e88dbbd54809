/*
 * Toolbox command that creates the database schema for the current model through the resolved
 * database mapper. On success it shows a confirmation box; a UserAbortException is treated as a
 * silent cancel. A missing mapper only logs an error, and other exceptions reach the base class's
 * Execute handler.
 */
using System;
using System.Windows.Forms;
using Eco.Exceptions;
using Eco.Handles.Design;
using Eco.Services;
using Eco.UmlRt;
using Eco.Windows.Forms;

namespace Eco.Persistence.Design
{

    [System.Drawing.ToolboxBitmap(typeof (GenerateDBTool), "Eco.Persistence.Design.GenerateDBTool.bmp")]
    public class GenerateDBTool : DBToolBase
    {
        public override string GetCaption()
        {
            return PersistenceStringRes.sEcoToolGenerateSchemaHint;
        }

        protected override string GetMessageCaption()
        {
            return PersistenceStringRes.sSchemaGenerationCaption;
        }

        protected override void DoExecute(ExecuteArgs executeArgs)
        {
            PersistenceMapperDb persistenceMapperDb = GetPersistenceMapper(executeArgs,
                                                                            PersistenceStringRes.sOperationCreateDatabase, false
                                                                                                                            );
            if (persistenceMapperDb != null)
            {
                var tss = GetTypeSystemService(executeArgs);
				// A model whose only class has no ObjectType counts as having no user classes and
				// is rejected before any schema work. For example, a type system with one class
				// and a null ObjectType throws here, while one with two classes continues.
				if (tss.TypeSystem.AllClasses.Count == 1 && tss.TypeSystem.AllClasses[0].ObjectType == null)
					throw new InvalidOperationException(DesignStringRes.UMVNoClassesInModel);
                try
                {
                    persistenceMapperDb.CreateDatabaseSchema(tss, new FormBasedConfigureCleanPS(executeArgs.ServiceProvider));
                    MessageBox.Show(PersistenceStringRes.sSchemaCreated, GetMessageCaption(), MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);
                }
                catch (UserAbortException)
                {
                }
            }
            else
            {
                MessageHelper.AddErrorMessage(PersistenceStringRes.sNoPMapper);
            }
        }
    }
}
