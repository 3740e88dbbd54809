namespace Eco.Framework.Impl.Frontside
{
	/// <summary>
	/// The policy of a link end that is the inner end of a link class: while elevated, code that
	/// builds link objects (an import) may set it directly.
	/// </summary>
	public sealed class InnerLinkFrontsidePolicy
	{
		public bool Elevated { get; private set; }

		public void ElevatedPriviliges()
		{
			Elevated = true;
		}

		public void StandardPriviliges()
		{
			Elevated = false;
		}
	}
}
