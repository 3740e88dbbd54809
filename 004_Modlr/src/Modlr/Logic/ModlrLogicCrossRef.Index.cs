using System.Collections.Generic;
using Eco.ModelLayer;
using Eco.Ocl.Impl;
using Eco.UmlRt;
using TelmeVan;

namespace Modlr.Logic
{
    public static partial class ModlrLogicCrossRef
    {
        /// <summary>
        /// Records one user of model elements: a CrossRefUser for the using object (its owning
        /// class and view model noted), put in the registry, and indexed under the id of every
        /// classifier, member, allInstances type, span variable type and role it uses, under each
        /// former name and instance-of base type name, and a constant style reference under
        /// "&lt;style&gt;_STYLEREF". With addToChangerIndex the using object is indexed under its own id too.
        /// </summary>
        private static void AddToCrossRefIndex(CrossrefGroupingTypeEnum groupingType, string groupingName, object usingObject,
            string messageContext, object context, List<IClassifier> classifiers, List<IFeature> members, List<IClassifier> allInstances,
            List<IClassifier> spanVariables, HashSet<IClassifier> classifiersUsed, CrossrefUnderstoodExpressionEnum crossrefUnderstoodExpression,
            string originalexpression, OclNode node, HashSet<string> formerNames, List<IStructuralFeature> rolesUsed,
            HashSet<string> baseTypesForInstanceOfExpression, bool addToChangerIndex)
        {
            var cru = new CrossRefUser
            {
                MessageContext = messageContext,
                Context = context,
                UsingObjectId = ModlrLogic.ResolveToIdFromModelElement(usingObject),
                GroupingName = groupingName,
                GroupingType = groupingType,
                CrossrefUnderstoodExpression = crossrefUnderstoodExpression,
                OriginalexpressionIfAvailable = originalexpression,
                NodeIfAvailable = node,
                UsesList = new HashSet<string>()
            };
            Class cls;
            if (IsObjectClassOwnedGetClass(usingObject, out cls))
                cru.OwningClassId = ModlrLogic.ResolveToIdFromModelElement(cls);
            Span span;
            if (IsObjectSpanOwnedGetSpan(usingObject, out span))
                cru.OwningSpanId = ModlrLogic.ResolveToIdFromModelElement(span);
            AddToCrossRefRegistry(cru);

            var ids = new HashSet<string>();
            foreach (var c in classifiers) ids.Add(IdOf(c));
            foreach (var c in allInstances) ids.Add(IdOf(c));
            foreach (var c in spanVariables) ids.Add(IdOf(c));
            foreach (var c in classifiersUsed) ids.Add(IdOf(c));
            foreach (var m in members) ids.Add(m.Id);
            foreach (var r in rolesUsed) ids.Add(r.Id);
            ids.UnionWith(formerNames);
            ids.UnionWith(baseTypesForInstanceOfExpression);
            if (crossrefUnderstoodExpression == CrossrefUnderstoodExpressionEnum.ViewModelColumn_StyleRefConstant && !string.IsNullOrEmpty(originalexpression))
                ids.Add(originalexpression + "_STYLEREF");
            if (addToChangerIndex)
                ids.Add(cru.UsingObjectId);
            foreach (var id in ids)
                if (!string.IsNullOrEmpty(id))
                    AddToCrossRefIndexSingleLine(id, cru);
        }

        private static string IdOf(IClassifier c)
        {
            return c is IClass ? (c as IClass).Id : c.Name;
        }
    }
}
