// Stand-in for the CompactFormatter library: a small binary serializer (type tag + value) that
// round-trips the object graphs the app sends and persists (null, primitives, strings, dates,
// Guid, byte[], object[] tables, ArrayList and other arrays of these).
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace CompactFormatter
{
	public static class Serializer
	{
		private enum Tag : byte
		{
			Null, Bool, Byte, SByte, Int16, UInt16, Int32, UInt32, Int64, UInt64, Single, Double, Decimal, Char,
			String, DateTime, Guid, TimeSpan, DBNull, Bytes, Objects, ArrayList, Array
		}

		public static MemoryStream Serialize(object o)
		{
			MemoryStream ms = new MemoryStream();
			Write(new BinaryWriter(ms, Encoding.UTF8), o);
			ms.Position = 0;
			return ms;
		}

		public static object Deserialize(Stream s)
		{
			return Read(new BinaryReader(s, Encoding.UTF8));
		}

		private static void Write(BinaryWriter w, object o)
		{
			if (o == null) { w.Write((byte)Tag.Null); return; }
			if (o is byte[]) { byte[] b = (byte[])o; w.Write((byte)Tag.Bytes); w.Write(b.Length); w.Write(b); return; }
			if (o is Guid) { w.Write((byte)Tag.Guid); w.Write(((Guid)o).ToByteArray()); return; }
			if (o is TimeSpan) { w.Write((byte)Tag.TimeSpan); w.Write(((TimeSpan)o).Ticks); return; }
			if (o is ICollection && (o is Array || o is ArrayList))
			{
				ICollection c = (ICollection)o;
				Type t = o.GetType();
				if (t == typeof(object[])) w.Write((byte)Tag.Objects);
				else if (t == typeof(ArrayList)) w.Write((byte)Tag.ArrayList);
				else { w.Write((byte)Tag.Array); w.Write(t.GetElementType().AssemblyQualifiedName); }
				w.Write(c.Count);
				foreach (object item in c) Write(w, item);
				return;
			}
			// Enums go out as their underlying value.
			switch (Convert.GetTypeCode(o))
			{
				case TypeCode.Boolean: w.Write((byte)Tag.Bool); w.Write(Convert.ToBoolean(o)); break;
				case TypeCode.Byte: w.Write((byte)Tag.Byte); w.Write(Convert.ToByte(o)); break;
				case TypeCode.SByte: w.Write((byte)Tag.SByte); w.Write(Convert.ToSByte(o)); break;
				case TypeCode.Int16: w.Write((byte)Tag.Int16); w.Write(Convert.ToInt16(o)); break;
				case TypeCode.UInt16: w.Write((byte)Tag.UInt16); w.Write(Convert.ToUInt16(o)); break;
				case TypeCode.Int32: w.Write((byte)Tag.Int32); w.Write(Convert.ToInt32(o)); break;
				case TypeCode.UInt32: w.Write((byte)Tag.UInt32); w.Write(Convert.ToUInt32(o)); break;
				case TypeCode.Int64: w.Write((byte)Tag.Int64); w.Write(Convert.ToInt64(o)); break;
				case TypeCode.UInt64: w.Write((byte)Tag.UInt64); w.Write(Convert.ToUInt64(o)); break;
				case TypeCode.Single: w.Write((byte)Tag.Single); w.Write((float)o); break;
				case TypeCode.Double: w.Write((byte)Tag.Double); w.Write((double)o); break;
				case TypeCode.Decimal: w.Write((byte)Tag.Decimal); w.Write((decimal)o); break;
				case TypeCode.Char: w.Write((byte)Tag.Char); w.Write((ushort)(char)o); break;
				case TypeCode.String: w.Write((byte)Tag.String); w.Write((string)o); break;
				case TypeCode.DateTime: w.Write((byte)Tag.DateTime); w.Write(((DateTime)o).ToBinary()); break;
				case TypeCode.DBNull: w.Write((byte)Tag.DBNull); break;
				default: throw new NotSupportedException("CompactFormatter: type not serializable: " + o.GetType());
			}
		}

		private static object Read(BinaryReader r)
		{
			Tag tag = (Tag)r.ReadByte();
			switch (tag)
			{
				case Tag.Null: return null;
				case Tag.Bool: return r.ReadBoolean();
				case Tag.Byte: return r.ReadByte();
				case Tag.SByte: return r.ReadSByte();
				case Tag.Int16: return r.ReadInt16();
				case Tag.UInt16: return r.ReadUInt16();
				case Tag.Int32: return r.ReadInt32();
				case Tag.UInt32: return r.ReadUInt32();
				case Tag.Int64: return r.ReadInt64();
				case Tag.UInt64: return r.ReadUInt64();
				case Tag.Single: return r.ReadSingle();
				case Tag.Double: return r.ReadDouble();
				case Tag.Decimal: return r.ReadDecimal();
				case Tag.Char: return (char)r.ReadUInt16();
				case Tag.String: return r.ReadString();
				case Tag.DateTime: return DateTime.FromBinary(r.ReadInt64());
				case Tag.Guid: return new Guid(r.ReadBytes(16));
				case Tag.TimeSpan: return new TimeSpan(r.ReadInt64());
				case Tag.DBNull: return DBNull.Value;
				case Tag.Bytes: return r.ReadBytes(r.ReadInt32());
				case Tag.ArrayList:
				{
					int n = r.ReadInt32();
					ArrayList list = new ArrayList(n);
					for (int i = 0; i < n; i++) list.Add(Read(r));
					return list;
				}
				case Tag.Objects:
				case Tag.Array:
				{
					Type t = tag == Tag.Objects ? typeof(object) : Type.GetType(r.ReadString(), true);
					Array a = Array.CreateInstance(t, r.ReadInt32());
					for (int i = 0; i < a.Length; i++) a.SetValue(Read(r), i);
					return a;
				}
				default: throw new InvalidDataException("CompactFormatter: unknown tag " + (byte)tag);
			}
		}
	}
}
