/*
 * Declares two bool-returning callback delegates and an internal four-member enum whose first
 * member is None.
 */
using System.IO;

namespace Eco.Ionic.Utils.Zip
{
        #region Events / Delegates

    public delegate bool ReReadApprovalCallback(int uncompressedSize, int compressedSize, string filename);

    public delegate bool WantCompressionCallback(string localFilename, string filenameInArchive);

        #endregion
	
	internal enum EntrySource
	{
		/// <summary>
		/// None has ordinal 0, so an unassigned EntrySource field reads as None.
		/// </summary>
		None,
        Filesystem,
        Zipfile,
        Stream
	}
}
