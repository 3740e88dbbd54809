/*
 * Lists named user actions, starting with None, such as undo, redo and schema creation.
 */
namespace Eco.WinForm
{
  public enum EcoAction
  {
    None,
    UpdateDatabase,
		Undo,
    Redo,
    SetCheckPoint,
    ToggleActive,
    CreateSchema,
    EvolveSchema,
    ShowDebugger,

		DiscardChanges
	}
}
