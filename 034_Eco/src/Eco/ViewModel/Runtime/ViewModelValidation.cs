using System.Collections.Generic;
using Eco.ObjectRepresentation;
using Eco.Services;

namespace Eco.ViewModel.Runtime
{
	/// <summary>
	/// A validation rule of a view model: an OCL expression that holds while the data is valid,
	/// and the message shown when it does not.
	/// </summary>
	public class ViewModelValidation
	{
		private readonly ViewModel _vm;

		internal ViewModelValidation(ViewModel vm, string name, string expression, string message)
		{
			_vm = vm;
			Name = name;
			Expression = expression;
			Message = message;
		}

		public string Name { get; private set; }
		public string Expression { get; private set; }
		public string Message { get; private set; }
		/// <summary>The columns the rule validates, by runtime name.</summary>
		public Dictionary<string, ViewModelColumn> ColumnsThatUseThisValidation { get; } = new Dictionary<string, ViewModelColumn>();

		/// <summary>
		/// True when the rule is broken: its expression, evaluated on the view model's root with
		/// its variables, is not true.
		/// </summary>
		public bool Check()
		{
			if (string.IsNullOrEmpty(Expression) || _vm.EcoServiceProvider == null)
				return false;
			IElement res = EcoServiceHelper.GetOclService(_vm.EcoServiceProvider).Evaluate(_vm.GetElement(), Expression, _vm.GetIExternalVariableList());
			return !(res != null && res.AsObject is bool && (bool)res.AsObject);
		}
	}
}
