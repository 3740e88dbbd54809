/*
 * StringWriter that reports UTF-8 as its Encoding instead of the UTF-16 a plain StringWriter
 * reports.
 */
using System.Text;
using System.IO;
namespace Eco.Persistence.ORMapping
{
	internal class Utf8StringWriter : StringWriter
	{
		public override Encoding Encoding
		{
			get { return System.Text.Encoding.UTF8; }
		}
	}
}
