/*
 * Wraps a LinkClassConnectViaPoint as a DiagramPlaced item whose hash and equality follow the
 * wrapped point.
 */
namespace TelmeVan
{
	public class PseudoClassLinkClassConnectViaPoint : DiagramPlaced
	{
		public LinkClassConnectViaPoint LinkClassConnectViaPoint { get; set; }
		/// <summary>
		/// LinkClassConnectViaPoint must be set before hashing or comparing.
		/// </summary>
		public override int GetHashCode()
		{
			return LinkClassConnectViaPoint.GetHashCode();
		}
		
		public override bool Equals(object obj)
		{
			var other = obj as PseudoClassLinkClassConnectViaPoint;
			return other != null && LinkClassConnectViaPoint.Equals(other.LinkClassConnectViaPoint);
		}
	}
}
