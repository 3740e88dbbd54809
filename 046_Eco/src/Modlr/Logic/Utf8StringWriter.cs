/*
 * A StringWriter whose Encoding property reports UTF-8 instead of the default.
 */
using System.Text;
using System.IO;

namespace Modlr.Logic
{
    class Utf8StringWriter : StringWriter
    {
        public override System.Text.Encoding Encoding
        {
            get
            {
                return UTF8Encoding.UTF8;
            }
        }
    }
}
