using System;
using System.Collections.Generic;
using System.Linq;
using EcoSpace = Eco.Handles.EcoSpace;
using Eco.Services;
using TelmeVan;

namespace Eco.Modlr.ModelEditor.Logic
{
    /// <summary>
    /// The rules behind the actions panel of the view-model editor: which actions a span or nesting
    /// can show, which of them have an opt-out entry there, and opting out or in. An entry means
    /// "opted out" while the span is in the default mode and "opted in" when
    /// ActionsAreOptInNotOptOut is set.
    /// </summary>
    public class ActionOptOutLogic
    {
        private EcoSpace _es;

        public ActionOptOutLogic(EcoSpace es)
        {
            _es = es;
        }

        /// <summary>The span the panel shows; the context menu scopes new actions to it.</summary>
        public Span CurrentSpan { get; private set; }

        public void SetCurrentSpan(Span span)
        {
            CurrentSpan = span;
        }

        public void FreeAndNil()
        {
            CurrentSpan = null;
            _es = null;
        }

        /// <summary>A nesting lists actions when it is a list (or always shows them) and no grid cell picks from it.</summary>
        public static bool ShouldNestingShowActions(Nesting n)
        {
            return n.ShouldNestingShowActions();
        }

        /// <summary>
        /// The class actions on the level's class or a superclass (drag actions left out) and the
        /// context actions of the owning span that are not restricted to another level.
        /// </summary>
        public List<AbstractAction> SelectActionsForOneViewModelClass(SpanNestingBase spanOrNesting, IList<ClassAction> classactions, IList<ContextAction> contextactions)
        {
            var res = new List<AbstractAction>();
            var cls = spanOrNesting.ClassDerived;
            if (cls != null)
            {
                var classes = cls.AllSuperClassesAndSelf;
                res.AddRange(classactions.Where(ca => !ca.IsDragAction && ca.ClassToPerformActionOn != null && classes.Contains(ca.ClassToPerformActionOn)));
            }
            var owningSpan = spanOrNesting.OwningSpan;
            res.AddRange(contextactions.Where(ca => ca.ViewModelContext != null && ca.ViewModelContext == owningSpan && (ca.OnlyInThis == null || ca.OnlyInThis == spanOrNesting)));
            return res;
        }

        /// <summary>Orders by menu group, divider group and name, so a menu group's actions come together.</summary>
        public void SortSelectedActions(List<AbstractAction> actions)
        {
            actions.Sort((a, b) => string.CompareOrdinal(a.EffectiveSortOrder, b.EffectiveSortOrder));
        }

        /// <summary>The opt-out entries of the given actions on this span or nesting, by action.</summary>
        public Dictionary<AbstractAction, OptOutAction> GetOptOutDictionaryForActions(SpanNestingBase spanOrNesting, IList<AbstractAction> actions)
        {
            var res = new Dictionary<AbstractAction, OptOutAction>();
            foreach (var a in actions)
            {
                var entry = a.OptOutAction.FirstOrDefault(o => o.SpanNestingBase == spanOrNesting);
                if (entry != null && !res.ContainsKey(a))
                    res.Add(a, entry);
            }
            return res;
        }

        /// <summary>
        /// Opts the action out of (optOut true) or into the span or the nesting, whichever is given,
        /// through the action's own model operations, which read the span's mode; then calls onDone.
        /// </summary>
        public void ActOnOptOutAction(Span span, Nesting nesting, AbstractAction action, bool optOut, Action onDone)
        {
            SpanNestingBase nb = (SpanNestingBase)span ?? nesting;
            if (nb == null || action == null)
                return;
            if (optOut)
                action.OptOutForNestingBase(nb);
            else
                action.OptInForNestingBase(nb);
            onDone?.Invoke();
        }

        /// <summary>
        /// Switches the current span between default opt-out and default opt-in and turns every
        /// level's entries over, so the same actions stay shown.
        /// </summary>
        public void ConvertSpanAsOptInOrOptOut()
        {
            var span = CurrentSpan;
            if (span == null || _es == null)
                return;
            var classactions = _es.GetExtentService().AllInstances<ClassAction>();
            var contextactions = _es.GetExtentService().AllInstances<ContextAction>();
            var levels = new List<SpanNestingBase> { span };
            levels.AddRange(span.Nesting.Where(ShouldNestingShowActions));
            foreach (var level in levels)
            {
                var actions = SelectActionsForOneViewModelClass(level, classactions, contextactions);
                var entries = GetOptOutDictionaryForActions(level, actions);
                foreach (var a in actions.Distinct())
                {
                    OptOutAction entry;
                    if (entries.TryGetValue(a, out entry))
                        entry.AsIObject().Delete();
                    else if (level is Span)
                        new OptOutActionInSpan(_es) { Span = (Span)level, AbstractAction = a };
                    else
                        new OptOutActionInNesting(_es) { Nesting = (Nesting)level, AbstractAction = a };
                }
            }
            span.ActionsAreOptInNotOptOut = !span.ActionsAreOptInNotOptOut;
        }
    }
}
