/*
 * Registers three named actions on the global Modlr action list, one each for methods, attributes
 * and classes, all bound to F12 with no modifier. The shared handler takes the class of the
 * selected model element, or the owning class of a selected feature. It then finds files in the
 * solution by the class's runtime name and walks their code models for that class. Finally it
 * opens the file at the matching member, or falls back to the class itself.
 */
using Eco.ModelLayer;
using Eco.NamedActions;
using Eco.ObjectRepresentation;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.Shell;
using Modlr.Logic;
using System;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Input;

namespace Eco.Modlr.IdeIntegration
{
    class NavigateToCode
    {
        /// <summary>
        /// The package is kept to fetch the DTE service when an action runs.
        /// </summary>
        RalleVex.ModlrVS3.ModlrVS3Package package;

        public NavigateToCode(RalleVex.ModlrVS3.ModlrVS3Package p)
        {
            package = p;

            // The three actions differ only in the first argument and caption and share one
            // handler, which works out from the target object's type what to navigate to.
            var nac1 = new NamedObjectAction("Method", "", "Navigate to method code", A_NavigateToCode, "", NamedActionHandle.ActionType.SHOW, "10", Key.F12, ModifierKeys.None);
            var nac2 = new NamedObjectAction("Attribute", "", "Navigate to attribute code", A_NavigateToCode, "", NamedActionHandle.ActionType.SHOW, "10", Key.F12, ModifierKeys.None);
            var nac3 = new NamedObjectAction("Class", "", "Navigate to class code", A_NavigateToCode, "", NamedActionHandle.ActionType.SHOW, "10", Key.F12, ModifierKeys.None);
            global::Modlr.Logic.GA.Singleton.Nac.Add(nac1);
            global::Modlr.Logic.GA.Singleton.Nac.Add(nac2);
            global::Modlr.Logic.GA.Singleton.Nac.Add(nac3);
        }

        private void A_NavigateToCode(NamedObjectAction nac)
        {
            ThreadHelper.ThrowIfNotOnUIThread("A_NavigateToCode");
            // The handler does nothing while InitPass is set.
            if (nac.InitPass) return;
            // When the target is a Class, it is used directly, and the feature stays null. When it
            // is a Feature, its Owner is used as the class. Any other target ends the action.
            Feature f = nac.ObjectToPerformActionOn.AsObject as Feature;
            Class c = nac.ObjectToPerformActionOn.AsObject as Class;
            if (c == null && f != null) c = f.Owner as Class;
            if (c == null) return;

            EnvDTE._DTE myDte = package.GetService<EnvDTE._DTE>();
            // Files are searched across the whole solution by the class's runtime name, so several
            // partial-class files can match.
            var projectItems = Eco.Modlr.VisualStudioSupport.ProjectFileFinder.LocateFiles(c.RuntimeName, myDte.Solution);
            CodeClass cc = null;
            ProjectItem oldpi = null;
            foreach (ProjectItem pi in projectItems)
            {
                if (f == null && pi.FileNames[0].Contains(".eco."))
                    continue; //do not use modlredit.cs for classes

                // Items without a FileCodeModel2 are skipped.
                FileCodeModel2 fcm = pi.FileCodeModel as FileCodeModel2;

                if (fcm == null) continue;
                // Only top-level namespaces and their direct class children are searched, so a
                // class declared outside a namespace or nested in another class is not found.
                foreach (CodeElement element in fcm.CodeElements)
                    if (element.Kind == vsCMElement.vsCMElementNamespace)
                    {
                        var cns = element as CodeNamespace;
                        foreach (CodeElement children in cns.Children)
                        {   // run by each children
                            if (children.Kind == vsCMElement.vsCMElementClass && children.Name == c.RuntimeName)
                            {
                                // The most recent matching class and its file are kept as a
                                // fallback in case no member matches.
                                cc = children as CodeClass;
                                oldpi = pi;

                                foreach (CodeElement child in cc.Children)
                                {
                                    //If we are just to load the class
                                    if (f == null || child.Name == f.RuntimeName)
                                    {
                                        // Only functions carry an id, read from their attributes.
                                        // Properties and other members keep "", which matches by
                                        // name alone.
                                        string id = "";
                                        if (child is CodeFunction)
                                            id = RalleVex.ModlrVS3.MethodHandler.GetId((child as CodeFunction).Attributes);

                                        // Among overloads with the same name, this picks the one
                                        // whose id equals the feature's id. For example, of two
                                        // Save methods with ids A and B, a feature with id B skips
                                        // the first and opens the second.
                                        if ((f == null || string.IsNullOrEmpty(id) || f.id== id))
                                        {
                                            ShowAndPositionInCode(f, pi, cc, child);
                                            return; //do not process further element matches
                                        }
                                    }
                                }
                            }
                        }
                    }
            }
            // Reached when no member matched. With a feature this only opens the file, because
            // ShowAndPositionInCode finds no point to show. With no feature it goes to the class
            // start.
            if (cc != null)
                ShowAndPositionInCode(f, oldpi, cc, null);
        }

        /// <summary>
        /// Opens the file in code view and scrolls to the member when it is a function or property.
        /// When no member is given, it scrolls to the class start, but only if no feature was asked
        /// for.
        /// </summary>
        private static void ShowAndPositionInCode(Feature feature, ProjectItem pi, CodeClass c, CodeElement classElement)
        {
            ThreadHelper.ThrowIfNotOnUIThread("ShowAndPositionInCode");
            EnvDTE.Window w = pi.Open(EnvDTE.Constants.vsViewKindCode);
            TextPoint codePointToShow = null;
            if (classElement is CodeFunction)
                codePointToShow = (classElement as CodeFunction).GetStartPoint(vsCMPart.vsCMPartWholeWithAttributes);
            else
            if (classElement is CodeProperty)
                codePointToShow = (classElement as CodeProperty).GetStartPoint(vsCMPart.vsCMPartWholeWithAttributes);
            else
            {   //no codeelement+ focused on Class-> GotoStart of Class
                // A feature that was requested but not found leaves the caret where it is rather
                // than jumping to the class.
                if (feature == null && c != null)
                    codePointToShow = c.GetStartPoint(vsCMPart.vsCMPartWholeWithAttributes);
            }

            if (codePointToShow != null)
            {
                // The point is first centered in the pane, then the caret is moved to its line
                // through the document's selection.
                codePointToShow.TryToShow(EnvDTE.vsPaneShowHow.vsPaneShowCentered, 0);
                EnvDTE.TextSelection s = (EnvDTE.TextSelection)w.Document.Selection;
                s.GotoLine(codePointToShow.Line, false);
            }
        }
    }
}
