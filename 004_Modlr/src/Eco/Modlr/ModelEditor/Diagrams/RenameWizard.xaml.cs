/*
 * Shows a popup for renaming a model element and lists the expressions that refer to it. BringUp
 * puts a new wizard into one shared popup and calls Init, which loads the singleton
 * RenameOperation, fills in the names, drops earlier touched expressions, and adds one
 * RenameThouchedExpression per cross-reference user, with a text-based preview. When the view
 * model's Apply action fires, DoApply rebuilds the preview for entries that have a parsed OCL
 * node, using RenameVisitor. It then hands the whole operation to
 * ModlrLogicCrossRef.ApplyRenameOperation and closes the popup.
 */
using Eco.Handles;
using Eco.Ocl.Impl;
using Eco.ObjectRepresentation;
using Eco.Persistence;
using Eco.UmlRt;
using Modlr.Logic;
using TelmeVan;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Eco.Modlr.ModelEditor.Diagrams
{
    public partial class RenameWizard : UserControl
    {
        public RenameWizard()
        {
            InitializeComponent();
            ResourceDictionary rd = new ResourceDictionary();
            // The pack URI is built from this control's own assembly name, so the style dictionary
            // is loaded from the same assembly as the control.
            rd.Source = new Uri("pack://application:,,,/" + this.GetType().Assembly.FullName + ";component/EAInformationStyles.xaml", UriKind.RelativeOrAbsolute);
            this.Resources.MergedDictionaries.Add(rd);
        }
        /// <summary>
        /// One popup is shared by every wizard; each BringUp replaces its child, so only one rename
        /// wizard can be open at a time.
        /// </summary>
        static System.Windows.Controls.Primitives.Popup _popup;
        private TelmeVan.RenameOperation _RenameOperation;
        private ModelLayer.ModelElement _modelElementToRename;

        /// <summary>
        /// A null target places the popup at the mouse pointer; otherwise it opens to the right of
        /// the target. Init runs before IsOpen is set, so the wizard is filled before it is shown.
        /// </summary>
        public static void BringUp(FrameworkElement target, object asObject)
        {
            if (_popup == null)
                _popup = new System.Windows.Controls.Primitives.Popup();
            // With StaysOpen false, a click outside the popup closes it.
            _popup.StaysOpen = false;
            RenameWizard rw = new RenameWizard();
            _popup.Child = rw;
            rw.Init(asObject);
            _popup.PlacementTarget = target;
            if (target == null)
                _popup.Placement = System.Windows.Controls.Primitives.PlacementMode.MousePoint;
            else
                _popup.Placement = System.Windows.Controls.Primitives.PlacementMode.Right;
            _popup.IsOpen = true;
            _popup.StaysOpen = false;
        }

        private void Init(object asObject)
        {
            var space = GA.Singleton.GetCurrentEcoSpace();
            RenameOperationView.SetEcoSpace(space);
            // The same oclSingleton object is reused on every open, which is why the touched
            // expressions from an earlier rename are deleted below.
            _RenameOperation = space.Ocl.Evaluate("RenameOperation.oclSingleton").GetValue<RenameOperation>();
            this.RenameOperationView.RootObject = _RenameOperation;
            // Only the "Apply" action column is intercepted; turning off the standard
            // implementation means DoApply alone handles it.
            RenameOperationView.ViewModel.OnViewModelActionExecute += (s, e) =>
              {
                  if (e.ViewModelColumn.RuntimeName == "Apply")
                  {
                      DoApply();
                      e.ContinueWithStandardImplementation = false;
                  }
              };
            // The identity is resolved for any object, and the cross-reference lookup below uses
            // it even when the object is not a ModelElement.
            var usingobjId = ModlrLogic.ResolveToIdFromModelElement(asObject);//  Get as identity
            // Only a ModelElement sets the names; for other objects the singleton keeps whatever
            // names it already held.
            if (asObject is Eco.ModelLayer.ModelElement)
            {
                _modelElementToRename = asObject as Eco.ModelLayer.ModelElement;
                _RenameOperation.OriginalName = (asObject as Eco.ModelLayer.ModelElement).RuntimeName;
                // NewName starts equal to the current name, so the user edits from it.
                _RenameOperation.NewName = _RenameOperation.OriginalName;
                _RenameOperation.FormerName = _modelElementToRename.GetTaggedValue(Eco.UmlRt.EcoTaggedValues.FormerNames.Tag);
                _RenameOperation.UsingObjectId = usingobjId;
            }
            // ToArray takes a copy first, so deleting items does not change the collection being
            // iterated.
            foreach (var item in _RenameOperation.RenameThouchedExpression.ToArray())
            {
                item.AsIObject().Delete();
            }
            var theproviders = ModlrLogicCrossRef.GetCrossRefUsersFromIdEvenIfOldIndex(usingobjId);
            // With no users found, the list stays empty.
            if (theproviders != null)
                foreach (var item2 in theproviders)
                {
                    var ren = new RenameThouchedExpression(space);
                    _RenameOperation.RenameThouchedExpression.Add(ren);
                    // Every entry starts selected for applying.
                    ren.Apply = true;
                    ren.ExpressionType = item2.CrossrefUnderstoodExpression.ToString();
                    ren.OriginalExpression = item2.OriginalexpressionIfAvailable;
                    // This text-based preview is replaced in DoApply for any entry that has an OCL
                    // node.
                    ren.UpdatedExpression = UpdatedExprWithReplacer(item2.OriginalexpressionIfAvailable);
                    ren.Presentation = item2.MessageContext;
                    ren.UsingObjectId = item2.UsingObjectId;
                    // The parsed node is kept so DoApply can run RenameVisitor over it.
                    ren.TempOclNodeAccess = item2.NodeIfAvailable;
                }
        }

        /// <summary>
        /// Handles one occurrence of the original name per call, then recurses on the remaining
        /// text. For name "Foo" and "Foo.Bar+FooX", it returns "¤¤¤" with rest ".Bar+FooX". Next it
        /// returns ".Bar+Foo" unchanged with rest "X", because 'X' is not a separator. Then "X" has
        /// no match, so the result is "¤¤¤.Bar+FooX". Recursion depth grows with the number of
        /// occurrences.
        /// </summary>
        private string UpdatedExprWithReplacer(string originalexpressionIfAvailable)
        {
            int firstpos = originalexpressionIfAvailable.IndexOf(_RenameOperation.OriginalName);
            string first;
            string rest;
            UpdatedExprWithReplacerActualReplaceInPart(originalexpressionIfAvailable, firstpos, out first, out rest);
            if (String.IsNullOrEmpty(rest))
                return first;
            return first + UpdatedExprWithReplacer(rest);
        }

        /// <summary>
        /// Splits the text just after the first occurrence found at firstpos, so the rest resumes
        /// scanning past that match whether or not it was replaced.
        /// </summary>
        private void UpdatedExprWithReplacerActualReplaceInPart(string parttoworkon, int firstpos, out string first, out string rest)
        {
            // With no match, all the text goes into first and the empty rest ends the recursion in
            // the caller.
            if (firstpos == -1)
            {
                first = parttoworkon;
                rest = "";
            }
            else
            {
                // A match at the very start counts as having a valid boundary before it, just as a
                // match ending at the last character counts as bounded after it.
                bool before = (firstpos == 0);
                if (!before)
                {
                    char theSeparator = parttoworkon[firstpos - 1];
                    before = IsOkSeparator(theSeparator);
                }
                int after1 = firstpos + _RenameOperation.OriginalName.Length;
                bool after = (after1 == parttoworkon.Length);
                if (!after)
                {
                    char theSeparator = parttoworkon[after1];
                    after = IsOkSeparator(theSeparator);
                }
                // The name is swapped for the marker only when both sides are bounded, so a match
                // inside a longer identifier is left alone.
                if (before && after)
                {
                    first = parttoworkon.Substring(0, after1).Replace(_RenameOperation.OriginalName, "¤¤¤");
                    rest = parttoworkon.Substring(after1);
                }
                else
                {
                    first = parttoworkon.Substring(0, after1);
                    rest = parttoworkon.Substring(after1);
                }
            }
        }

        /// <summary>
        /// Characters that may sit next to a name: parentheses, dot, comma, space, line breaks, + -
        /// * /, &lt; &gt;, colon and equals. Any other character, letters and digits included,
        /// counts as part of a name.
        /// </summary>
        private static bool IsOkSeparator(char theSeparator)
        {
            bool separ = false;
            if (theSeparator == '(')
                separ = true;
            if (theSeparator == ')')
                separ = true;
            if (theSeparator == '.')
                separ = true;
            if (theSeparator == ',')
                separ = true;
            if (theSeparator == ' ')
                separ = true;
            if (theSeparator == '\n')
                separ = true;
            if (theSeparator == '\r')
                separ = true;
            if (theSeparator == '+')
                separ = true;
            if (theSeparator == '-')
                separ = true;
            if (theSeparator == '*')
                separ = true;
            if (theSeparator == '/')
                separ = true;
            if (theSeparator == '>')
                separ = true;
            if (theSeparator == '<')
                separ = true;
            if (theSeparator == ':')
                separ = true;
            if (theSeparator == '=')
                separ = true;
            return separ;
        }

        /// <summary>
        /// Rebuilds previews from the parsed OCL nodes before applying the rename. The popup closes
        /// only if ApplyRenameOperation succeeds; any exception is shown in a dialog and the popup
        /// stays open.
        /// </summary>
        private void DoApply()
        {
            try
            {
                foreach (var item in _RenameOperation.RenameThouchedExpression)
                {
                    // Entries without a parsed node keep the text preview made in Init.
                    if (item.TempOclNodeAccess != null)
                    {
                        // A new visitor is made for each expression, because it collects positions
                        // for one expression only.
                        var theV = new RenameVisitor(_RenameOperation.UsingObjectId, _RenameOperation.OriginalName, _RenameOperation.NewName, item.OriginalExpression);
                        item.TempOclNodeAccess.AcceptVisitor(theV);
                        item.UpdatedExpression = theV.UpdatedExpression;
                    }
                }
                ModlrLogicCrossRef.ApplyRenameOperation(_RenameOperation);
                _popup.IsOpen = false;
            }
            catch(Exception ex) 
            {
                ExceptionDialog.Show(ex);
            }
        }
    }

    /// <summary>
    /// Walks an OCL node tree and records the source position of each type, operation or member
    /// node whose metadata Id equals the given id. UpdatedExpression then writes the new name at
    /// those positions.
    /// </summary>
    internal class RenameVisitor : OclVisitor
    {
        private string _id;
        private string _originalName;
        private string _newName;
        private string _originalExpression;
        List<int> _listofpositions = new List<int>();
        public RenameVisitor(string id, string originalName, string newName, string originalExpression)
        {
            _id = id;
            _originalName = originalName;
            _newName = newName;
            _originalExpression = originalExpression;
        }
        /// <summary>
        /// Splices from the highest position down, so that each replacement leaves the positions
        /// still waiting to be replaced where they were. For "Foo.x + Foo.y" with positions 0 and 8
        /// and new name "Bar", position 8 gives "Foo.x + Bar.y", then position 0 gives "Bar.x +
        /// Bar.y".
        /// </summary>
        public string UpdatedExpression
        {
            get
            {
                _listofpositions.Sort();
                _listofpositions.Reverse();
                var curStr = _originalExpression;
                foreach (var item in _listofpositions)
                {
                    string first = "";
                    if (item > 0)
                        first = curStr.Substring(0, item);
                    first = first + _newName;
                    int v = item + _originalName.Length;
                    // When the match ends at the end of the string, nothing follows the new name.
                    if (curStr.Length > v)
                        first = first + curStr.Substring(v, curStr.Length - v);
                    curStr = first;
                }
                return curStr;
            }
        }
        /// <summary>
        /// This empty override records nothing and does not visit any children; the other empty
        /// literal and variable overrides below do the same.
        /// </summary>
        public override void VisitTBoldOclNode(OclNode N)
        {

        }

        /// <summary>
        /// A type node matches only when its classifier is an IClass with the target Id.
        /// </summary>
        public override void VisitTBoldOclTypeNode(OclTypeNode N)
        {
            if (N.ClassifierValue is IClass)
                if ((N.ClassifierValue as IClass).Id == _id)
                    Replace(N.Position);
        }

        private void Replace(int position)
        {
            _listofpositions.Add(position);
        }

        /// <summary>
        /// A list coercion records nothing itself and just passes the visit on to its child.
        /// </summary>
        public override void VisitTBoldOclListCoercion(OclListCoercion N)
        {
            N.Child.AcceptVisitor(this);
        }

        public override void VisitTBoldOclCollectionLiteral(TBoldOClCollectionLiteral N)
        {

        }

        /// <summary>
        /// The operation's own position is recorded when its method metadata matches, and then
        /// every argument is visited.
        /// </summary>
        public override void VisitTBoldOclOperation(OclOperation N)
        {
            if (N.Symbol is Eco.Ocl.Support.OclMethodBase)
                if ((N.Symbol as Eco.Ocl.Support.OclMethodBase).MemberMeta.Id == _id)
                    Replace(N.Position);
            for (int i = 0; i < N.Args.Count(); i++)
            {
                N.Args[i].AcceptVisitor(this);
            }
        }

        /// <summary>
        /// An iteration records no position of its own; only its loop variable and arguments are
        /// searched.
        /// </summary>
        public override void VisitTBoldOclIteration(TBoldOclIteration N)
        {
            N.LoopVar.AcceptVisitor(this);
            for (int i = 0; i < N.Args.Count(); i++)
            {
                N.Args[i].AcceptVisitor(this);
            }
        }

        /// <summary>
        /// The owning expression is visited before the member itself is checked.
        /// </summary>
        public override void VisitTBoldOclMember(TBoldOclMember N)
        {
            N.MemberOf.AcceptVisitor(this);
            if (N.MemberMeta.Id == _id)
                Replace(N.Position);
        }

        public override void VisitTBoldOclLiteral(TBoldOclLiteral N)
        {

        }

        public override void VisitTBoldOclStrLiteral(TBoldOclStrLiteral N)
        {

        }

        public override void VisitTBoldOclNumericLiteral(TBoldOclNumericLiteral N)
        {

        }

        public override void VisitTBoldOclNamedEnumLiteral(TBoldOclNamedEnumLiteral N)
        {

        }

        public override void VisitTBoldOclTypedEnumLiteral(TBoldOclTypedEnumLiteral N)
        {

        }

        public override void VisitTBoldOclIntLiteral(TBoldOclIntLiteral N)
        {

        }

        public override void VisitTBoldOclVariableReference(TBoldOclVariableReference N)
        {

        }

        /// <summary>
        /// Variable bindings are not descended into, so references inside them are not recorded.
        /// </summary>
        public override void VisitTBoldOclVariableBinding(OclVariableBinding N)
        {

        }

        public override void VisitTBoldOclDateLiteral(TBoldOclDateLiteral N)
        {

        }

        public override void VisitTBoldOclMomentLiteral(TBoldOclMomentLiteral N)
        {

        }

        public override void VisitTBoldOclTimeLiteral(TBoldOclTimeLiteral N)
        {

        }
    }
}
