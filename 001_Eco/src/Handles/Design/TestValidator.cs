/*
 * Minimal IFormValidator that adds an info entry naming itself to the report for every component
 * it is asked to validate.
 */
namespace Eco.Handles.Design
{
	using System.ComponentModel.Design;
	using System.Windows.Forms.Design;
	using System.Windows.Forms;
	
	using Eco.Ide;
	using WinForm = Eco.WinForm;
	using Handles = Eco.Handles;
	using Services = Eco.Services;
	
	
	public class TestValidator : IFormValidator
	{
		public void ValidateComponent(FormValidatorArgs args)
		{
			args.Report.AddInfo(this,"TestValidator invoked");
		}
	}
}
