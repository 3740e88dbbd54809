namespace Modlr.Logic
{
	/// <summary>The model import's ids.</summary>
	public static class EcoModelerImport
	{
		/// <summary>The id given to the c-th (from 0) further element that came with the same id.</summary>
		public static string GenerateEMDupeId(string id, int c)
		{
			return id + "_" + c;
		}
	}
}
