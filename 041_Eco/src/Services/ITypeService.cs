/*
 * Declares a COM-visible contract that takes an expression string and a context classifier. From
 * these it returns the expression's type, feature, model feature, read-only flag, parse trees or
 * expanded text. Most queries come in pairs, one with an IExternalVariableList and one without,
 * and every query carries a reRaise flag. Operations can be installed and listed, and a separate
 * call clears cached expressions.
 */
using System;
using System.Text;
using Eco.DataRepresentation;

namespace Eco.Services
{
	using UmlRt;
	using Eco.ObjectRepresentation;
	using Eco.Ocl.Support;
	using Persistence;
    using System.Runtime.InteropServices;

    [Guid("621D7076-EB41-40A9-9D82-D7B42E1B122E")]
    [ComVisible(true)]
	public interface ITypeService
	{
		IClassifier ExpressionType(string expression, IClassifier context, bool reRaise);
		IClassifier ExpressionType(string expression, IClassifier context, bool reRaise, IExternalVariableList variableList);
		IFeature ExpressionFeatureInfo(string expression, IClassifier context, bool reRaise);
		/// <summary>
		/// Unlike the other variable-list overloads, this one takes variableList before reRaise, so
		/// positional calls must follow this order.
		/// </summary>
		IFeature ExpressionFeatureInfo(string expression, IClassifier context, IExternalVariableList variableList, bool reRaise);
		IStructuralFeature ExpressionModelInfo(string expression, IClassifier context, bool reRaise);
		IStructuralFeature ExpressionModelInfo(string expression, IClassifier context, bool reRaise, IExternalVariableList variableList);
		bool ExpressionIsReadOnly(string expression, IClassifier context, bool reRaise);
		bool ExpressionIsReadOnly(string expression, IClassifier context, bool reRaise, IExternalVariableList variableList);
		IOclOperation[] InstalledOclOperations { get; }
		void InstallOperation(IOclOperation operation);
		void ClearCachedExpressions();
		object ExpressionParseTree(string expression, IClassifier context, bool reRaise, IExternalVariableList variableList);
		string ExpandDerivationsInExpression(string expression, IClassifier context, bool reRaise, IExternalVariableList variableList);
		object ExpressionSyntacticParseTree(string expression, IClassifier context, bool reRaise, IExternalVariableList variableList);
		StringBuilder GetOCLUsageReport();
		/// <summary>
		/// Returns the expanded expression and also hands back a second string through the out
		/// parameter orderexpression.
		/// </summary>
		string ExpandDerivationsInExpressionExtractOrderBy(string expression, IClassifier context, bool reRaise, IExternalVariableList variableList, out string orderexpression);
	}
}
