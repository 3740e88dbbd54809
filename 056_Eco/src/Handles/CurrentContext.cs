using Eco.ObjectRepresentation;

namespace Eco.Handles
{
	/// <summary>
	/// The object a view being brought up is to make current (a deep link's object). The caller
	/// sets it around the bring-up and restores what was there before.
	/// </summary>
	public static class CurrentContext
	{
		[System.ThreadStatic]
		private static IObject s_ObjectToMakeCurrent;

		public static IObject GetObjectToMakeCurrent()
		{
			return s_ObjectToMakeCurrent;
		}

		public static void SetObjectToMakeCurrent(IObject obj)
		{
			s_ObjectToMakeCurrent = obj;
		}
	}
}
