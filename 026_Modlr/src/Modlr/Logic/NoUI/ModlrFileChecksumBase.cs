/*
 * Keeps a string hash of file contents, filed by file path and by span or diagram id, so callers
 * can tell whether a file changed since it was last read or written. Hashes come in through
 * UpdateChecksum, either directly or through MaintainChecksum and UpdateChecksumFromStream, which
 * both read the whole stream from its start. The same hash is stored under the path and, when the
 * IObject wraps a Span or AbstractDiagram with a non-empty id, also under that id.
 * CheckSameWithMaintainedChecksum compares new contents with the path entry, and
 * GetChecksumFromIObjectValidForSpanAndDiag reads the id entry. Both maps are static and shared by
 * the whole process until ClearFileCheckSums empties them.
 */
using Eco.ObjectRepresentation;
using Eco.Support;
using TelmeVan;
using System;
using System.Collections.Generic;
using System.IO;

namespace Modlr.Logic.NoUI
{
    public static class ModlrFileChecksumBase
    {
        /// <summary>
        /// Maps a full path to its last recorded hash, and also serves as the lock object for
        /// updates to both maps.
        /// </summary>
        static Dictionary<string, string> m_FileChecksums = new Dictionary<string, string>();
        static Dictionary<string, string> m_FileChecksumsIObjectIdValidForSpanAndDiag = new Dictionary<string, string>();

        public static void ClearFileCheckSums()
        {
            m_FileChecksums?.Clear();
            m_FileChecksumsIObjectIdValidForSpanAndDiag?.Clear();
        }

        static private string GetChecksum(string s)
        {
            var hash = EcoSupport.GetHashCode(s).ToString();
            return hash;
        }

        public static bool CheckSameWithMaintainedChecksum(string fullPath, string contents, out bool wasMaintained, out string newchecksum)
        {
            // The hash is computed and returned even for an unknown path, so a caller can store it
            // afterwards without hashing the contents again.
            newchecksum = GetChecksum(contents);

            if (m_FileChecksums.ContainsKey(fullPath))
            {
                wasMaintained = true;
                return m_FileChecksums[fullPath] == newchecksum;
            }

            // An unknown path is reported as not the same, with wasMaintained false, so callers
            // can tell a changed file from one that was never recorded.
            wasMaintained = false;
            return false;
        }

        public static void MaintainChecksum(IObject io, string fullPath, StreamReader streamReader)
        {
            // Rewinds to the start so the hash covers the whole file, however much of it was
            // already read.
            streamReader.BaseStream.Position = 0;
            var s = streamReader.ReadToEnd();
            var hash = GetChecksum(s);
            UpdateChecksum(io, fullPath, hash);
        }

        public static void UpdateChecksum(IObject io, string fullPath, string hash)
        {
            lock (m_FileChecksums)
            {
                if (m_FileChecksums.ContainsKey(fullPath))
                    m_FileChecksums[fullPath] = hash;
                else
                    m_FileChecksums.Add(fullPath, hash);

                if (io != null)
                {
                    String id = "";
                    // Span is checked first; any other object type leaves id empty, and then only
                    // the path entry is updated.
                    if (io.AsObject as Span != null) id = (io.AsObject as Span).id;
                    else if (io.AsObject as AbstractDiagram != null) id = (io.AsObject as AbstractDiagram).Id;
                    if (!string.IsNullOrEmpty(id))
                    {
                        if (m_FileChecksumsIObjectIdValidForSpanAndDiag.ContainsKey(id))
                            m_FileChecksumsIObjectIdValidForSpanAndDiag[id] = hash;
                        else
                            m_FileChecksumsIObjectIdValidForSpanAndDiag.Add(id, hash);
                    }
                }
            }
        }

        public static void UpdateChecksumFromStream(IObject io, string fullpath, Stream stream)
        {
            // Setting Position requires a seekable stream; a non-seekable one throws
            // NotSupportedException here.
            stream.Position = 0;
            StreamReader streamReader = new StreamReader(stream);
            var s = streamReader.ReadToEnd();
            var hash = GetChecksum(s);
            UpdateChecksum(io, fullpath, hash);
        }

        public static string GetChecksumFromIObjectValidForSpanAndDiag(IObject io)
        {
            String id = "";
            if (io.AsObject as Span != null) id = (io.AsObject as Span).id;
            else if (io.AsObject as AbstractDiagram != null) id = (io.AsObject as AbstractDiagram).Id;
            if (!string.IsNullOrEmpty(id))
            {
                if (m_FileChecksumsIObjectIdValidForSpanAndDiag != null && m_FileChecksumsIObjectIdValidForSpanAndDiag.TryGetValue(id, out var checksum))
                    return checksum;
            }
            // An empty string means the object has no usable id or no hash was recorded for it.
            return "";
        }
    }
}
