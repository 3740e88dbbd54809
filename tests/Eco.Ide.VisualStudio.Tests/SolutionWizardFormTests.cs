using System.Windows.Forms;
using Eco.VsWizards;
using Xunit;

namespace Eco.Ide.VisualStudio.Tests
{
    public class SolutionWizardFormTests
    {
        /// <summary>
        /// EcoSolutionWizard gives each UI project a name suffix (.WinForm, .WPF, .Asp) only when the
        /// form counts more than one chosen UI target.
        /// </summary>
        [Fact]
        public void UITargetCountCountsTheChosenUIProjects()
        {
            using (var form = new SolutionWizardForm("cs"))
            {
                Assert.Equal(1, form.UITargetCount);
                ((CheckBox)form.Controls.Find("chkWPFApp", true)[0]).Checked = true;
                ((CheckBox)form.Controls.Find("chkASP", true)[0]).Checked = true;
                Assert.Equal(3, form.UITargetCount);
                ((CheckBox)form.Controls.Find("chkWinform", true)[0]).Checked = false;
                Assert.Equal(2, form.UITargetCount);
                Assert.False(form.UseWinform);
            }
        }
    }
}
