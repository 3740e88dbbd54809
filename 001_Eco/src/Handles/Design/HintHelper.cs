using System;
using System.Text;

namespace Eco.Handles.Design
{
	/// <summary>
	/// Puts hints together nicely
	/// </summary>
	public sealed class HintHelper
	{
		/// <summary>
		/// Line feed then carriage return, in that order, not the usual CRLF sequence.
		/// </summary>
		const string CRLF = "\n\r";

		private HintHelper()
		{
		}

		private static string CheckBox( bool value )
		{
			if( value ) return "[X] ";
			// Unchecked box is padded with two spaces to sit roughly level with "[X] ".
			return "[  ] ";			
		}

		/// <summary>
		/// Add a hint
		/// </summary>
		/// <param name="sb">StringBuilder to append to</param>
		/// <param name="checkmark">If true a [X] is put out before the hint</param>
		/// <param name="hint">Hint to append</param>
		public static void AddHintString( StringBuilder sb, bool checkmark, string hint )
		{
			if( sb == null ) throw new ArgumentNullException( "sb" );
			sb.Append( CheckBox( checkmark ) );
			sb.Append( hint );
			sb.Append( CRLF );
		}
	}
}
