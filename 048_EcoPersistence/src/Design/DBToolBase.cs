/*
 * Base for the toolbox commands that act on a database-backed persistence mapper. Execute wraps
 * the subclass's DoExecute so that any exception is shown in a message box and also logged under
 * the subclass's caption. GetPersistenceMapper resolves the mapper in one of two ways: directly
 * from a PersistenceMapperProvider component, or from the EcoSpace's PersistenceMapper.
 * GetTypeSystemService checks the same two sources in the same order, so both calls agree on which
 * component supplies the model.
 */
using System;
using System.Windows.Forms;
using Eco.Exceptions;
using Eco.Handles;
using Eco.Handles.Design;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Persistence.Design
{
    public abstract class DBToolBase : EcoToolButtonBase
    {
        protected abstract string GetMessageCaption();
        protected abstract void DoExecute(ExecuteArgs executeArgs);

        /// <summary>
        /// Returns null instead of throwing when a provider's mapper is not a PersistenceMapperDb.
        /// On the EcoSpace path, silent suppresses the error messages but not the exception for a
        /// non-runnable model. The operation argument is used only to word the
        /// unsupported-operation message.
        /// </summary>
        protected static PersistenceMapperDb GetPersistenceMapper(ExecuteArgs executeArgs, string operation, bool
                                                                                                                silent)
        {
            if (executeArgs == null)
                throw new ArgumentNullException("executeArgs");
            if (executeArgs.Component is PersistenceMapperProvider)
            {
                PersistenceMapper mapper =
                    ((PersistenceMapperProvider)(executeArgs.Component)).PersistenceMapper;
                return mapper as PersistenceMapperDb;
            }
            return GetPersistenceMapperDb(executeArgs.EcoSpace, operation, GetTypeSystemService(executeArgs),
                                            silent);
        }

        protected static ITypeSystemService GetTypeSystemService(ExecuteArgs executeArgs)
        {
            if (executeArgs == null)
                throw new ArgumentNullException("executeArgs");
            if (executeArgs.Component is PersistenceMapperProvider)
            {
                return ((PersistenceMapperProvider)(executeArgs.Component)).GetTypeSystemService(true);
            }
            // With no provider component, the lookup is delegated to IdeHelper using the service
            // provider and type resolution service carried in the arguments.
            return IdeHelper.GetTypeSystemServiceForFirstClass(true, executeArgs.ServiceProvider,
                                                                executeArgs.TypeResolutionService, false);
        }

        private static PersistenceMapperDb GetPersistenceMapperDb(EcoSpace ecoSpace, string Operation, ITypeSystemService
                                                                                                                  tss, bool silent)
        {
            if (ecoSpace == null)
                throw new ArgumentNullException("ecoSpace");
            DefaultEcoSpace defaultEcoSpace = ecoSpace as DefaultEcoSpace;
            // An EcoSpace that is not a DefaultEcoSpace is treated the same as one without a
            // mapper: an optional message and a null result.
            if (defaultEcoSpace == null || defaultEcoSpace.PersistenceMapper == null)
            {
                if (!silent)
                    MessageHelper.AddErrorMessage(PersistenceStringRes.sPersistenceHandleCaption,
                                                PersistenceStringRes.sPersistenceHandleMissing);
                return null;
            }
            // This check runs only once a mapper is known to exist, so a missing mapper is
            // reported before model errors. The tss argument is dereferenced here and must not be
            // null.
            if(!tss.TypeSystem.IsRunnable)
                throw new InvalidOperationException(PersistenceStringRes.sModelError + tss.TypeSystem.NonRunnableReason);
            if (defaultEcoSpace.PersistenceMapper is PersistenceMapperDb)
            {
                return (PersistenceMapperDb)(defaultEcoSpace.PersistenceMapper);
            }
            // A PersistenceMapperSharer and any other non-database mapper get different error
            // texts, but both paths return null.
            if (!silent)
            {
                if (defaultEcoSpace.PersistenceMapper is PersistenceMapperSharer)
                    MessageHelper.AddErrorMessage(PersistenceStringRes.sPersistenceHandleCaption,
                                                    PersistenceStringRes.
                                                        sOperationMustBePerformedFromPersistenceMapperProvider);
                else
                    MessageHelper.AddErrorMessage(PersistenceStringRes.sPersistenceHandleCaption,
                                                PersistenceStringRes.sPersistenceHandleDoesNotSupportOperation(
                                                    Operation));
            }
            return null;
        }

        public override DesignerTypes GetDesignerTypes()
        {
            return DesignerTypes.EcoSpace | DesignerTypes.PersistenceMapperProvider;
        }

        public override void Execute(ExecuteArgs executeArgs)
        {
            if (executeArgs == null)
                throw new ArgumentNullException("executeArgs");
            try
            {
                DoExecute(executeArgs);
            }
            catch (Exception ex)
            {
                // The inner exception's message is appended on a new line, one level deep only.
                // For example, a wrapper with message A around an inner exception with message B
                // shows "A", a line break, then "B"; deeper inner exceptions are not shown.
                string msg = ex.Message;
                if (ex.InnerException != null)
                    msg = msg+"\r\n"+ex.InnerException.Message;
                MessageBox.Show(msg, GetMessageCaption(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                MessageHelper.AddErrorMessage(GetMessageCaption(), ex);
            }
        }
    }
}
