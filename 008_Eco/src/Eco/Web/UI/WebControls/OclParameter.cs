/*
 * An ASP.NET data source Parameter whose value is the result of an OCL expression. The expression
 * is evaluated against the EcoSpace of the owning EcoDataSource, using that data source's
 * OclVariablesForOclParameters as the variables, and the same inputs can also yield its static
 * type.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Eco.Web.UI.WebControls
{
	public class OclParameter : Parameter
	{
		public OclParameter()
		{
		}
		protected OclParameter(OclParameter original)
			: base(original)
		{
			// Copies Expression so that a clone evaluates the same OCL as the original.
			Expression = original.Expression;
		}

		protected override Parameter Clone()
		{
			return new OclParameter(this);
		}

		public string Expression { get; set; }

		protected override object SaveViewState()
		{
			// Before the base class saves view state, any stored parameter value that does not
			// implement ISerializable is removed from it.
			var viewStateValue = ViewState["ParameterValue"];
			if (!(viewStateValue is System.Runtime.Serialization.ISerializable))
				ViewState.Remove("ParameterValue");
			return base.SaveViewState();
		}

		protected override object Evaluate(System.Web.HttpContext context, Control control)
		{
			var ds = control as EcoDataSource;
			var os = Eco.Services.EcoServiceHelper.GetOclService(ds.EcoSpaceManager.EcoSpace);
			var vfs = Eco.Services.EcoServiceHelper.GetVariableFactoryService(ds.EcoSpaceManager.EcoSpace);

			ObjectRepresentation.IExternalVariableList variables = ds.OclVariablesForOclParameters;

			var result = os.Evaluate(Expression, variables);
			// A null evaluation result maps to null; any other result is unwrapped through
			// AsObject.
			if (result != null)
				return result.AsObject;
			else
				return null;
		}

		internal UmlRt.IClassifier GetStaticType(EcoDataSource datasource)
		{
			var ds = datasource;
			var os = Eco.Services.EcoServiceHelper.GetOclService(ds.EcoSpaceManager.EcoSpace);
			var vfs = Eco.Services.EcoServiceHelper.GetVariableFactoryService(ds.EcoSpaceManager.EcoSpace);

			ObjectRepresentation.IExternalVariableList variables = ds.OclVariablesForOclParameters;

			// Asks the OCL service for the expression's type without evaluating it, using the same
			// variable list that Evaluate uses.
			var result = os.ExpressionType(Expression, null, false, variables);
			return result;
		}
	}
}
