/*
 * Extension methods that let the persistence, OCL-PS, action-language and OCL services accept an
 * IEcoObject where their own methods take an IObject root or a sequence of objects. Each method
 * converts its argument and forwards the call with nothing else changed. A single object becomes a
 * one-item sequence through ToEnumerable, and a root becomes its IObject. No state is kept, so the
 * methods can be called in any order.
 */
using Eco.ObjectRepresentation;
using Eco.Persistence;
using Eco.Services;

/// <summary>
/// This file contains various extension methods for selected services
///
/// Extension methods let you expose already existing functionality in a more consitent way.
/// 
/// Read more at http://msdn2.microsoft.com/en-us/library/bb383977.aspx
/// </summary>
namespace Eco.Services
{
    public static class PersistenceServiceExtensions
    {

        public static void UpdateDatabase(this IPersistenceService persistenceService, IEcoObject obj)
        {
            // A null obj reaches the service as an empty sequence, because ToEnumerable returns no
            // items for null.
            persistenceService.UpdateDatabaseWithList(obj.ToEnumerable());
        }

        public static void Unload(this IPersistenceService persistenceService, IEcoObject obj)
        {
            persistenceService.Unload(obj.ToEnumerable());
        }

        public static void DiscardChanges(this IPersistenceService persistenceService, IEcoObject obj)
        {
            persistenceService.DiscardChanges(obj.ToEnumerable());
        }
    }

    public static class IOclPsServiceExtensions
    {
        public static IObjectList Execute(this IOclPsService service, IEcoObject root, string expression)
        {
            // A null root is passed on as null rather than dereferenced, so these overloads accept
            // expressions that need no context object.
            var rootEl = (root == null ? null : root.AsIObject());
            return service.Execute(rootEl, expression);
        }

        public static IObjectList Execute(this IOclPsService service, string expression, IExternalVariableList variables)
        {
            // Only variables are given here, with no root. The values -1 and 0 for maxAnswers and
            // offset are the same ones the three-argument overload below passes.
            return service.Execute(null, variables, expression, -1, 0);
        }

        public static IObjectList Execute(this IOclPsService service, IEcoObject root, string expression, IExternalVariableList variables)
        {
            var rootEl = (root == null ? null : root.AsIObject());
            return service.Execute(rootEl, variables, expression, -1, 0);
        }

        /// <summary>
        /// maxAnswers and offset are forwarded as given, with no checks here.
        /// </summary>
        public static IObjectList Execute(this IOclPsService service, IEcoObject root, string expression, IExternalVariableList variables, int maxAnswers, int offset)
        {
            var rootEl = (root == null ? null : root.AsIObject());
            return service.Execute(rootEl, variables, expression, maxAnswers, offset);
        }
    }

    public static class IActionLanguageServiceExtensions
    {
        /// <summary>
        /// The same null-root rule as in the OCL-PS overloads applies to both the Execute and the
        /// Evaluate forms.
        /// </summary>
        public static void Execute(this IActionLanguageService service, IEcoObject root, string expression)
        {
            var rootEl =(root == null ? null : root.AsIObject());
            service.Execute(rootEl, expression);
        }

        public static void Execute(this IActionLanguageService service, IEcoObject root, string expression, IExternalVariableList variableList)
        {
            var rootEl = (root == null ? null : root.AsIObject());
            service.Execute(rootEl, expression, variableList);
        }

        public static IElement Evaluate(this IActionLanguageService service, IEcoObject root, string expression)
        {
            var rootEl = (root == null ? null : root.AsIObject());
            return service.Evaluate(rootEl, expression);
        }

        /// <summary>
        /// Evaluate returns the service's IElement result, whereas Execute returns nothing.
        /// </summary>
        public static IElement Evaluate(this IActionLanguageService service, IEcoObject root, string expression, IExternalVariableList variableList)
        {
            var rootEl = (root == null ? null : root.AsIObject());
            return service.Evaluate(rootEl, expression, variableList);
        }
    }

    public static class IOclServiceExtensions
    {
        /// <summary>
        /// The OCL overloads convert the root in the same way and return the service's IElement.
        /// </summary>
        public static IElement Evaluate(this IOclService service, IEcoObject root, string expression)
        {
            var rootEl = (root == null ? null : root.AsIObject());
            return service.Evaluate(rootEl, expression);
        }

        public static IElement Evaluate(this IOclService service, IEcoObject root, string expression, IExternalVariableList variables)
        {
            var rootEl = (root == null ? null : root.AsIObject());
            return service.Evaluate(rootEl, expression, variables);
        }
    }
}
