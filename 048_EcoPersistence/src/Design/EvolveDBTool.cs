/*
 * Toolbox command that evolves an existing database schema toward the current model. It resolves
 * the database mapper and requires that it has a connection. When the old mapping provider is a
 * DbMappingProvider, it also requires that the database already holds that provider's mapping
 * table. Only then does it hand the mapper and type system to DBEvolutionForm. Each failed
 * precondition adds an error message and stops; exceptions surface through the base class's
 * Execute.
 */
using Eco.Exceptions;
using Eco.Handles.Design;
using Eco.Persistence.ORMapping;
using Eco.Services;
using Eco.Windows.Forms;

namespace Eco.Persistence.Design
{
    [System.Drawing.ToolboxBitmap(typeof(EvolveDBTool), "Eco.Persistence.Design.EvolveDBTool.bmp")]
    public class EvolveDBTool : DBToolBase
    {
        public override string GetCaption()
        {
            return PersistenceStringRes.sEcoToolEvolveSchemaHint;
        }

        protected override string GetMessageCaption()
        {
            return PersistenceStringRes.sEvolutionCaption;
        }

        protected override void DoExecute(ExecuteArgs executeArgs)
        {
            PersistenceMapperDb persistenceMapperDb = GetPersistenceMapper(executeArgs,
                                                                            PersistenceStringRes.sOperationEvolveDB, false
                                                                                                                        );
            if (persistenceMapperDb != null)
            {
                // A mapper without a connection is reported by its ToString text, and nothing
                // further runs.
                if (!persistenceMapperDb.HasConnection)
                {
                    MessageHelper.AddErrorMessage(PersistenceStringRes.sEvolutionCaption,
                                                PersistenceStringRes.sConnectionMissing(persistenceMapperDb.
                                                                                            ToString()));
                    return;
                }
                DbMappingProvider dbMappingProvider =
                    persistenceMapperDb.EffectiveOldMappingProvider as DbMappingProvider;
                if (dbMappingProvider != null)
                {
                    // The provider is initialized with the mapper's SqlDatabaseConfig before its
                    // EffectiveMappingTableName is read. Old providers of any other type skip this
                    // table check entirely.
                    dbMappingProvider.Initialize
                        (null, null, persistenceMapperDb.SqlDatabaseConfig, false);
                    if (!persistenceMapperDb.DatabaseHasTable(dbMappingProvider.EffectiveMappingTableName))
                    {
                        MessageHelper.AddErrorMessage(PersistenceStringRes.sEvolutionCaption,
                                                    PersistenceStringRes.sDatabaseHasNoMappingInfo(
                                                        persistenceMapperDb.ToString()));
                        return;
                    }
                }
                ITypeSystemService tss =
                    GetTypeSystemService(executeArgs);
                // MessageDisplay is static on DBEvolutionForm, so it is shared state and is
                // reassigned before every evolution run.
                DBEvolutionForm.MessageDisplay = new MessageDisplay();
                DBEvolutionForm.EvolveDB(executeArgs.ServiceProvider, persistenceMapperDb, tss);
            }
            else
            {
                MessageHelper.AddErrorMessage(PersistenceStringRes.sNoPMapper);
            }
        }
    }
}
