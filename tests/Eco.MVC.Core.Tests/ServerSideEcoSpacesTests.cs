/*
 * Exercises server-side EcoSpaces that run a model supplied as .modlr bytes at run time, and the
 * admin EcoSpace that keeps application records on the shared site. ShopModlr builds the model in
 * a model-layer space and saves it. The first test borrows a space for that model from a pool
 * under a key, evaluates OCL in it, returns it and borrows it again, then uses a local-prototyping
 * space that saves its objects to an XML file. The second test points the common NorviRen server
 * URL at the site before it borrows the admin space.
 */
using System;
using System.IO;
using System.Linq;
using AppCompleteGeneric;
using Eco.Handles;
using Eco.ModelLayer;
using Eco.ObjectRepresentation;
using Eco.Services;
using EcoSpaceGenericx;
using Modlr.Logic;
using ModlrExtendedModelLayer;
using Xunit;

namespace Eco.MVC.Core.Tests
{
  /// <summary>022's server-side EcoSpaces run a model loaded at run time; the admin EcoSpace over the site's api/admin_WebApi.</summary>
  [Collection("site")]
  public class ServerSideEcoSpacesTests
  {
    readonly SiteFixture site;
    public ServerSideEcoSpacesTests(SiteFixture site) { this.site = site; }

    /// <summary>A .modlr file made with the model layer: package Shop, class Item (Name: String, Price: Integer).</summary>
    static byte[] ShopModlr(string folder)
    {
      global::Modlr.Logic.NoUI.UISeparator.InstallImplementation(new UISeparatorImp());
      var es = new EcoModelLayerSpace_WithDiagrams(AppCompleteGenericCommon.Common.LoadTypeDictionary());
      es.Active = true;
      var p = new Package(es) { Name = "Shop" };
      var item = new Class(es) { Name = "Item" };
      p.OwnedElement.Add(item);
      var name = new Eco.ModelLayer.Attribute(es) { Name = "Name" };
      name.AttributeTypeNullable = "String";
      item.Feature.Add(name);
      item.Feature.Add(new Eco.ModelLayer.Attribute(es) { Name = "Price", AttributeTypeNullable = "Integer" });
      string file = Path.Combine(folder, "Shop.modlr");
      // The saved file is read back as bytes, which is the form Borrow takes through its delegate.
      ModlrFileHandler.SaveModlrFile(es, file, true, false, false, null, null);
      return File.ReadAllBytes(file);
    }

    [Fact]
    public void BorrowRunsALoadedModelAndItsObjectsAreSaved()
    {
      string appData = Path.Combine(site.Folder, "AppData");
      Directory.CreateDirectory(appData);
      byte[] modlr = ShopModlr(site.Folder);

      // "shop-1" is the pool key, and the delegate supplies the model bytes. The space comes back
      // already active and typed RunningModelEcoSpace_A0.
      DefaultEcoSpace es = RunningModelEcoSpaceBase.Borrow("shop-1", () => modlr, "", appData);
      Assert.IsType<RunningModelEcoSpace_A0>(es);
      Assert.True(es.Active);
      IObject item = es.GetEcoService<IObjectFactoryService>().CreateNewObject("Item");
      item.Properties["Name"].AsObject = "Kettle";
      Assert.Equal("Kettle", es.GetEcoService<IOclService>().Evaluate("Item.allInstances->first.Name").AsObject);
      item.Properties["Price"].AsObject = 12;
      // The sum over one Item with Price 12 gives 12.
      Assert.Equal(12, es.GetEcoService<IOclService>().Evaluate("Item.allInstances.Price->sum").AsObject);
      RunningModelEcoSpaceBase.ReturnEcoSpace(es);
      // Returning a space that is already back in the pool throws.
      Assert.Throws<Exception>(() => RunningModelEcoSpaceBase.ReturnEcoSpace(es));
      Assert.Same(es, RunningModelEcoSpaceBase.Borrow("shop-1", () => modlr, "", appData)); // the pool lends it again
      RunningModelEcoSpaceBase.ReturnEcoSpace(es);
      Assert.True(File.Exists(Path.Combine(appData, "ModlrLeanLoadModel.modlr"))); // the trimmed model for the next start

      // local prototyping: the same model with its objects in an XML file beside the model file
      string modelFile = Path.Combine(site.Folder, "Shop.modlr");
      // This call uses a different key, "shop-2", and also takes the model file's path, which the
      // data file's name is built from below.
      DefaultEcoSpace local = RunningModelEcoSpaceBase.BorrowEqvivalentForLocalPrototyping("shop-2", modlr, NorviRen.NorviRenServer.DatabaseIdentity.A0, modelFile, appData);
      local.GetEcoService<IObjectFactoryService>().CreateNewObject("Item").Properties["Name"].AsObject = "Teapot";
      ((IAppCompleteCommonEcoSpace)local).UpdateDatabase();
      RunningModelEcoSpaceBase.ReturnEcoSpace(local);
      // Path.ChangeExtension turns .../Shop.modlr into .../Shop.PrototypeData.xml.
      Assert.Contains("Teapot", File.ReadAllText(Path.ChangeExtension(modelFile, "PrototypeData.xml")));
    }

    [Fact]
    public void TheAdminEcoSpaceKeepsItsApplicationsOnTheSite()
    {
      AppCompleteGenericCommon.Common.NorviRenServerUrl = site.BaseAddress.ToString();
      var admin = AppCompleteAdminEcoSpace.Borrow(true);
      ACApplication.EnsureApp(admin, NorviRen.NorviRenServer.DatabaseIdentity.A1);
      ACApplication.EnsureApp(admin, NorviRen.NorviRenServer.DatabaseIdentity.A1); // once only
      // The admin space is returned and destructed, so the check below runs in a newly borrowed
      // one.
      AppCompleteAdminEcoSpace.BorrowedReturnAndDestruct(admin);

      var again = AppCompleteAdminEcoSpace.Borrow(true);
      // Exactly one A1 application shows that the second EnsureApp added nothing; its state is the
      // state machine's Stopped.
      var apps = again.GetEcoService<IExtentService>().AllInstances<ACApplication>().Where(a => a.DatabaseIdentity == "A1").ToList();
      Assert.Single(apps);
      Assert.Equal(ACApplication.Eco_StateMachineConsts.Stopped.Name, apps[0].State);
      AppCompleteAdminEcoSpace.BorrowedReturn(again);
    }
  }
}
