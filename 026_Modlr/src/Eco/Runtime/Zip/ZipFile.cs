using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Eco.Runtime.Zip
{
	/// <summary>
	/// The zip archive of a .modlr file and of plugin packages: a thin layer handing on to
	/// DotNetZip's Ionic.Zip.ZipFile (the entries are wrapped in ZipEntry).
	/// </summary>
	public class ZipFile : IEnumerable<ZipEntry>, IDisposable
	{
		private readonly Ionic.Zip.ZipFile m_Zip;

		/// <summary>An archive saved to fileName; an existing file is read first.</summary>
		public ZipFile(string fileName)
		{
			m_Zip = File.Exists(fileName) ? Ionic.Zip.ZipFile.Read(fileName) : new Ionic.Zip.ZipFile(fileName);
		}

		private ZipFile(Ionic.Zip.ZipFile zip)
		{
			m_Zip = zip;
		}

		public static ZipFile Read(string fileName)
		{
			return new ZipFile(Ionic.Zip.ZipFile.Read(fileName));
		}

		public static ZipFile Read(Stream stream)
		{
			return new ZipFile(Ionic.Zip.ZipFile.Read(stream));
		}

		public ICollection<string> EntryFileNames
		{
			get { return m_Zip.EntryFileNames; }
		}

		/// <summary>
		/// Adds the whole content of the stream (from its start, as it is now) as the entry
		/// directoryPathInArchive/fileName; the stream may be read or reused after the call.
		/// </summary>
		public ZipEntry AddFileStream(string fileName, string directoryPathInArchive, Stream stream)
		{
			string name = string.IsNullOrEmpty(directoryPathInArchive) ? fileName : directoryPathInArchive.TrimEnd('/', '\\') + "/" + fileName;
			MemoryStream copy = new MemoryStream();
			long position = stream.Position;
			stream.Position = 0;
			stream.CopyTo(copy);
			stream.Position = position;
			return new ZipEntry(m_Zip.AddEntry(name, copy.ToArray()));
		}

		public ZipEntry AddDirectory(string directoryName, string directoryPathInArchive)
		{
			return new ZipEntry(m_Zip.AddDirectory(directoryName, directoryPathInArchive));
		}

		public void RemoveEntry(ZipEntry entry)
		{
			m_Zip.RemoveEntry(entry.IonicEntry);
		}

		/// <summary>Writes the content of the named entry to the stream.</summary>
		public void Extract(string fileName, Stream stream)
		{
			m_Zip[fileName].Extract(stream);
		}

		/// <summary>Raised as ExtractAll writes each entry (EntriesExtracted of EntriesTotal).</summary>
		public event EventHandler<Ionic.Zip.ExtractProgressEventArgs> ExtractProgress
		{
			add { m_Zip.ExtractProgress += value; }
			remove { m_Zip.ExtractProgress -= value; }
		}

		/// <summary>Writes every entry under path; existing files are replaced when overwrite.</summary>
		public void ExtractAll(string path, bool overwrite)
		{
			m_Zip.ExtractAll(path, overwrite ? Ionic.Zip.ExtractExistingFileAction.OverwriteSilently : Ionic.Zip.ExtractExistingFileAction.DoNotOverwrite);
		}

		public void Save()
		{
			m_Zip.Save();
		}

		public IEnumerator<ZipEntry> GetEnumerator()
		{
			foreach (Ionic.Zip.ZipEntry e in m_Zip)
				yield return new ZipEntry(e);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public void Dispose()
		{
			m_Zip.Dispose();
		}
	}
}
