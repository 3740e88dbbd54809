/*
 * Checks how the static EcoIdeIntegration hands out services. A menu service obtained before the
 * IDE's own is registered queues its items and replays them into the real one. Lookup prefers
 * registered services over the IDE's global services. RecordingMenuService writes each call down
 * as text, and IdeProxy fakes IIdeService and IFeatureService through DispatchProxy, answering
 * only GetGlobalService.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Eco.Ide;
using Xunit;

namespace Eco.Ide.Tests
{
  // EcoIdeIntegration is static: both tests run in this one class, one after the other.
  public class EcoIdeIntegrationTests
  {
    class RecordingMenuService : IMenuService
    {
      public readonly List<string> Entries = new List<string>();
      public void AddMenuItem(string name, string caption, EventHandler onClick, EventHandler onPopup, object bitmap, int preferedSortOrder)
      {
        // Items are recorded as name:caption and separators as "-"; the sort order isn't recorded,
        // only the order of the calls.
        Entries.Add(name + ":" + caption);
      }
      public void AddSeparator(string name, int preferedSortOrder)
      {
        Entries.Add("-");
      }
    }

    // An IDE whose global services are whatever the test hands it.
    public class IdeProxy : DispatchProxy
    {
      public Dictionary<Type, object> Globals = new Dictionary<Type, object>();
      protected override object Invoke(MethodInfo targetMethod, object[] args)
      {
        // Every other interface method throws, so any unexpected call made by the code fails the
        // test.
        if (targetMethod.Name == nameof(IIdeService.GetGlobalService))
          return Globals.TryGetValue((Type)args[0], out object service) ? service : null;
        throw new NotSupportedException(targetMethod.Name);
      }
    }

    [Fact]
    public void MenuItemsAddedBeforeTheIdeMenuArrivesAreHandedOverSortedWithoutDoubleSeparators()
    {
      IMenuService early = (IMenuService)EcoIdeIntegration.GetService(typeof(IMenuService));
      early.AddMenuItem("about", "About", null, null, null, 30);
      early.AddSeparator("sep1", 20);
      early.AddMenuItem("open", "Open model", null, null, null, 10);
      early.AddSeparator("sep2", 25);

      RecordingMenuService ideMenu = new RecordingMenuService();
      EcoIdeIntegration.RegisterService(typeof(IMenuService), ideMenu);

      // Sorted by order, the items are open 10, sep1 20, sep2 25, about 30; the two adjacent
      // separators become one "-".
      Assert.Equal(new[] { "open:Open model", "-", "about:About" }, ideMenu.Entries);
      Assert.Same(ideMenu, EcoIdeIntegration.GetService(typeof(IMenuService)));
    }

    [Fact]
    public void ServicesComeFromTheRegistryFirstThenFromTheIde()
    {
      // Before any IDE or feature service is registered, the lookup yields null.
      Assert.Null(EcoIdeIntegration.GetService(typeof(IFeatureService)));

      IIdeService ide = DispatchProxy.Create<IIdeService, IdeProxy>();
      IFeatureService ideFeatures = DispatchProxy.Create<IFeatureService, IdeProxy>();
      IFeatureService ownFeatures = DispatchProxy.Create<IFeatureService, IdeProxy>();
      ((IdeProxy)(object)ide).Globals[typeof(IFeatureService)] = ideFeatures;
      EcoIdeIntegration.RegisterService(typeof(IIdeService), ide);

      Assert.Same(ideFeatures, EcoIdeIntegration.GetService(typeof(IFeatureService)));
      // The fake IDE has no IMessageService global, so this lookup falls through to null.
      Assert.Null(EcoIdeIntegration.GetService(typeof(IMessageService)));

      // From here on, the registered service wins over the one the IDE supplies.
      EcoIdeIntegration.RegisterService(typeof(IFeatureService), ownFeatures);
      Assert.Same(ownFeatures, EcoIdeIntegration.GetService(typeof(IFeatureService)));
    }
  }
}
