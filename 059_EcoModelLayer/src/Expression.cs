/*
 * Holds an expression text with its language name, which defaults to OCL, and converts it to and
 * from the "Lang: Body" text form that ToString writes and Parse reads.
 */
using System;

namespace Eco.ModelLayer
{
	[Serializable]
	public struct Expression
	{
		private string body, lang;

		public string Body
		{
			get { return body; }
		}

		public string Lang
		{
			get { return lang; }
		}

		public Expression(string Body, string Lang)
		{
			body = Body; lang = Lang;
		}

		public Expression(string Body)
		{
			body = Body;
			lang = "OCL";
		}

		public override string ToString()
		{
			return Lang + ": " + Body;
		}

		public static Expression Parse(string value)
		{
			// Splitting into at most two parts keeps any later colons in the body, so "OCL: a:b"
			// gives Lang "OCL" and Body "a:b". Text with no colon becomes the body, with the
			// language defaulting to OCL.
			string[] parts = value.Split(new Char[] { ':' }, 2);
			if (parts.Length == 0)
				return new Expression("");
			else if (parts.Length == 1)
				return new Expression(parts[0].Trim());
			else
				return new Expression(parts[1].Trim(), parts[0].Trim());
		}

	}
}
