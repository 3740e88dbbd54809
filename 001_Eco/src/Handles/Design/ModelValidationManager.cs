/*
 * Rebuilds the model validation tree in the form's global context after each project recompile.
 * When the IDE option for validation nodes is off, it clears error nodes instead. Validation takes
 * the active Eco project's first type that carries EcoSpaceAttribute and builds a type service
 * from it. It then either turns type-system errors into error incidents or runs the validator
 * plugins. Incidents are grouped under error, warning and hint nodes, which show a count in their
 * labels and are removed when empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;

using Eco.ModelValidation;
using Eco.Ide;
using Eco.UmlCodeAttributes;
using Eco.UmlRt;
using Eco.Services;
using Eco.Persistence.Configuration;
using Eco.Handles;

using System.Windows.Forms;


namespace Eco.Handles.Design
{
	public class ModelValidationManager : ErrorManager
	{
		public ModelValidationManager()
		{
			// Subscription happens in the constructor and is not removed here, so each instance
			// reacts to every context event.
			ContextController.Instance.ContextEvent += new ChangeEventHandler(OnChange);
		}

		private void OnChange(object sender, ChangeEventArgs e)
		{
			// Every other dispatched event is ignored; only a recompile triggers this handler.
			if((e.DispatchedEvents & DispatchEvent.ProjectRecompiled) == 0)
				return;
			
			if(!EcoIdeOptions.ModelValidationNodes())
			{
				e.Form.ClearInfo(Context.Global, typeof(ErrorContextNode));
			}
			else
				ValidateModel(e);
		}

		/// <summary>
		/// An existing child with exactly the same text is reused, and null is returned if that
		/// child is not a ModelValidationContextNode. Otherwise a new node is created and appended.
		/// </summary>
		private ModelValidationContextNode EnsuredMessageNode(System.Windows.Forms.TreeNodeCollection nodes, Type bitmapHolder, string text)
		{
			foreach(System.Windows.Forms.TreeNode node in nodes)
			{
				if(node.Text.Equals(text))
					return node as ModelValidationContextNode;
			}

			ModelValidationContextNode severityNode = new ModelValidationContextNode(text, bitmapHolder);
			severityNode.Text = text;
			nodes.Add(severityNode);

			return severityNode;
		}

		/// <summary>
		/// Example: a severity node with 3 children gets " (3)" appended. The group node is passed
		/// addCount false, so it never gets a count.
		/// </summary>
		private void RemoveEmptyNode(System.Windows.Forms.TreeNodeCollection nodes, System.Windows.Forms.TreeNode node, bool addCount)
		{
			if(node.Nodes.Count == 0)
				nodes.Remove(node);
			else if(addCount)
				node.Text = node.Text + " (" + node.Nodes.Count.ToString() + ")";
		}

		/// <summary>
		/// The root is an unlabelled container whose single child groups the three severity nodes.
		/// That child and its nodes are created fresh on every call.
		/// </summary>
		private ModelValidationContextNode CreateNodeStructure(ValidationReport report)
		{
			ModelValidationContextNode root = new ModelValidationContextNode(string.Empty, null);
			
			ModelValidationContextNode modelValidationNode = new ModelValidationContextNode(new ModelValidationNode(), DesignStringRes.ModelValidation);
			root.Nodes.Add(modelValidationNode);

			ModelValidationContextNode errorNode = EnsuredMessageNode(modelValidationNode.Nodes, typeof(ErrorNode), DesignStringRes.ValidationError);
			ModelValidationContextNode warningNode = EnsuredMessageNode(modelValidationNode.Nodes, typeof(WarningNode), DesignStringRes.ValidationWarning);
			ModelValidationContextNode hintNode = EnsuredMessageNode(modelValidationNode.Nodes, typeof(HintNode), DesignStringRes.ValidationHint);

			errorNode.SortOrder = 4;
			warningNode.SortOrder = 5;
			hintNode.SortOrder = 6;

			// Incidents with any other severity are dropped.
			foreach(ModelValidationIncident incident in report.Incidents)
			{
				if(incident.Severity == Severity.Warning)
					warningNode.Nodes.Add(new ModelValidationContextNode(incident));
				else if(incident.Severity == Severity.Error)
					errorNode.Nodes.Add(new ModelValidationContextNode(incident));
				else if(incident.Severity == Severity.Hint)
					hintNode.Nodes.Add(new ModelValidationContextNode(incident));
			}

			RemoveEmptyNode(modelValidationNode.Nodes, errorNode, true);
			RemoveEmptyNode(modelValidationNode.Nodes, warningNode, true);
			RemoveEmptyNode(modelValidationNode.Nodes, hintNode, true);
			// This runs after the severity nodes are pruned, so the group node disappears when all
			// three were empty.
			RemoveEmptyNode(root.Nodes, modelValidationNode, false);
			
			return root;
		}

		class Filter : Eco.Ide.ITypeFilter
		{
			public bool Accept(Type type)
			{
				return Attribute.GetCustomAttribute(type, typeof(EcoSpaceAttribute)) != null;
			}
		}

		/// <summary>
		/// Returns null when there is no active project, the project is not an Eco project, or no
		/// type passes the filter. When several types match, only the first is used.
		/// </summary>
		private Eco.Services.ITypeSystemService GetDefaultTypeSystemService()
		{
			IIdeService ide = (IIdeService)EcoIdeIntegration.GetService(typeof(IIdeService));
			IIdeProject actP = ide.GetActiveProject();

			if(actP != null && actP.IsEcoProject)
			{
				IList<Type> types = actP.GetFilteredTypes(new Filter());
				if(types.Count > 0)
				{
				    return DefaultEcoSpace.MakeTypeService(types[0]);
                }
			}

			return null;
		}

        private void ValidateModel(ChangeEventArgs e)
		{
			if(e == null)
				throw new ArgumentNullException("e");

			Eco.Services.ITypeSystemService typeSystemService = GetDefaultTypeSystemService();
			if(typeSystemService == null)
				return;

		    IEcoTypeSystem ts = typeSystemService.TypeSystem;

            ValidationReport report = null;

			// A type system that cannot run is reported through its error strings, each becoming
			// an error incident with no owner, and the plugins are not run.
			if(!ts.IsRunnable)
			{
				report = new ValidationReport();
				foreach(string error in ts.Errors)
					report.Incidents.Add(new ModelValidationIncident(null, Severity.Error, error));
			}
			else
			{
				ValidatorPluginsValidator validator = new ValidatorPluginsValidator(typeSystemService.StaticEcoServices, null);
				validator.Validate();
				report = validator.Report;
			}

			// The tree is added even with no incidents; in that case the root has no children.
			e.Form.AddRootNodes(Context.Global, CreateNodeStructure(report));
		}
	}
}
