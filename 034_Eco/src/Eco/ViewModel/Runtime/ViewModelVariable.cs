using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.ViewModel.Runtime
{
	/// <summary>
	/// A variable the view model declares (SpanVariable): its name, type and current element.
	/// </summary>
	public class ViewModelVariable
	{
		private readonly ViewModel _vm;

		internal ViewModelVariable(ViewModel vm, string name, IClassifier type)
		{
			_vm = vm;
			Name = name;
			Type = type;
		}

		public string Name { get; private set; }
		public IClassifier Type { get; private set; }

		public IElement Element
		{
			get { return _vm.GetOclVariableValueFromName(Name); }
		}
	}
}
