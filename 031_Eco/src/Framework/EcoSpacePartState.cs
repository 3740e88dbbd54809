namespace Eco.Framework
{
	/// <summary>
	/// Life-cycle state of an EcoSpacePart.
	/// </summary>
	public enum EcoSpacePartState
	{
		/// <summary>Not active: created, deactivated or not yet deserialized.</summary>
		Inactive,
		/// <summary>Activated by its owner (the EcoSpace activating its parts).</summary>
		Active,
		/// <summary>Activated by the service provider it is registered in, which also deactivates it.</summary>
		ActivatedByContainer
	}
}
