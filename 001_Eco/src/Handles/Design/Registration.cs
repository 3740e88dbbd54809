namespace Eco.Handles.Design
{
	/// <summary>
	/// What the IDE package registers of this assembly when it loads: the form validators, the validators
	/// of Validators.xml, the context agent's creator handlers and the managers that answer the context
	/// controller's events (creators for the selection, form and model validation).
	/// </summary>
	public sealed class Registration
	{
		private static CreatorManager c_CreatorManager;
		private static ModelValidationManager c_ValidationManager;

		private Registration()
		{
		}

		public static void IDERegister()
		{
			RegisterValidators();
			RegisterContextAgent();
		}

		private static void RegisterValidators()
		{
			FormValidator.Registry.Add(new WinFormValidator());
			new AddValidatorsFromXml();
		}

		private static void RegisterContextAgent()
		{
			CreatorManager.CreatorHandlerList.Add(new FormCreatorHandler());
			CreatorManager.CreatorHandlerList.Add(new PMapperCreatorHandler());
			CreatorManager.CreatorHandlerList.Add(new ReferenceHandleCreatorHandler());
			CreatorManager.CreatorHandlerList.Add(new ColumnWidgetsCreatorHandler());
			CreatorManager.CreatorHandlerList.Add(new AssociationWidgetsCreatorHandler());
			CreatorManager.CreatorHandlerList.Add(new AllInstancesWidgetsCreatorHandler());
			c_CreatorManager = new CreatorManager();
			// also the form validation (ErrorManager)
			c_ValidationManager = new ModelValidationManager();
		}
	}
}
