using System;
using Eco.ViewModel.Runtime;

namespace ObjectSpaceDemo
{
  /// <summary>
  /// A view model over a Person (PersonView.spans, embedded in this assembly): its rows, a value
  /// written back, an action run and the whole view as JSON.
  /// </summary>
  static class ViewModelDemo
  {
    public static void Run()
    {
      var space = new DemoEcoSpace();
      space.Active = true;
      ViewModelDefinitionsInApplication.Init(space);
      var cid = new Person(space) { Name = "Cid" };
      new Car(space) { Plate = "VM 1" }.Owner = cid;

      VMClass vm = ViewModelHelper.CreateFromViewModel("PersonView", space, cid, false);
      Console.WriteLine("== view model PersonView");
      Console.WriteLine("  Name={0} CarCount={1}", vm.Value("Name"), vm.Value("CarCount"));
      foreach (VMClass row in vm.GetManyAssociation("Cars"))
        Console.WriteLine("  Cars row: Plate={0}", row.Value("Plate"));
      vm.GetAttribute("Name").Value = "Cid Campeador";
      Console.WriteLine("  written through the view model: person is now {0}", cid.Name);
      vm.ExecuteNamedAction("AddCar");
      Console.WriteLine("  after action AddCar: {0} rows, CarCount={1}", vm.GetManyAssociation("Cars").Count, vm.Value("CarCount"));
      Console.WriteLine("  as JSON: {0}", JsonHierarchyImportExport.JsonHierarchyStringFromViewModelAndRootObject("PersonView", cid, space, true).Replace(Environment.NewLine, " "));
    }
  }
}
