namespace Eco.NamedActions
{
	/// <summary>
	/// Offers the actions of another class for a selected object: a selected FromClassName object
	/// is followed through RoleName to a ToClassName object, whose actions are offered too.
	/// </summary>
	public class ObjectConvert
	{
		public string FromClassName { get; private set; }
		public string ToClassName { get; private set; }
		public string RoleName { get; private set; }

		public ObjectConvert(string fromClassName, string toClassName, string roleName)
		{
			FromClassName = fromClassName;
			ToClassName = toClassName;
			RoleName = roleName;
		}
	}
}
