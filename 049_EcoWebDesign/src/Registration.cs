/*
 * Hooks the web designer parts into the IDE: IDERegister adds the form validator and the
 * creator-tree handler to their global registries.
 */
using Eco.Handles.Design;
using Eco.Web.Design;

namespace Eco.Web.Design {
   public sealed class Registration {
      private Registration() {
      }
      public static void IDERegister() {
         RegisterValidators();
         RegisterContextAgent();
      }

      private static void RegisterValidators() {
         FormValidator.Registry.Add(new AspValidator());
      }

      private static void RegisterContextAgent() {
         CreatorManager.CreatorHandlerList.Add(new AllInstancesWebWidgetsCreatorHandler());
      }
   }
}
