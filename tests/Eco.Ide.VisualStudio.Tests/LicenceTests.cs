using Eco.Licensing;
using Modlr.App;
using Xunit;

namespace Eco.Ide.VisualStudio.Tests
{
    public class LicenceTests
    {
        /// <summary>The About form's "enter licence" goes to the licence check, which finds no licence here.</summary>
        [Fact]
        public void EnteringALicenceLeavesTheEditorUnlicensed()
        {
            NaggerLogic.EnterLicense();
            Assert.False(LicenseHandler.IsFullyLicensed);
            Assert.Equal(string.Empty, LicenseHandler.Key);
        }
    }
}
