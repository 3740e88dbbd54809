/*
 * Writes single values to a stream and reads them back. Known primitive types go through
 * BinaryWriter and BinaryReader, enums are stored by name, and anything else goes through
 * BinaryFormatter. Read must be called with the same type and allowNull as the matching Write,
 * because the stream holds no type tag.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Eco.Support
{
	public abstract class SerializationSupport
	{
		public static void Write(Stream target, object value, bool allowNull)
		{
			// Support for basic held value types.
			if (!allowNull && value == null)
				throw new ArgumentNullException();

			// Not disposed, since disposing a BinaryWriter would also close target.
			BinaryWriter writer = new BinaryWriter(target);

			// With allowNull, a bool flag comes before the value; for a null value only this flag,
			// true, is written.
			if (allowNull)
				writer.Write(value == null);

			if (value != null)
			{
				Type type = value.GetType();
				// Matches the exact runtime type, so a boxed int? is written as int. For example,
				// 5 with allowNull gives flag false followed by four Int32 bytes.
				if (type == typeof(string))
					writer.Write((string)value);
				else if (type == typeof(bool))
					writer.Write((bool)value);
				else if (type == typeof(int))
					writer.Write((int)value);
				else if (type == typeof(decimal))
					writer.Write((decimal)value);
				else if (type == typeof(double))
					writer.Write((double)value);
				else if (type == typeof(float))
					writer.Write((float)value);
				else if (type == typeof(char))
					writer.Write((char)value);
				else if (type == typeof(byte))
					writer.Write((byte)value);
				else if (type == typeof(short))
					writer.Write((short)value);
				else if (type == typeof(long))
					writer.Write((long)value);
				else if (type == typeof(sbyte))
					writer.Write((sbyte)value);
				else if (type == typeof(ushort))
					writer.Write((ushort)value);
				else if (type == typeof(uint))
					writer.Write((uint)value);
				else if (type == typeof(ulong))
					writer.Write((ulong)value);
				else if (type.IsEnum)
					writer.Write(value.ToString());
				else
				{
					BinaryFormatter bf = new BinaryFormatter();
					bf.Serialize(target, value);
				}
			}
		}

		/// <summary>
		/// reader must read from source, because the fallback below deserializes from source
		/// directly.
		/// </summary>
		public static object Read(Stream source, Type type, bool allowNull, BinaryReader reader)
		{
			if (allowNull)
			{
				// For int? this consumes the flag, then strips the type to int so the Int32 branch
				// matches.
				bool isNull = reader.ReadBoolean();
				if (isNull)
					return null;

				// Strip nullability of held value
				type = TypeSupport.StripNullable(type);
			}

			if (type == typeof(string))
				return reader.ReadString();
			else if (type == typeof(bool))
				return reader.ReadBoolean();
			else if (type == typeof(int))
				return reader.ReadInt32();
			else if (type == typeof(decimal))
				return reader.ReadDecimal();
			else if (type == typeof(double))
				return reader.ReadDouble();
			else if (type == typeof(float))
				return reader.ReadSingle();
			else if (type == typeof(char))
				return reader.ReadChar();
			else if (type == typeof(byte))
				return reader.ReadByte();
			else if (type == typeof(short))
				return reader.ReadInt16();
			else if (type == typeof(long))
				return reader.ReadInt64();
			else if (type == typeof(sbyte))
				return reader.ReadSByte();
			else if (type == typeof(ushort))
				return reader.ReadUInt16();
			else if (type == typeof(uint))
				return reader.ReadUInt32();
			else if (type == typeof(ulong))
				return reader.ReadUInt64();
			else if (type.IsEnum)
			{
				// An enum is stored as its ToString name and parsed back from that name.
				string value = reader.ReadString();
				return Enum.Parse(type, value);
			}
			BinaryFormatter bf = new BinaryFormatter();
			return bf.Deserialize(source);
		}
		protected SerializationSupport()
		{
		}
	}
}
