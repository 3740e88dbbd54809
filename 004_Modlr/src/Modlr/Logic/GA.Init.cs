namespace Modlr.Logic
{
	public partial class GA
	{
		/// <summary>The one GA (Singleton) registers its actions, conversions and copy/paste hooks once.</summary>
		private GA()
		{
			Init();
		}
	}
}
