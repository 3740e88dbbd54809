/*
 * Loads two class actions on Person from an XML string, together with an access group whose
 * visible expression can never be true, and checks what the actions runtime makes of them. Both
 * actions must be registered, Rename must be offered for the PersonView view model class, and the
 * group must hide Secret. Rename must also come out enabled for a live Person.
 */
using System.Collections.Generic;
using System.Linq;
using Eco.Actions.Runtime;
using Eco.ViewModel.Runtime;
using ObjectSpaceDemo;
using Xunit;

namespace Eco.ViewModel.Tests
{
  public class ActionsTests
  {
    /// <summary>
    /// These attributes are spliced into each ClassAction, so both actions carry the same full
    /// attribute set and differ only in Name, Id and ExecuteExpression.
    /// </summary>
    private const string Common = "ShortcutKeyModifierWindows='false' ShortcutKey='' Presentation='&lt;Name&gt;' EnableExpression='' DividerGroupTagSortKey='' ShortcutKeyModifierControl='false' ShortcutKeyModifierAlt='false' ShortcutKeyModifierShift='false' ViewModelRootObjectExpression='' SubMenuGroup='' DividerGroupTag='' SubMenuGroupSortKey='' ViewModelIsModal='false' ViewModelExecuteExpressionAfterModalOk='' ExecuteFrameworkRuntimeAction='None'";

    /// <summary>
    /// Nobody refers to a2 (Secret) by idref and has VisibleExpression '1 = 2', which is always
    /// false, so Secret should be hidden while Rename, which is in no group, stays visible.
    /// </summary>
    private static readonly string ActionsXml =
      "<allactions>" +
      "<ClassAction Name='Rename' Id='a1' ExecuteExpression=\"self.Name := 'Renamed'\" " + Common + "><ClassToPerformActionOn><Class Name='Person' idref='Person'/></ClassToPerformActionOn></ClassAction>" +
      "<ClassAction Name='Secret' Id='a2' ExecuteExpression=\"self.Name := 'Secret'\" " + Common + "><ClassToPerformActionOn><Class Name='Person' idref='Person'/></ClassToPerformActionOn></ClassAction>" +
      "<AccessGroup Name='Nobody' Id='g1' EnableExpression='' VisibleExpression='1 = 2'><AbstractActions><ClassAction idref='a2'/></AbstractActions></AccessGroup>" +
      "</allactions>";

    [Fact]
    public void ActionsFromXmlOfferedForTheViewModelClassAndAccessGroupsHideThem()
    {
      var es = new DemoEcoSpace();
      es.Active = true;
      // Definitions are set up for the live space first; the actions XML and the runtime are then
      // both keyed by the type DemoEcoSpace.
      ViewModelDefinitionsInApplication.Init(es);
      ViewModelDefinitionsInApplication.ExternalLoadOfActions(typeof(DemoEcoSpace), ActionsXml);
      ActionsRuntime ar = ViewModelDefinitionsInApplication.GetActionsRuntime(typeof(DemoEcoSpace));
      // Only the two ClassAction elements count here, not the AccessGroup element.
      Assert.Equal(2, ar.ClassActions.Count);

      var ann = new Person(es) { Name = "Ann" };
      VMClass vmc = ViewModelHelper.CreateFromViewModel("PersonView", es, ann, false);
      List<AbstractActionRuntime> buttonsOnly;
      var actions = ar.GetActionsBasedOnViewModelClass(vmc.ViewModelClass, ann, out buttonsOnly);
      Assert.Contains(actions, a => a.ModelName == "Rename");

      AbstractActionRuntime rename = actions.First(a => a.ModelName == "Rename");
      // Secret is taken from ClassActions rather than from the offered list, so the assertions
      // below do not depend on whether it was offered.
      AbstractActionRuntime secret = ar.ClassActions.First(a => a.ModelName == "Secret");
      Assert.True(rename.VisibleDueToAccessGroups(es));
      Assert.False(secret.VisibleDueToAccessGroups(es));

      bool visible;
      // Only Enable's return value is asserted; EnableExpression is empty for both actions, and
      // the visible out value is not checked.
      Assert.True(rename.Enable(es, ann, vmc.ViewModelClass.ViewModel, out visible));
    }
  }
}
