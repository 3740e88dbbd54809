namespace Eco.ViewModel.Runtime
{
	/// <summary>
	/// An empty list handed out where a list member is asked for and none is there.
	/// </summary>
	public class VMManyAssociationFAKE : VMManyAssociation
	{
		protected override void HandleDeriveAndSubscribe()
		{
		}
	}
}
