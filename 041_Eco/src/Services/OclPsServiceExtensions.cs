using Eco.ObjectRepresentation;

namespace Eco.Services
{
	/// <summary>
	/// Shorter forms of the OCL-PS service's Execute: at most maxAnswers objects, from the first.
	/// </summary>
	public static class OclPsServiceExtensions
	{
		public static IObjectList Execute(this IOclPsService oclPs, string expression, int maxAnswers)
		{
			return oclPs.Execute(expression, maxAnswers, 0);
		}

		public static IObjectList Execute(this IOclPsService oclPs, IElement root, string expression, int maxAnswers)
		{
			return oclPs.Execute(root, null, expression, maxAnswers, 0);
		}
	}
}
