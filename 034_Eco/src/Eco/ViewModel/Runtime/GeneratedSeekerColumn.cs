/*
 * Plain data holder with seven auto-properties and no validation, so unset strings stay null and
 * unset flags stay false.
 */
namespace Eco.ViewModel.Runtime
{
	public class GeneratedSeekerColumn
	{
		public string Header { get; set; }
		public string Expression { get; set; }
		public string AttributeToSearch { get; set; }
		public string ExpressionLeadingUpToExpression { get; set; }
		public bool IsAttribute { get; set; }
		public bool SearchWithBiggerSmaller { get; set; }
		public bool IsSearchable { get; set; }
	}
}
