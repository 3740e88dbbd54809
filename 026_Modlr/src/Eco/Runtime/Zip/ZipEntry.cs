using System.IO;

namespace Eco.Runtime.Zip
{
	/// <summary>
	/// One entry of a ZipFile, handing on to Ionic.Zip.ZipEntry.
	/// </summary>
	public class ZipEntry
	{
		private readonly Ionic.Zip.ZipEntry m_Entry;
		private bool m_DoNotThrowOnCRCError;

		internal ZipEntry(Ionic.Zip.ZipEntry entry)
		{
			m_Entry = entry;
		}

		internal Ionic.Zip.ZipEntry IonicEntry
		{
			get { return m_Entry; }
		}

		public string FileName
		{
			get { return m_Entry.FileName; }
		}

		public bool IsDirectory
		{
			get { return m_Entry.IsDirectory; }
		}

		/// <summary>When set, a CRC mismatch found while extracting is ignored (the bytes read are kept).</summary>
		public bool DoNotThrowOnCRCError
		{
			get { return m_DoNotThrowOnCRCError; }
			set { m_DoNotThrowOnCRCError = value; }
		}

		public void Extract(Stream stream)
		{
			try
			{
				m_Entry.Extract(stream);
			}
			catch (Ionic.Zip.BadCrcException)
			{
				if (!m_DoNotThrowOnCRCError)
					throw;
			}
		}

		/// <summary>Extracts the entry below baseDirectory, overwriting an existing file when overwrite is set.</summary>
		public void Extract(string baseDirectory, bool overwrite)
		{
			try
			{
				m_Entry.Extract(baseDirectory, overwrite ? Ionic.Zip.ExtractExistingFileAction.OverwriteSilently : Ionic.Zip.ExtractExistingFileAction.Throw);
			}
			catch (Ionic.Zip.BadCrcException)
			{
				if (!m_DoNotThrowOnCRCError)
					throw;
			}
		}
	}
}
