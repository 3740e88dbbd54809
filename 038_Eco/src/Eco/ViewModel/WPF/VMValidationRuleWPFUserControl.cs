using System.ComponentModel;
using System.Globalization;
using System.Windows.Controls;

namespace Eco.ViewModel.WPF
{
    /// <summary>
    /// VMValidationRule for the controls ViewModelImplementorWPF builds: the rule is looked up in
    /// the running view model itself, and its message shown while it is broken (Check). A Rule
    /// name that has no entry in ViewModelValidations always passes.
    /// </summary>
    public class VMValidationRuleWPFUserControl : ValidationRule
    {
        public VMValidationRuleWPFUserControl()
        {
            ValidationStep = ValidationStep.CommittedValue;
            ValidatesOnTargetUpdated = true;
        }

        public Runtime.ViewModel VM { get; set; }
        public string Rule { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (VM != null && !VM.IsCleanedForFree && VM.ViewModelValidations.ContainsKey(Rule) && VM.ViewModelValidations[Rule].Check())
                return new ValidationResult(false, VM.ViewModelValidations[Rule].Message);
            return new ValidationResult(true, null);
        }
    }
}
