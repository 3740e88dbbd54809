using System;
using System.Collections.Generic;

namespace Eco.Handles.Design
{
	#region Inner Types
	#region EcoToolboxArgs
	/// <summary>
	/// Argument that is passed when the EcoSpaceDesignerToolbox is changed.
	/// </summary>
	public class EcoToolboxArgs : EventArgs
	{
		#region Private Fields
		private readonly IEcoSpaceDesignerTool tool;
		#endregion

		#region Public Properties
		/// <summary>
		/// The added/removed/enabled/disabled IEcoSpaceDesignerTool.
		/// </summary>
		public IEcoSpaceDesignerTool Tool
		{
			get { return tool; }
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="tool">The IEcoSpaceDesignerTool that is added/removed/enabled/disabled.</param>
		public EcoToolboxArgs(IEcoSpaceDesignerTool tool)
		{
			this.tool = tool;
		}
		#endregion
	}
	#endregion
  #endregion

  /// <summary>
  /// Process-wide list of designer tools; every change raises the matching static event with a null
  /// sender.
  /// </summary>
  public sealed class EcoSpaceDesignerToolbox
  {
    #region Private Fields
    private static List<IEcoSpaceDesignerTool> toolList = new List<IEcoSpaceDesignerTool>();
    #endregion

    #region Public Events
		/// <summary>
		/// Event occuring when a new IEcoSpaceDesignerTool is added to the toolbox.
		/// </summary>
		public static event EcoToolboxEventHandler OnToolAdded;

		/// <summary>
		/// Event occuring when an IEcoSpaceDesignerTool is removed by name from the toolbox.
		/// </summary>
		public static event EcoToolboxEventHandler OnToolRemoved;

		/// <summary>
		/// Event occuring when an IEcoSpaceDesignerTool is enabled.
		/// </summary>
		public static event EcoToolboxEventHandler OnToolEnabled;

		/// <summary>
		/// Event occuring when an IEcoSpaceDesignerTool is disabled.
		/// </summary>
		public static event EcoToolboxEventHandler OnToolDisabled;
		#endregion

    #region Delegates
		/// <summary>
		/// Method prototype used when toolbox is changed.
		/// </summary>
    public delegate void EcoToolboxEventHandler(object sender, EcoToolboxArgs e);
    #endregion

    #region Private Methods
    private static void DoToolAdded(object sender, EcoToolboxArgs e)
    {
      if (OnToolAdded != null)
        OnToolAdded(sender, e);
    }

    private static void DoToolRemoved(object sender, EcoToolboxArgs e)
    {
      if (OnToolRemoved != null)
        OnToolRemoved(sender, e);
    }

    private static void DoToolEnabled(object sender, EcoToolboxArgs e)
    {
      if (OnToolEnabled != null)
        OnToolEnabled(sender, e);
    }

    private static void DoToolDisabled(object sender, EcoToolboxArgs e)
    {
      if (OnToolDisabled != null)
        OnToolDisabled(sender, e);
    }
    #endregion

    #region Private Constructor
    private EcoSpaceDesignerToolbox()
    {
    }
    #endregion

    #region Public Methods
		/// <summary>
		/// Adds an IEcoSpaceDesignerTool to the toolbox. 
		/// </summary>
		/// <param name="tool">The tool instance to add.</param>
    public static void AddTool(IEcoSpaceDesignerTool tool)
    {
      // Duplicates are allowed; adding the same tool twice lists it twice and raises OnToolAdded
      // twice.
      toolList.Add(tool);
      DoToolAdded(null, new EcoToolboxArgs(tool));
    }

		/// <summary>
		/// Inserts a new IEcoSpaceDesignerTool in a specific place in the toolbox.
		/// </summary>
		/// <param name="index">Index in wich to place the tool.</param>
		/// <param name="tool">The tool instance to add.</param>
    public static void InsertTool(int index, IEcoSpaceDesignerTool tool)
    {
      // Index must be from 0 to Count; outside that List.Insert throws before any event is raised.
      toolList.Insert(index, tool);
      DoToolAdded(null, new EcoToolboxArgs(tool));
    }

		/// <summary>
		/// Remove an IEcoSpaceDesignerTool from the toolbox by the tool instance..
		/// </summary>
		/// <param name="tool">Tool instance to be removed.</param>
    public static void RemoveTool(IEcoSpaceDesignerTool tool)
    {
      // Removes only the first match, and OnToolRemoved is raised even if the tool was not in the
      // list.
      toolList.Remove(tool);
      DoToolRemoved(null, new EcoToolboxArgs(tool));
    }

		/// <summary>
		/// Enable an IEcoSpaceDesignerTool inside the toolbox.
		/// </summary>
		/// <param name="tool">Tool instance to enable.</param>
    public static void EnableTool(IEcoSpaceDesignerTool tool)
    {
      // The list is not changed; enabled state is left to the event handlers.
      DoToolEnabled(null, new EcoToolboxArgs(tool));
    }

		/// <summary>
		/// Disable an IEcoSpaceDesignerTool inside the toolbox.
		/// </summary>
		/// <param name="tool">Tool instance to disable.</param>
    public static void DisableTool(IEcoSpaceDesignerTool tool)
    {
      DoToolDisabled(null, new EcoToolboxArgs(tool));
    }

		/// <summary>
		/// Remove an IEcoSpaceDesignerTool from the toolbox by the index in  wich it is placed.
		/// </summary>
		/// <param name="index">Position of tool tool instance to be removed.</param>
    public static void RemoveToolAt(int index)
    {
      // The tool is fetched before removal so the event can still carry it; an index out of range
      // throws before any change.
      IEcoSpaceDesignerTool tool = toolList[index];
      toolList.RemoveAt(index);
      DoToolRemoved(null, new EcoToolboxArgs(tool));
    }
    #endregion

    #region Public Properties
		/// <summary>
		/// Number of IEcoSpaceDesignerTool's.
		/// </summary>
    public static int Count
    {
      get { return toolList.Count; }
    }

		/// <summary>
		/// An IEcoSpaceDesignerTool at a specific position.
		/// </summary>
    public static IEcoSpaceDesignerTool Tool(int index)
    {
      return toolList[index];
    }
    #endregion
  }
}
