using System;
#if PORTABLELIB
#else
using System.Security.Permissions;
#endif

namespace Eco.Runtime.Zip
{
    /// <summary>
    /// Describes the types of encryption available for Zip archives.  
    /// </summary>
    public enum EncryptionAlgorithm 
    {

        /// <summary>
        /// No encryption at all.
        /// </summary>
        None = 0,

        /// <summary>
        /// Encrypt using the weak PKZIP 2.0 encryption.
        /// </summary>
        PkzipWeak,

    }

    internal static class ZipConstants
    {
        public const uint EndOfCentralDirectorySignature = 0x06054b50;
        public const int ZipEntrySignature = 0x04034b50;
        public const int ZipEntryDataDescriptorSignature = 0x08074b50;
        public const int ZipDirEntrySignature = 0x02014b50;

        public const int AesKeySize = 192;
        public const int AesBlockSize = 128;
        public const UInt16 AesAlgId128 = 0x660E;
        public const UInt16 AesAlgId192 = 0x660F;
        public const UInt16 AesAlgId256 = 0x6610;

    }
    
    internal enum EntrySource
    {
        None,
        Filesystem, // we read the content from a file in the local filesystem
        Zipfile, // we read the content from an existing Zip archive (in a ZipFile)
        Stream // we read the content from a Stream provided by the caller.
    }
    
    internal enum AddOrUpdateAction {
        AddOnly,
        AddOrUpdate
    }
    
    internal enum CryptoMode
    {
        Encrypt,
        Decrypt
    }

    /// <summary>
    /// A delegate for deciding whether to re-attempt reading an entry after an initial
    /// password attempt fails. 
    /// </summary>
    /// <param name="uncompressedSize">the uncompressed size of the entry</param>
    /// <param name="compressedSize">the comprssed size of the entry </param>
    /// <param name="filename">the name of the file</param>
    /// <returns>
    /// true if the Zip library should re-attempt to open the entry.
    /// </returns>
    public delegate bool ReReadApprovalCallback(int uncompressedSize, int compressedSize, string filename);

     
    /// <summary>
    /// Delegate in which the application writes contol logic that 
    /// determines whether to compress a particular file or directory. 
    /// </summary>
    /// <param name="localFilename">The name of the directory or file that is going to be saved.</param>
    /// <param name="filenameInArchive">
    /// The name that the file that is going to be saved, will get in the archive.
    /// </param>
    /// <returns>
    /// true if the given file should be compressed. 
    /// </returns>    
    public delegate bool WantCompressionCallback(string localFilename, string filenameInArchive);
}
