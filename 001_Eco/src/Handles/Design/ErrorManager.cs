/*
 * Runs the registered form validators over the active designer and shows the results in the
 * context form. Constructing an instance subscribes OnChange to the context controller's events.
 * Relevant events either clear the old error nodes or call ValidateHost. ValidateHost passes every
 * component of the active designer's container to every validator, and all findings go into one
 * FormValidationReport. CreateNodeStructure then sorts the report's incidents into error, warning
 * and hint branches, removes the empty branches and gives the resulting tree to the form under the
 * Form context.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Collections.Generic;
using System.Windows.Forms;
using Eco.Ide;

namespace Eco.Handles.Design
{
    /// <summary>
    /// Observe and dispatch all messages
    /// </summary>
    public class ErrorManager
    {
        /// <summary>
        /// ErrorManager instance
        /// </summary>
        public ErrorManager()
        {
            ContextController.Instance.ContextEvent += OnChange;
        }

        private void OnChange(object sender, ChangeEventArgs e)
        {
            // OnChange continues only when at least one of these five bits is set, so a pure
            // SelectionChanged event leaves the error tree as it is.
            if ((e.DispatchedEvents & (DispatchEvent.ComponentChanged | DispatchEvent.ComponentAdded | DispatchEvent.ComponentRemoved | DispatchEvent.DesignerChanged | DispatchEvent.ProjectRecompiled)) == 0)
                return;

            // Turning validation off in the options, or having no host, removes all
            // ErrorContextNode entries from the Form context so stale incidents do not stay
            // visible.
            if (!EcoIdeOptions.ContextValidation() || e.Host == null)
            {
                e.Form.ClearInfo(Context.Form, typeof(ErrorContextNode));
            }

            else
            {
                // Handle the message to the current host.
                ValidateHost(e);
            }
        }


        private ErrorContextNode EnsuredMessageNode(TreeNodeCollection nodes, Type bitmapProvider, String text)
        {

            // Look for the node.
            foreach (TreeNode node in nodes)
            {
                // A node is reused when its text matches exactly. If that node is not an
                // ErrorContextNode, the as cast returns null.
                if (node.Text.Equals(text))
                {
                    return node as ErrorContextNode;
                }
            }

            // Not there - create it!
            ErrorContextNode returnNode = new ErrorContextNode(text, bitmapProvider);
            returnNode.Text = text;
            nodes.Add(returnNode);
            return returnNode;
        }


        private void RemoveEmptyNode(TreeNodeCollection nodes, TreeNode node, bool addCount)
        {
            // An empty branch is removed. A non-empty one can have its child count added to its
            // text, for example a header with three incidents gets " (3)" appended.
            if (node.Nodes.Count == 0)
                nodes.Remove(node);
            else if (addCount)
                node.Text = string.Format("{0} ({1})", node.Text, node.Nodes.Count);
        }

        private ErrorContextNode CreateNodeStructure(FormValidationReport report)
        {
            // The unnamed root is only a container. Its children are the nodes that carry the
            // validation content.
            ErrorContextNode errorContextNodeRoot = new ErrorContextNode(string.Empty, null);
            ErrorContextNode errorContextNodeIncidents = new ErrorContextNode(DesignStringRes.FormValidation, typeof(FormValidationNode));
            errorContextNodeRoot.Nodes.Add(errorContextNodeIncidents);

            ErrorContextNode errorContextNodeErrorIncidents = EnsuredMessageNode(errorContextNodeIncidents.Nodes, typeof(ErrorNode), DesignStringRes.ValidationError);
            ErrorContextNode errorContextNodeWarningIncidents = EnsuredMessageNode(errorContextNodeIncidents.Nodes, typeof(WarningNode), DesignStringRes.ValidationWarning);
            ErrorContextNode errorContextNodeHintIncidents = EnsuredMessageNode(errorContextNodeIncidents.Nodes, typeof(HintNode), DesignStringRes.ValidationHint);
            // The values 4, 5 and 6 give the errors, warnings and hints branches their own
            // ascending SortOrder values.
            errorContextNodeErrorIncidents.SortOrder = 4;
            errorContextNodeWarningIncidents.SortOrder = 5;
            errorContextNodeHintIncidents.SortOrder = 6;

            // An incident whose severity is not Warning, Error or Hint is not added to any branch.
            foreach (FormValidationIncident incident in report.Incidents)
            {
                if (incident.Severity == Severity.Warning)
                    errorContextNodeWarningIncidents.Nodes.Add(new ErrorContextNode(incident));
                else if (incident.Severity == Severity.Error)
                    errorContextNodeErrorIncidents.Nodes.Add(new ErrorContextNode(incident));
                else if (incident.Severity == Severity.Hint)
                    errorContextNodeHintIncidents.Nodes.Add(new ErrorContextNode(incident));
            }

            // The three severity branches are checked first, so the "form validation" parent is
            // removed only if all of them were removed. The parent gets no count suffix.
            RemoveEmptyNode(errorContextNodeIncidents.Nodes, errorContextNodeErrorIncidents, true);
            RemoveEmptyNode(errorContextNodeIncidents.Nodes, errorContextNodeWarningIncidents, true);
            RemoveEmptyNode(errorContextNodeIncidents.Nodes, errorContextNodeHintIncidents, true);
            RemoveEmptyNode(errorContextNodeRoot.Nodes, errorContextNodeIncidents, false);

            return errorContextNodeRoot;
        }

        private void ValidateHost(ChangeEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException("e");

            // The host is taken from IDesignerEventService.ActiveDesigner, not from e.Host.
            IDesignerHost iDesignerHost = null;
            IDesignerEventService iDesignerEventService = Eco.Ide.EcoIdeIntegration.GetService(typeof(IDesignerEventService)) as IDesignerEventService;
            if (iDesignerEventService != null)
                iDesignerHost = iDesignerEventService.ActiveDesigner;

            // If any link in this chain is missing, the method returns without updating the form,
            // so the previous error nodes stay in place.
            if (iDesignerHost == null ||
                iDesignerHost.RootComponent == null ||
                iDesignerHost.RootComponent.Site == null ||
                iDesignerHost.RootComponent.Site.Container == null)
                return;

            ComponentCollection components = iDesignerHost.RootComponent.Site.Container.Components;
            if (components == null)
                return;

            FormValidationReport report = new FormValidationReport();

            // Each validator gets new arguments for each component, but every call writes to the
            // same report.
            for (int index = 0; index <= components.Count - 1; index++)
            {
                IComponent component = components[index];
                foreach (IFormValidator validator in FormValidator.Registry)
                {
                    FormValidatorArgs args = new FormValidatorArgs(iDesignerHost.RootComponentClassName, component, components, report);

                    // A validator that throws is ignored, and the loop moves on to the next
                    // validator and component.
                    try
                    {
                        validator.ValidateComponent(args);
                    }

                    catch
                    {
                    }
                }
            }

            DesignerData designerData = new DesignerData(iDesignerHost);
            // The tree is added even when the report has no incidents, in which case the root has
            // no children.
            e.Form.AddRootNodes(Context.Form, CreateNodeStructure(report));
        }
    }
}
