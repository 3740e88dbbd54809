using System.IO;

namespace Modlr.Logic
{
    /// <summary>
    /// Writes the tokens of a BLD model file: an element is "(Keyword" on a line of its own, indented
    /// by its depth, then its values, then ")".
    /// </summary>
    public class TWriter
    {
        readonly TextWriter _writer;
        int _depth;

        public TWriter(TextWriter writer)
        {
            _writer = writer;
        }

        public void WriteStartElement(string keyword)
        {
            if (_depth > 0)
                _writer.WriteLine();
            _writer.Write(new string('\t', _depth) + "(" + keyword);
            _depth++;
        }

        public void WriteString(string value)
        {
            _writer.Write(" \"" + (value ?? "").Replace("\"", "\"\"") + "\"");
        }

        public void WriteInteger(int value)
        {
            _writer.Write(" " + value);
        }

        public void WriteEndElement()
        {
            _depth--;
            _writer.Write(")");
        }
    }
}
