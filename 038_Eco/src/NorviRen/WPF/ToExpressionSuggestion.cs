/*
 * Searches for navigation paths from a start class to a target class through navigable association
 * ends, and offers them as menu items. FindToResultsAndAddAsMenuItems first checks reachability in
 * both directions and stops with a message when no class is reachable from both ends. Otherwise it
 * expands paths round by round: AddWaysFromToAvoidPriors creates a ToExpressionHolder for each new
 * path and stores it in _currentToExpressionContext under its dotted text. A path that arrives at
 * the target becomes a clickable item; any other path is flagged LookFurther and extended in the
 * next round. Each holder links through Parent to the path's first step, which is how the code
 * rebuilds text, measures depth and avoids revisiting classes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Controls;
using Eco.UmlRt;
using System.Windows.Media;

namespace NorviRen.WPF
{
    /// <summary>
    /// One step of a path: the end it follows, the class it departs from, and the step before it.
    /// </summary>
    public class ToExpressionHolder
    {
        public bool LookFurther { get; internal set; }
        internal IAssociationEnd AssociationEndLeadingHere  { get; set; }
        internal IClass Class { get; set; }
        
        internal ToExpressionHolder Parent { get; set; }

        /// <summary>
        /// Counts Parent links above this step: a first step gives 0, a third step gives 2.
        /// </summary>
        internal int StepsFromTarget()
        {
            if (Parent == null)
                return 0;
            return Parent.StepsFromTarget() + 1;
        }
        /// <summary>
        /// Builds the text from the first step down, each name with a leading dot, e.g. ".a.b.c".
        /// </summary>
        public string GetExpression()
        {
            if (Parent == null)
                return "."+AssociationEndLeadingHere.Name;
            return Parent.GetExpression()+"."+AssociationEndLeadingHere.Name;
        }
        internal void AddExpressionPresentationToSP(StackPanel spHolder, Func<IModelElement,string> functionToGetTooltip)
        {
            var multitext = "";
            // The target class name is shown only if the end name does not already contain it,
            // ignoring case. For example, end "orders" of class Order gives "[*]", and single end
            // "buyer" of class Person gives "[1 Person]".
            if (!AssociationEndLeadingHere.Name.ToLower().Contains(AssociationEndLeadingHere.Class_.Name.ToLower()))
                multitext = " " + AssociationEndLeadingHere.Class_.Name;
            if (AssociationEndLeadingHere.Multiplicity.IsSingle)
                multitext = "[1" + multitext + "]";
            else
                multitext = "[*" + multitext + "]";
            var tbDot=new TextBlock() { Text = "."};
            var tbName = new TextBlock() { Text = AssociationEndLeadingHere.Name };
            tbName.ToolTip = functionToGetTooltip(AssociationEndLeadingHere);
            // Derived ends are shown pink; otherwise non-persistent ends are grey.
            if (AssociationEndLeadingHere.IsDerived)
                tbName.Background = new SolidColorBrush(System.Windows.Media.Colors.Pink);
            else
            if (!AssociationEndLeadingHere.Persistent)
                tbName.Background = new SolidColorBrush(System.Windows.Media.Colors.LightGray);
            
            var tbMulti = new TextBlock() { Text = multitext, ToolTip = functionToGetTooltip(AssociationEndLeadingHere.Class_) };

            // Ancestors add their blocks first, so the panel reads from start to end.
            if (Parent != null)
                Parent.AddExpressionPresentationToSP(spHolder, functionToGetTooltip);

            spHolder.Children.Add(tbDot);
            spHolder.Children.Add(tbName);
            spHolder.Children.Add(tbMulti);
        }
        /// <summary>
        /// Compares c with the departure class of this step and of every step above it.
        /// </summary>
        internal bool IsThisClassAlreadyVisitedInThisNav(IClass c)
        {
            if (Class == c)
                return true;
            else if (Parent != null)
            {
                return Parent.IsThisClassAlreadyVisitedInThisNav(c);
            }
            return false;
        }
    }
    public class ToExpressionSuggestionCreator
    {
        /// <summary>
        /// Keys are path texts; the map is replaced on every search that passes the reachability
        /// check, and it is shared across rounds.
        /// </summary>
        Dictionary<string, ToExpressionHolder> _currentToExpressionContext;
        public void FindToResultsAndAddAsMenuItems(IClass c, MenuItem miToAddTo,IClass targetclass,Func<IModelElement, string> functionToGetTooltip,Action<ToExpressionHolder> doOnClick)
        {
            var _1Website = new HashSet<IClass>();
            var _2website = new HashSet<IClass>();

            // Forward, classes reachable from c, stopping at classes that conform to the target;
            // backward, the same from the target with c as the stop. A path needs at least one
            // class in both sets.
            BuildClassList4NavsAway(c, targetclass,_1Website, 0);
            BuildClassList4NavsAway(targetclass,c, _2website, 0);

            var hsInterChanged=new HashSet<IClass>();
            foreach (var class1 in _1Website.ToArray())
            {
                if (_2website.Contains(class1))
                    hsInterChanged.Add(class1);
            }

            if (hsInterChanged.Count==0)
            {
                miToAddTo.Items.Add(new MenuItem() { Header = "Could not find any reasonable nav..." });
                return;
            }
            _currentToExpressionContext = new Dictionary<string, ToExpressionHolder>();
            AddWaysFromToAvoidPriors(c, targetclass, miToAddTo,null, functionToGetTooltip,doOnClick);
            
            // Each round clears the LookFurther flags and extends the paths that have fewer than
            // 10 Parent links. The loop ends after a round that extends nothing, once more than
            // 100000 paths are stored, or once the menu has more than 20 items. The limits are
            // checked only at the start of a round, so a round can exceed them.
            var looped = true;
            while (looped)
            {
                if (_currentToExpressionContext.Count > 100000)
                {
                    var lbl = "";
                    foreach (var i in hsInterChanged)
                        lbl += " " + i.Name;
                    miToAddTo.Items.Add(new MenuItem() { Header = "Hard to find...More than 100 000 routes searched, we know there are routes via: " + lbl });
                    return;
                }
                if (miToAddTo.Items.Count > 20)
                    return;//to many results

                looped = false;
                // Holders are collected first because extending paths adds entries to the
                // dictionary being enumerated.
                var cast = new List<ToExpressionHolder>();
                foreach (var exp in _currentToExpressionContext.Values)
                {
                    if (exp.LookFurther)
                    {
                        exp.LookFurther = false;
                        if (exp.StepsFromTarget()<10)
                        {
                            looped = true;
                            cast.Add(exp);
                        }
                    }
                }
                foreach (var exp in cast)
                {
                        // The path continues from the class that owns the opposite end, which is
                        // the class this step arrives at.
                        AddWaysFromToAvoidPriors(exp.AssociationEndLeadingHere.OppositeEnd.Owner as IClass, targetclass, 
                            miToAddTo, exp, functionToGetTooltip,doOnClick);
                }
            }
        }
        /// <summary>
        /// Depth-first walk that records each class once. Classes with InternalIndex 0 are neither
        /// recorded nor followed, classes conforming to the target are recorded but not followed,
        /// and nothing is followed beyond level 4.
        /// </summary>
        private void BuildClassList4NavsAway(IClass c, IClass targetclass, HashSet<IClass> classesSeen, int level)
        {
            if (classesSeen.Contains(c))
                return;
            if (c.InternalIndex == 0)
                return;
            
            classesSeen.Add(c);
            if (c.ConformsTo(targetclass))
                return;
            if (level > 4)
                return;

            foreach (var o in c.AllStructuralFeatures)
                if (o is IAssociationEnd && (o as IAssociationEnd).IsNavigable && (o as IAssociationEnd).OppositeEnd != null)
                {
                    var nextClass = (o as IAssociationEnd).OppositeEnd.Owner as IClass;

                    BuildClassList4NavsAway(nextClass,targetclass, classesSeen, level + 1);
                }
        }
        
        public void AddWaysFromToAvoidPriors(IClass c, IClassifier targetclass, MenuItem miToAddTo, ToExpressionHolder rootExpressionHolder, 
            Func<IModelElement, string> functionToGetTooltip,Action<ToExpressionHolder> doOnClick)
        {
            // The first call has no parent path, so c is neither checked for InternalIndex 0 nor
            // for a repeat.
            if (rootExpressionHolder != null)
                if (rootExpressionHolder.IsThisClassAlreadyVisitedInThisNav(c) || c.InternalIndex == 0)
                    return;

            var l_expHolderToRecurse = new List<ToExpressionHolder>();

            foreach (var o in c.AllStructuralFeatures)
                if (o is IAssociationEnd && (o as IAssociationEnd).IsNavigable && (o as IAssociationEnd).OppositeEnd != null )
                {
                    var nextClass = (o as IAssociationEnd).OppositeEnd.Owner as IClass;
                    var goneToClass = (o as IAssociationEnd).Name;
                    // First-step keys have no leading dot, while deeper keys start with one
                    // because GetExpression adds it.
                    if (rootExpressionHolder != null)
                        goneToClass = rootExpressionHolder.GetExpression() + "." + goneToClass;

                    // Only the first path that produces a given text is kept.
                    if (!_currentToExpressionContext.ContainsKey(goneToClass))
                    {
                        var expressionHolder = new ToExpressionHolder();
                        expressionHolder.AssociationEndLeadingHere = o as IAssociationEnd;
                        expressionHolder.Class = c;
                        expressionHolder.Parent = rootExpressionHolder;
                        
                        _currentToExpressionContext.Add(goneToClass, expressionHolder);

                        // Counts as reaching the target when the next class is the target, or when
                        // looking the next class up by name in the target's SuperTypes returns
                        // that same class.
                        if (nextClass == targetclass || (nextClass.InternalIndex != 0 && targetclass.SuperTypes.GetItemByName(nextClass.Name) == nextClass))
                        {
                            var sp=new StackPanel() { Orientation = System.Windows.Controls.Orientation.Horizontal};
                            expressionHolder.AddExpressionPresentationToSP(sp, functionToGetTooltip);
                            var n = new MenuItem { Header = sp,Tag=expressionHolder};
                            miToAddTo.Items.Add(n);
                            expressionHolder.LookFurther = false;
                            // The handler captures this step's holder, so clicking the item passes
                            // the whole path to doOnClick.
                            n.Click += (s, e) => { doOnClick(expressionHolder); };
                        }
                        else
                        {
                            // Not a match yet, so the path is flagged to be extended in the next
                            // round of the loop.
                            expressionHolder.LookFurther = true;
                            l_expHolderToRecurse.Add(expressionHolder);
                        }
                    }

                }
        }
    }
}
