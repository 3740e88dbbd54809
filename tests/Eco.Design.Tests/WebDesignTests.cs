/*
 * Builds a plain Page in code with an EcoSpaceManager for DemoEcoSpace and an EcoDataSource over
 * Person. It checks default column creation and the validator added by web registration. The
 * registration test changes static registries and removes what it added, so the counts other code
 * sees stay as they were.
 */
using System.ComponentModel.Design;
using System.Linq;
using System.Web.UI;
using Eco.Handles.Design;
using Eco.Web.Design;
using Eco.Web.UI.WebControls;
using ObjectSpaceDemo;
using Xunit;

namespace Eco.Design.Tests
{
  /// <summary>The WebForms designers (049) on a page with an EcoSpaceManager and an EcoDataSource.</summary>
  public class WebDesignTests
  {
    static EcoDataSource PersonsOnAPage(string expression)
    {
      var page = new Page();
      var manager = new EcoSpaceManager { ID = "esm", EcoSpaceTypeName = typeof(DemoEcoSpace).FullName };
      // The data source finds its manager through EcoSpaceManagerID, which must equal the
      // manager's ID "esm"; both are added to the same page.
      var persons = new EcoDataSource { ID = "edsPersons", EcoSpaceManagerID = "esm", Expression = expression };
      page.Controls.Add(manager);
      page.Controls.Add(persons);
      return persons;
    }

    /// <summary>
    /// What EcoDataSourceDesigner's "Create default columns" verb runs. (The designer itself cannot be
    /// made under Mono: its base, System.Web.UI.Design.DataSourceDesigner, throws NotImplementedException
    /// from its constructor.)
    /// </summary>
    [Fact]
    public void CreateDefaultColumnsFillsTheColumnsFromTheExpressionsType()
    {
      var persons = PersonsOnAPage("Person.allInstances");
      System.Action verb = persons.CreateDefaultColumns;
      verb.Invoke();
      var names = persons.Columns.Cast<AbstractColumn>().Select(c => c.Name).ToList();
      Assert.Contains("Name", names);
      Assert.Contains("FavouriteColour", names);
      // A second run must not add the columns again, so the count stays the same.
      verb.Invoke();
      Assert.Equal(names.Count, persons.Columns.Count);
    }

    [Fact]
    public void RegistrationAddsTheAspValidatorThatChecksTheColumns()
    {
      // Counts are taken first because the registries are static and may already hold entries;
      // only the growth by one is asserted.
      int validators = FormValidator.Registry.Count;
      int creators = CreatorManager.CreatorHandlerList.Count;
      Eco.Web.Design.Registration.IDERegister();
      var validator = Assert.IsType<AspValidator>(FormValidator.Registry.Last());
      Assert.Equal(validators + 1, FormValidator.Registry.Count);
      Assert.IsType<AllInstancesWebWidgetsCreatorHandler>(CreatorManager.CreatorHandlerList.Last());
      Assert.Equal(creators + 1, CreatorManager.CreatorHandlerList.Count);
      // The added entries are removed again; the validator is kept in a local for the check below.
      FormValidator.Registry.RemoveAt(FormValidator.Registry.Count - 1);
      CreatorManager.CreatorHandlerList.RemoveAt(CreatorManager.CreatorHandlerList.Count - 1);

      var persons = PersonsOnAPage("Person.allInstances");
      // self.Nme names no member of Person, so the validator must report one Error that mentions
      // it.
      persons.Columns.Add(new OclColumn { Name = "Broken", Expression = "self.Nme" });
      var report = new FormValidationReport();
      validator.ValidateComponent(new FormValidatorArgs("Default", persons, null, report));
      var incident = Assert.Single(report.Incidents);
      Assert.Equal(Severity.Error, incident.Severity);
      Assert.Contains("Nme", incident.Message);
    }
  }
}
