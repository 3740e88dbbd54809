using System.Linq;
using TelmeVan;
using Xunit;

namespace Eco.ModelLayer.Tests
{
    public class DesignerModelTests
    {
        /// <summary>The standard menu groups and actions are made once; a second call adds nothing.</summary>
        [Fact]
        public void StandardActionsAreMadeOnce()
        {
            var es = ModelBuilder.NewSpace();
            var singleton = new ModlrSingleton(es);
            GlobalAction.CreateStandardActions(singleton);
            var names = es.AllInstances<GlobalAction>().Select(a => a.Name).ToList();
            Assert.Contains("Save", names);
            Assert.Contains("Undo", names);
            int actions = names.Count, groups = es.AllInstances<MenuGroup>().Length;
            Assert.True(groups >= 1);
            GlobalAction.CreateStandardActions(singleton);
            Assert.Equal(actions, es.AllInstances<GlobalAction>().Length);
            Assert.Equal(groups, es.AllInstances<MenuGroup>().Length);
        }
    }
}
