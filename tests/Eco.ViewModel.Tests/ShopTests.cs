/*
 * Runs view-model features against the ShopEcoSpace model: named actions, an open-document report,
 * hand-written and generated seekers, UI translation with JSON export, LINQ queries and a
 * server-side job. NewSpace activates a space, optionally over a SQLite mapper, and initialises
 * its view model definitions. SQLiteFile creates a throwaway database seeded by AddOrders, and the
 * persistence tests repeat their assertions in memory and over its Mapper. Seeker tests set search
 * variables, run SearchLogic or the Search action, and read the rows back from vSeekerResult.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Eco.Linq;
using Eco.ObjectRepresentation;
using Eco.Persistence;
using Eco.Services;
using Eco.ViewModel.Runtime;
using Eco.ViewModel.Tests.Shop;
using NorviRen.NorviRenServer;
using NorviRen.Translation;
using Xunit;

namespace Eco.ViewModel.Tests
{
  /// <summary>
  /// The view-model jobs on a user's own model (Shop, Order, OrderLine, OrderStatus, the Sys*
  /// translation classes) with its own embedded OrderView.spans, OrderSeeker.spans and Shop.actions.
  /// </summary>
  public class ShopTests
  {
    /// <summary>
    /// Init runs after activation on every new space, so each space can find the definitions.
    /// Without a mapper the space has no database.
    /// </summary>
    private static ShopEcoSpace NewSpace(PersistenceMapper mapper = null)
    {
      var es = new ShopEcoSpace();
      if (mapper != null)
        es.PersistenceMapper = mapper;
      es.Active = true;
      ViewModelDefinitionsInApplication.Init(es);
      return es;
    }

    /// <summary>
    /// Status defaults to New, the enum's first literal.
    /// </summary>
    private static Order NewOrder(ShopEcoSpace es, string number, string customer, OrderStatus status = OrderStatus.New)
    {
      return new Order(es) { Number = number, Customer = customer, Status = status };
    }

    [Fact]
    public void DesignerWrittenActionColumnRunsItsAction()
    {
      var es = NewSpace();
      Order order = NewOrder(es, "N1", "Ann");
      VMClass vmc = ViewModelHelper.CreateFromViewModel("OrderView", es, order, false);
      vmc.ExecuteNamedAction("Pay");
      Assert.Equal(OrderStatus.Paid, order.Status);
    }

    [Fact]
    public void ActionCallingExecuteCurrentActionAgainOnceRunsTwice()
    {
      var es = NewSpace();
      Order order = NewOrder(es, "N1", "Ann");
      VMClass vmc = ViewModelHelper.CreateFromViewModel("OrderView", es, order, false);
      vmc.ExecuteNamedAction("Count");
      // Reaching 2 from a single ExecuteNamedAction call shows the action body ran a second time.
      Assert.Equal(2, order.Runs);
    }

    [Fact]
    public void ReportListsTheRowsOfADifferentlyNamedNesting()
    {
      var es = NewSpace();
      Order order = NewOrder(es, "N1", "Ann");
      new OrderLine(es) { Product = "Tea", Quantity = 2, Price = 3m, Order = order };
      new OrderLine(es) { Product = "Jam", Quantity = 1, Price = 4m, Order = order };
      var template = new MemoryStream();
      // The template has a header line with the order's Number and derived Total, and one table
      // row that is repeated for each entry in Lines.
      using (var zip = new ZipArchive(template, ZipArchiveMode.Create, true))
      using (var w = new StreamWriter(zip.CreateEntry("content.xml").Open(), Encoding.UTF8))
        w.Write("<office:document-content xmlns:office='urn:oasis:names:tc:opendocument:xmlns:office:1.0' xmlns:text='urn:oasis:names:tc:opendocument:xmlns:text:1.0' xmlns:table='urn:oasis:names:tc:opendocument:xmlns:table:1.0'><office:body><office:text>" +
          "<text:p>Order %Number%: %Total%</text:p><table:table><table:table-row><table:table-cell><text:p>%Lines.Product% %Lines.LineTotal%</text:p></table:table-cell></table:table-row></table:table>" +
          "</office:text></office:body></office:document-content>");

      var svc = (EALImplementorOpenDocumentService)es.GetEcoService<IOpenDocumentService>();
      svc.InjectedExternalTemplate = template.ToArray();
      svc.InjectedNameIfMissing = "order.odt";
      string fileName, dir;
      byte[] odt = svc.AsByteArray(order.AsIObject(), "OrderReport", out fileName, out dir);

      using (var zip = new ZipArchive(new MemoryStream(odt)))
      using (var r = new StreamReader(zip.GetEntry("content.xml").Open()))
      {
        string content = r.ReadToEnd();
        // Total is 2 x 3 + 1 x 4 = 10; the LineTotal values give Tea 6 and Jam 4.
        Assert.Contains("Order N1: 10", content);
        Assert.Contains("Tea 6", content);
        Assert.Contains("Jam 4", content);
        // The number of split pieces minus one is the number of rows: the single template row
        // became one row per line.
        Assert.Equal(2, content.Split("<table:table-row").Length - 1);
      }
    }

    [Fact]
    public void TwoFieldSeekerFindsTheObjectsMatchingBoth()
    {
      var es = NewSpace();
      NewOrder(es, "N1", "Ann");
      NewOrder(es, "N2", "Ann");
      NewOrder(es, "N2b", "Bob");
      // OrderSeeker is created without a root object; its search variables are set directly on the
      // view model's variable list.
      ViewModel.Runtime.ViewModel vm = ViewModelHelper.CreateFromViewModel("OrderSeeker", es, null, false).ViewModelClass.ViewModel;
      vm.GetIExternalVariableList()["vSeekParam"].Element.AsObject = "Ann";
      // N2% is a LIKE pattern matching N2 and N2b; combined with customer Ann, only N2 remains.
      vm.GetIExternalVariableList()["vSeekParam1"].Element.AsObject = "N2%";
      int batch = 0;
      List<object> old = null;
      List<ViewModelClass> used;
      // batch and old start at 0 and null for a first search, and the view model classes used come
      // back in used.
      SearchLogic.ExecuteSearch(es, vm, ref batch, ref old, out used, 100);
      // The results are read from the vSeekerResult variable, not from a return value.
      var found = (IObjectList)vm.GetIExternalVariableList()[SearchLogic.vSeekerResult].Element;
      Assert.Equal(new[] { "N2" }, found.Cast<IObject>().Select(o => ((Order)o.AsObject).Number).ToArray());
    }

    [Fact]
    public void TranslateAnswersTheSwedishTextAndTheFirstJsonExportWorks()
    {
      var es = NewSpace();
      var sv = new SysTranslateLanguage(es) { Code = "sv" };
      var order = new SysTranslatable(es) { Value = "Order" };
      // Only Order has a translation into sv; Number is translatable but has no sv text.
      new SysTranslation(es) { Value = "Beställning", Translatable = order, Language = sv };
      new SysTranslatable(es) { Value = "Number" };
      new SysCultureSettingsSingleton(es) { TranslationCulture = "sv-SE" };
      NorviRenUITranslationImpl.Install(es);

      string json = JsonHierarchyImportExport.JsonHierarchyStringFromViewModelAndRootObject("OrderView", NewOrder(es, "N1", "Ann"), es, false);
      Assert.Contains("N1", json);
      INorviRenUITranslation svc = es.GetEcoService<INorviRenUITranslation>();
      Assert.Equal("sv", svc.EffectiveLanguage);
      Assert.Equal("Beställning", svc.Translate("Order"));
      // A text with no translation in the effective language comes back unchanged.
      Assert.Equal("Number", svc.Translate("Number"));
    }

    /// <summary>
    /// The values separate the orders on every seeker field: Runs is 1, 5 and 9, the statuses are
    /// Paid, New and Paid, and the placed dates increase from N1 to N3.
    /// </summary>
    private static void AddOrders(ShopEcoSpace es)
    {
      new Order(es) { Number = "N1", Customer = "Ann", Status = OrderStatus.Paid, Runs = 1, Placed = new DateTime(2024, 1, 10) };
      new Order(es) { Number = "N2", Customer = "Bob", Status = OrderStatus.New, Runs = 5, Placed = new DateTime(2024, 3, 1) };
      new Order(es) { Number = "N3", Customer = "Cid", Status = OrderStatus.Paid, Runs = 9, Placed = new DateTime(2024, 5, 1) };
    }

    /// <summary>
    /// Owns a temporary directory holding a shop.db seeded through AddOrders. Dispose clears the
    /// connection pools so the file can be deleted.
    /// </summary>
    private sealed class SQLiteFile : IDisposable
    {
      private readonly string directory = Path.Combine(Path.GetTempPath(), "vmshop-" + Guid.NewGuid().ToString("N"));

      public SQLiteFile()
      {
        Directory.CreateDirectory(directory);
        Mapper().CreateDatabaseSchema(ShopEcoSpace.GetTypeSystemService());
        // The seeding space uses its own mapper, so spaces opened later over Mapper() see only
        // what was saved here.
        var es = NewSpace(Mapper());
        AddOrders(es);
        es.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(es.GetEcoService<IDirtyListService>().AllDirtyObjects());
        es.Active = false;
      }

      public PersistenceMapperSQLite Mapper()
      {
        var mapper = new PersistenceMapperSQLite { Connection = new SQLiteConnection("Data Source=" + Path.Combine(directory, "shop.db")) };
        mapper.SqlDatabaseConfig.ReservedWords = "ORDER"; // the table of Order gets the reserved-word suffix
        return mapper;
      }

      public void Dispose()
      {
        SQLiteConnection.ClearAllPools();
        Directory.Delete(directory, true);
      }
    }

    private static string[] Numbers(IEnumerable<Order> orders)
    {
      // Sorting by number makes results comparable regardless of the order the query or the
      // database returned them in.
      return orders.Select(o => o.Number).OrderBy(n => n).ToArray();
    }

    /// <summary>Searches with the seeker 034 generates for Order, its search variables set as name, value pairs.</summary>
    private static string[] GeneratedSeek(ShopEcoSpace es, params object[] nameValues)
    {
      // Asks the type-based generator for Order's seeker under the name OrderAutoSeeker and uses
      // the name it returns.
      string name = new ViewModelXmlSeekerBasedOnType().GetAutoFormSeekerForTypeReturnName(es, (Eco.UmlRt.IClass)es.TypeSystem.GetClassifierByName("Order"), "OrderAutoSeeker");
      ViewModel.Runtime.ViewModel vm = ViewModelHelper.CreateFromViewModel(name, es, null, false).ViewModelClass.ViewModel;
      // Arguments are read in name, value pairs; with no pairs, the search runs with every field
      // empty.
      for (int i = 0; i < nameValues.Length; i += 2)
        vm.GetIExternalVariableList()[(string)nameValues[i]].Element.AsObject = nameValues[i + 1];
      int batch = 0;
      List<object> old = null;
      List<ViewModelClass> used;
      SearchLogic.ExecuteSearch(es, vm, ref batch, ref old, out used, 100);
      return Numbers(((IObjectList)vm.GetIExternalVariableList()[SearchLogic.vSeekerResult].Element).Cast<IObject>().Select(o => (Order)o.AsObject));
    }

    [Fact]
    public void GeneratedSeekerFindsByANumberRangeAndADateInMemoryAndOnSQLite()
    {
      var mem = NewSpace();
      AddOrders(mem);
      using (var db = new SQLiteFile())
        foreach (ShopEcoSpace es in new[] { mem, NewSpace(db.Mapper()) })
        {
          // the fields follow the attributes by name: Customer, Number, Placed (vSeekParam2_Bigger/_Smaller), Runs (vSeekParam3_...), Status
          Assert.Equal(new[] { "N2" }, GeneratedSeek(es, "vSeekParam3_Bigger", 1, "vSeekParam3_Smaller", 9));
          // A lower bound later than N1's placed date keeps the two later orders.
          Assert.Equal(new[] { "N2", "N3" }, GeneratedSeek(es, "vSeekParam2_Bigger", new DateTime(2024, 2, 1)));
          // With no field set, every order is returned.
          Assert.Equal(new[] { "N1", "N2", "N3" }, GeneratedSeek(es));
        }
    }

    [Fact]
    public void GeneratedSeekerFindsByAnEnumFieldInMemoryAsOnSQLite()
    {
      var mem = NewSpace();
      AddOrders(mem);
      using (var db = new SQLiteFile())
        foreach (ShopEcoSpace es in new[] { mem, NewSpace(db.Mapper()) })
          Assert.Equal(new[] { "N1", "N3" }, GeneratedSeek(es, "vSeekParam4", "Paid"));
    }

    [Fact]
    public void GeneratedSeekersSearchFieldsWrittenThroughTheViewModelFindAndTheGridStaysReadOnly()
    {
      var es = NewSpace();
      AddOrders(es);
      string name = new ViewModelXmlSeekerBasedOnType().GetAutoFormSeekerForTypeReturnName(es, (Eco.UmlRt.IClass)es.TypeSystem.GetClassifierByName("Order"), "OrderAutoSeeker");
      VMClass root = ViewModelHelper.CreateFromViewModel(name, es, null, false);
      // a host writes a search field by its column (searchColN), as VMClassBinder does
      Func<string, VMNativeTypeAttribute> field = v => (VMNativeTypeAttribute)root[root.ViewModelClass.Columns.Single(c => c.Expression == v).RuntimeName];
      field("vSeekParam3_Bigger").Value = 1;
      field("vSeekParam3_Smaller").Value = 10;
      field("vSeekParam4").Value = "Paid";
      // Writing through the column reaches the OCL variable of the same name, and the value stays
      // an int.
      Assert.Equal(10, root.ViewModelClass.ViewModel.GetOclVariableValueFromName("vSeekParam3_Smaller").AsObject);
      root.ExecuteNamedAction("Search");
      var found = (IObjectList)root.ViewModelClass.ViewModel.GetIExternalVariableList()[SearchLogic.vSeekerResult].Element;
      // Runs strictly between 1 and 10 leaves N2 and N3, and Paid leaves N1 and N3; only N3 is in
      // both.
      Assert.Equal(new[] { "N3" }, Numbers(found.Cast<IObject>().Select(o => (Order)o.AsObject)));
      // the result grid's columns (ExpressionForReadOnly true) still refuse
      VMClass row = ((VMManyAssociation)root[root.ViewModelClass.Columns.Single(c => c.Expression == "vSeekerResult").RuntimeName])[0];
      var cell = (VMNativeTypeAttribute)row[row.ViewModelClass.Columns.First(c => c.Expression == "self.Runs").RuntimeName];
      Assert.Throws<InvalidOperationException>(() => cell.Value = 7);
    }

    [Fact]
    public void GeneratedSeekerSearchedTwiceWithChangedValuesShowsOnlyTheSecondSearchsRows()
    {
      var es = NewSpace();
      AddOrders(es);
      string name = new ViewModelXmlSeekerBasedOnType().GetAutoFormSeekerForTypeReturnName(es, (Eco.UmlRt.IClass)es.TypeSystem.GetClassifierByName("Order"), "OrderAutoSeeker");
      VMClass root = ViewModelHelper.CreateFromViewModel(name, es, null, false);
      ViewModel.Runtime.ViewModel vm = root.ViewModelClass.ViewModel;
      vm.SetOclVariableValueFromName("vSeekParam4", "Paid");
      root.ExecuteNamedAction("Search");
      vm.SetOclVariableValueFromName("vSeekParam4", "New");
      root.ExecuteNamedAction("Search"); // the view model's Search action, as a page's button runs it
      var found = (IObjectList)vm.GetIExternalVariableList()[SearchLogic.vSeekerResult].Element;
      // The second search replaces the first one's rows rather than adding to them: Paid found N1
      // and N3, and New leaves only N2.
      Assert.Equal(new[] { "N2" }, Numbers(found.Cast<IObject>().Select(o => (Order)o.AsObject)));
    }

    [Fact]
    public void MemQueryAndPSQueryOnAnEnumGiveTheMatchingOrders()
    {
      using (var db = new SQLiteFile())
      {
        var es = NewSpace(db.Mapper());
        Assert.Equal(new[] { "N1", "N3" }, Numbers(es.PSQuery<Order>().Where(o => o.Status == OrderStatus.Paid)));
        // Only the two Paid orders were loaded, because the filter ran in SQLite.
        Assert.Equal(2, es.GetEcoService<IExtentService>().AllLoadedInstances<Order>().Count());
        // MemQuery then filters only the objects already in memory, which are exactly those two.
        Assert.Equal(new[] { "N1", "N3" }, Numbers(es.MemQuery<Order>().Where(o => o.Status == OrderStatus.Paid)));
        es.Active = false;
      }
    }

    [Fact]
    public void ServerSideJobFiltersOnAnEnumLiteralInSQLite()
    {
      using (var db = new SQLiteFile())
      {
        var runner = NewSpace(db.Mapper());
        string xml = "<Span Name='ShipJob' id='ShipJob'><Class><Class Name='Order' /></Class><OwnedColumns>" +
          "<Column Name='Ship' id='ShipJobA' Expression='self.Status := OrderStatus::Shipped' IsAction='True' /></OwnedColumns></Span>";
        // Registered for ShopEcoSpace; its single action assigns the status by enum literal.
        ViewModelDefinitionsInApplication.InjectViewModelWithName("ShipJob", ViewModelRTCreator.LoadFromXmlString(xml), typeof(ShopEcoSpace));
        int touched = 0;
        int count = new CommonServerSideJobActions("[shop] ").CommonServerSideJob_Run(ref touched, null, runner,
          "Order.allInstances->select(o | o.Status = OrderStatus::Paid)", 10, "ShipJob", DatabaseIdentity.A0, new List<string>(), new List<string>());
        // N1 and N3 are Paid, so two objects are processed.
        Assert.Equal(2, count);
        runner.Active = false;

        var check = NewSpace(db.Mapper());
        // AllInstances on a fresh space reads from the database, showing the status change was
        // saved.
        Assert.Equal(new[] { "N1", "N3" }, Numbers(check.GetEcoService<IExtentService>().AllInstances<Order>().Where(o => o.Status == OrderStatus.Shipped)));
        check.Active = false;
      }
    }
  }
}
