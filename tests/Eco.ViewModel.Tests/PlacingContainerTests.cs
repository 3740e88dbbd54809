/*
 * Loads a view model definition from inline XML, registers it as PcView, builds a runtime view for
 * a new Person, and checks what comes through: the placing-container tree, the columns assigned to
 * containers, and the splitter positions. TOP is the root column container with one row child,
 * FIELDS, and the Name column is placed in FIELDS by idref. The Cars column nests CarN, whose own
 * ROW container is marked as a list-view level through the Cars column's ListView tagged value.
 */
using System.Linq;
using Eco.ViewModel.Runtime;
using ObjectSpaceDemo;
using Xunit;

namespace Eco.ViewModel.Tests
{
  // The flex layout the WPF and web renderers build from: the placing containers of a .spans definition.
  public class PlacingContainerTests
  {
    [Fact]
    public void PlacingContainersAndSplittersAreReadFromTheDefinition()
    {
      var es = new DemoEcoSpace();
      es.Active = true;
      ViewModelDefinitionsInApplication.Init(es);
      string xml = "<Span Name='PcView' id='PcView'><Class><Class Name='Person' /></Class><OwnedColumns>" +
        "<Column Name='Name' id='c1' Expression='self.Name'><PlacingContainer><PlacingContainer idref='FIELDS' /></PlacingContainer></Column>" +
        "<Column Name='Cars' id='c2' Expression='self.Cars'><ReferedNesting><Nesting Name='CarN' idref='n1' /></ReferedNesting>" +
        "<TaggedValue><TaggedValue Tag='ListView' Value='True' /></TaggedValue></Column>" +
        "</OwnedColumns><Nesting><Nesting Name='CarN' id='n1'><OwnedColumns><Column Name='Plate' id='c3' Expression='self.Plate' /></OwnedColumns>" +
        "<PlacingContainer><PlacingContainer id='ROW' Type='Row' /></PlacingContainer></Nesting></Nesting>" +
        "<PlacingContainer><PlacingContainer id='TOP' Type='Column' HideOverflow='True'><ChildContainers>" +
        "<PlacingContainer id='FIELDS' Type='Row' Wrap='True' Grow='2' MinSize='10' SelfAlign='Center' StyleDesign='Blue' HideInDesign='True' VisibleExpression='self.Cars->notEmpty' />" +
        "</ChildContainers></PlacingContainer></PlacingContainer>" +
        "<ColumnSplitterPosition><SplitterPosition Pos='3' /></ColumnSplitterPosition></Span>";
      // Registered against DemoEcoSpace, so CreateFromViewModel below finds it by the name PcView.
      ViewModelDefinitionsInApplication.InjectViewModelWithName("PcView", ViewModelRTCreator.LoadFromXmlString(xml), typeof(DemoEcoSpace));

      VMClass view = ViewModelHelper.CreateFromViewModel("PcView", es, new Person(es), false);
      ViewModel.Runtime.ViewModel vm = view.ViewModelClass.ViewModel;

      PlacingContainerRuntime top = vm.RootViewModelClass.PlacingContainer;
      Assert.False(top.IsRow);
      Assert.True(top.HideOverflow);
      PlacingContainerRuntime fields = Assert.Single(top.ChildContainers);
      // Wrap and HideInDesign come from the XML's True attributes, and IsRow from Type='Row'.
      Assert.True(fields.IsRow && fields.Wrap && fields.HideInDesign);
      // Grow and MinSize are parsed from their attribute strings into numbers.
      Assert.Equal(2, fields.Grow);
      Assert.Equal(10, fields.MinSize);
      Assert.Equal("Center", fields.SelfAlign);
      Assert.Equal("Blue", fields.StyleDesign);
      ViewModelColumn name = vm.RootViewModelClass.Columns.Single(c => c.Name == "Name");
      // The idref in the Name column resolves to the same runtime object as TOP's child, not to a
      // copy.
      Assert.Same(fields, name.PlacingContainer);
      Assert.Contains(name, fields.Columns);
      // the container's visible expression is a hidden column of its class that the renderers bind to
      Assert.True(vm.RootViewModelClass.Columns.Single(c => c.RuntimeName == fields.NameForVisibleColumn).NotVisible);
      // The new Person has no cars, so the notEmpty expression evaluates to false.
      Assert.Equal(false, view.Value(fields.NameForVisibleColumn));
      ViewModelClass cars = vm.AllViewModelClasses.Values.Single(c => c.ModelName == "CarN");
      Assert.True(cars.PlacingContainer.IsListViewBuilderLevel);
      Assert.True(cars.IsListViewCreator());
      // The single Pos attribute becomes a one-element list.
      Assert.Equal(new[] { 3 }, vm.SplitterPosColumns);
    }
  }
}
