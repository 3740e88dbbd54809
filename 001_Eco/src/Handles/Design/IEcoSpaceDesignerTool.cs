namespace Eco.Handles.Design
{
	using System;
	using System.Drawing;

	/// <summary>
	/// Tool shown in the EcoSpace or persistence mapper designers, as a button or menu entry.
	/// </summary>
	public interface IEcoSpaceDesignerTool
	{
		string GetHint();

		string GetCaption();

		void Execute(ExecuteArgs executeArgs);

		EcoToolKind GetToolKind();

		Image GetImage();

		DesignerTypes GetDesignerTypes();

		/// <summary>
		/// True if the project must be rebuilt before the tool runs.
		/// </summary>
		bool RequireRecompile();
	}

	/// <summary>
	/// Designer types that expose tools
	/// </summary>
	[Flags]
	public enum DesignerTypes
	{
		EcoSpace = 0x01,
		PersistenceMapperProvider = 0x02		
	}


	/// <summary>
	/// Specifies the tool kind for eco context tools
	/// </summary>
	public enum EcoToolKind
	{
		/// <summary>
		/// A button tool
		/// </summary>
		Button,

		/// <summary>
		/// A menu tool
		/// </summary>
		Menu
	}

}
