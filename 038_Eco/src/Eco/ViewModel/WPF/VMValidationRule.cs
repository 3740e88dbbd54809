/*
 * A WPF validation rule that looks up a named validation in the view model and reports its message
 * when the check fails. It runs on committed values and also when the binding target updates.
 */
using System.Windows.Controls;
using System.Globalization;
using System.ComponentModel;
using Eco.ViewModel.Runtime;

namespace Eco.ViewModel.WPF {
  public class VMValidationRule : ValidationRule {
    public VMValidationRule() {
      ValidationStep = ValidationStep.CommittedValue;
      ValidatesOnTargetUpdated = true;
    }
    public ViewModelContent VM { get; set; }
    public string Rule { get; set; }
    public override ValidationResult Validate(object value, CultureInfo cultureInfo) {
      // Inside the designer the rule always reports valid.
      if (VM != null) if (DesignerProperties.GetIsInDesignMode(VM)) return new ValidationResult(true, null);
        // A null VM or an unknown rule name counts as valid. Only a failed Check produces an
        // error.
        if (VM != null)
          if (VM.ViewModel.ViewModelValidations.ContainsKey(Rule)) {
            var ok = VM.ViewModel.ViewModelValidations[Rule].Check();
            if (!ok) return new ValidationResult(false, VM.ViewModel.ViewModelValidations[Rule].Message);
          }
        return new ValidationResult(true, null);
    }
  }
}
