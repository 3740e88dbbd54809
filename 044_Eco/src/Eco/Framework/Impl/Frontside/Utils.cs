using System.Text;
using System.Text.RegularExpressions;
using Eco.ObjectRepresentation;
using Eco.Services;

namespace Eco.Framework.Impl.Frontside
{
	/// <summary>
	/// Text helpers for presentations: "OrderLine" shown as "Order line", and presentations with
	/// {ocl} parts that are evaluated on an object.
	/// </summary>
	public static class Utils
	{
		private static readonly Regex _contextPart = new Regex(@"\{([^{}]+)\}");

		/// <summary>Splits a camel-cased name into words: "OrderLineItem" gives "Order line item".</summary>
		public static string DeCamelString(this string s)
		{
			if (string.IsNullOrEmpty(s))
				return s;
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '_')
				{
					sb.Append(' ');
					continue;
				}
				if (i > 0 && char.IsUpper(c) && !char.IsUpper(s[i - 1]) && s[i - 1] != '_')
				{
					sb.Append(' ');
					sb.Append(char.ToLower(c));
				}
				else
					sb.Append(c);
			}
			return sb.ToString();
		}

		public static bool ContainsContextBasedPresentation(string presentation)
		{
			return presentation != null && _contextPart.IsMatch(presentation);
		}

		/// <summary>Replaces each {expression} by the expression's value on obj (empty without an object).</summary>
		public static string ResolveContextBasedPresentation(string presentation, IObject obj)
		{
			if (!ContainsContextBasedPresentation(presentation))
				return presentation;
			return _contextPart.Replace(presentation, m =>
			{
				if (obj == null)
					return "";
				IElement res = obj.GetOclService().Evaluate(obj, m.Groups[1].Value);
				return res == null || res.AsObject == null ? "" : res.AsObject.ToString();
			});
		}
	}
}
