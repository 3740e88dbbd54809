namespace Eco.Handles.Design
{
	/// <summary>
	/// Holds data associated with a node description
	/// </summary>
	public class NodeInfo
	{
		/// <summary>
		/// Filled from a Nodeinfo element. Any field stays null when its element is absent.
		/// </summary>
		public string IconProviderClass;
		public string IconProviderClassAssembly;
		public string Nodename;
		public string Description;
					
	}
}
