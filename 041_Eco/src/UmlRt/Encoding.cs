/*
 * Wraps a System.Text.Encoding in a serializable value type, so callers convert between strings
 * and bytes through a small set of members. Each static property builds a fresh wrapper around the
 * matching framework encoding on every access.
 */
using System;
using System.Text;

namespace Eco.UmlRt
{
  [Serializable]
  public struct Encoding
  {
    /// <summary>
    /// GetBytes and GetString both delegate to this wrapped encoding.
    /// </summary>
    private System.Text.Encoding _value;

    public Encoding(System.Text.Encoding enc)
    {
      _value = enc;
    }
		public static Encoding ASCII
		{
			get{ return new Encoding(System.Text.Encoding.ASCII);}
		}
		public static Encoding Default
		{
			get{ return new Encoding(System.Text.Encoding.Default);}
		}
		public static Encoding UTF32
		{
			get{ return new Encoding(System.Text.Encoding.UTF32);}
		}
		public static Encoding UTF7
		{
			get{ return new Encoding(System.Text.Encoding.UTF7);}
		}
		public static Encoding BigEndianUnicode
		{
			get{ return new Encoding(System.Text.Encoding.BigEndianUnicode);}
		}
		public static Encoding Unicode
		{
			get{ return new Encoding(System.Text.Encoding.Unicode);}
		}
		public static Encoding UTF8
		{
			get{ return new Encoding(System.Text.Encoding.UTF8);}
		}
    public byte[] GetBytes( String s )
    {
      return _value.GetBytes(s);
    }
    /// <summary>
    /// Decodes the whole array, from index 0 for bytes.Length bytes.
    /// </summary>
    public string GetString(byte[] bytes)
    {
      return _value.GetString(bytes, 0, bytes.Length);
    }
  }

}
