/*
 * Serializes map blocks by reflection. Read and Write walk the public instance fields of the
 * runtime subclass and hand each one to ReadValue or WriteValue, which dispatch on the field's
 * type; enums recurse once through their underlying type. A field's byte count comes from its Size
 * or String attribute through ByteCount. On writing, Fit pads or cuts the bytes so each field
 * keeps its width in the map. Extract records the block's output offset in XML before writing, and
 * Inject re-reads from the reader's current position. Nested H3Reflexive fields are built from the
 * reader together with the current Map.
 */
using System;
using System.Reflection;
using System.Text;
using System.Xml;
using Halo3Map.IO;

namespace Halo3Map.Data
{
    /// <summary>
    /// A block of the map read and written through its public fields, in declaration order, with
    /// no padding between them. Strings, char[] and byte[] take the byte count of their String or
    /// Size attribute; enums are stored as their underlying type.
    /// </summary>
    public class Chunk
    {
        Map.Map map;
        /// <summary>
        /// Handed to every nested H3Reflexive constructor while reading. Being a property, like the
        /// private map field behind it, it is never itself read or written.
        /// </summary>
        public Map.Map Map
        {
            get { return map; }
            set { map = value; }
        }

        FieldInfo[] Fields
        {
            // Queried on every call from the runtime type, so a subclass's own public fields take
            // part.
            get { return GetType().GetFields(BindingFlags.Public | BindingFlags.Instance); }
        }

        public virtual void Read(EndianReader br)
        {
            foreach (FieldInfo field in Fields)
                field.SetValue(this, ReadValue(br, field, field.FieldType));
        }

        public virtual void Write(EndianWriter bw)
        {
            foreach (FieldInfo field in Fields)
                WriteValue(bw, field, field.FieldType, field.GetValue(this));
        }

        /// <summary>
        /// Writes this block's bytes to bw and names it in xtw.
        /// </summary>
        public virtual void Extract(EndianWriter bw, XmlTextWriter xtw)
        {
            xtw.WriteStartElement(GetType().Name);
            // Taken before Write runs, so this is the position of the block's first byte in bw.
            xtw.WriteAttributeString("offset", bw.BaseStream.Position.ToString());
            xtw.WriteEndElement();
            Write(bw);
        }

        /// <summary>
        /// Reads this block back from what Extract wrote.
        /// </summary>
        public virtual void Inject(EndianReader br)
        {
            Read(br);
        }

        /// <summary>
        /// Nothing in the program connects to an Xbox, so there is nowhere to write to.
        /// </summary>
        public virtual void WriteToXbox(uint pointer)
        {
            throw new NotSupportedException("No Xbox connection is available.");
        }

        static int ByteCount(FieldInfo field)
        {
            // A Size attribute wins over a String attribute. With neither, the size of a default
            // StringAttribute is used.
            object[] size = field.GetCustomAttributes(typeof(SizeAttribute), false);
            if (size.Length > 0)
                return (size[0] as SizeAttribute).Size;
            return StringOf(field).Size;
        }

        static StringAttribute StringOf(FieldInfo field)
        {
            object[] str = field.GetCustomAttributes(typeof(StringAttribute), false);
            // A field without the attribute gets a fresh default one, so callers never receive
            // null.
            return str.Length > 0 ? (StringAttribute)str[0] : new StringAttribute();
        }

        object ReadValue(EndianReader br, FieldInfo field, Type type)
        {
            if (type.IsEnum)
                return Enum.ToObject(type, ReadValue(br, field, Enum.GetUnderlyingType(type)));
            if (type == typeof(int)) return br.ReadInt32();
            if (type == typeof(uint)) return br.ReadUInt32();
            if (type == typeof(short)) return br.ReadInt16();
            if (type == typeof(ushort)) return br.ReadUInt16();
            if (type == typeof(float)) return br.ReadSingle();
            if (type == typeof(byte)) return br.ReadByte();
            // A char takes one byte in the map.
            if (type == typeof(char)) return (char)br.ReadByte();
            if (type == typeof(byte[])) return br.ReadBytes(ByteCount(field));
            if (type == typeof(char[])) return Encoding.ASCII.GetChars(br.ReadBytes(ByteCount(field)));
            if (type == typeof(string))
            {
                if (StringOf(field).StringType == StringType.Unicode)
                    return br.ReadUnicodeString(ByteCount(field) / 2);
                return br.ReadAsciiString(ByteCount(field));
            }
            if (type == typeof(StringID))
            {
                StringID sid = new StringID();
                sid.Index = br.ReadInt32();
                return sid;
            }
            if (type == typeof(TagReference))
            {
                TagReference tr = new TagReference();
                // A tag reference is always 16 bytes: a 4-character class, 8 bytes kept as read,
                // and a 4-byte ident.
                tr.TagClass = br.ReadAsciiString(4);
                tr.Unknown = br.ReadBytes(8);
                tr.Ident = br.ReadInt32();
                return tr;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(H3Reflexive<>))
                return Activator.CreateInstance(type, br, Map);
            // Fields set before the unsupported one keep their new values when this throws.
            throw new NotSupportedException("Field type " + type + " of " + field.Name + " can not be read.");
        }

        void WriteValue(EndianWriter bw, FieldInfo field, Type type, object value)
        {
            if (type.IsEnum)
            {
                Type underlying = Enum.GetUnderlyingType(type);
                // ChangeType turns the enum into its underlying integer, so the matching cast
                // below succeeds.
                WriteValue(bw, field, underlying, Convert.ChangeType(value, underlying));
            }
            else if (type == typeof(int)) bw.Write((int)value);
            else if (type == typeof(uint)) bw.Write((uint)value);
            else if (type == typeof(short)) bw.Write((short)value);
            else if (type == typeof(ushort)) bw.Write((ushort)value);
            else if (type == typeof(float)) bw.Write((float)value);
            else if (type == typeof(byte)) bw.Write((byte)value);
            else if (type == typeof(char)) bw.Write((byte)(char)value);
            else if (type == typeof(byte[])) bw.Write(Fit((byte[])value, ByteCount(field)));
            else if (type == typeof(char[])) bw.Write(Fit(Encoding.ASCII.GetBytes((char[])value), ByteCount(field)));
            else if (type == typeof(string))
            {
                Encoding encoding = Encoding.ASCII;
                if (StringOf(field).StringType == StringType.Unicode)
                    encoding = Encoding.BigEndianUnicode;
                // A null string writes as all zeros. BigEndianUnicode uses two bytes per
                // character, so "AB" in an 8-byte field becomes 00 41 00 42 followed by four zero
                // bytes.
                bw.Write(Fit(encoding.GetBytes((string)value ?? ""), ByteCount(field)));
            }
            else if (type == typeof(StringID)) bw.Write(((StringID)value).Index);
            else if (type == typeof(TagReference))
            {
                TagReference tr = (TagReference)value;
                // The class is fitted to 4 bytes and Unknown to 8, so the written reference is
                // always 16 bytes, like the one read.
                bw.Write(Fit(Encoding.ASCII.GetBytes(tr.TagClass ?? ""), 4));
                bw.Write(Fit(tr.Unknown, 8));
                bw.Write(tr.Ident);
            }
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(H3Reflexive<>))
            {
                // The 12-byte header keeps its last 4 bytes; the blocks go back where they were read.
                // An editor gives no list for an empty block: its header stays as it is in the map.
                long header = bw.BaseStream.Position;
                if (value == null) { bw.BaseStream.Position = header + 12; return; }
                // Count and pointer fill the first 8 header bytes. Reflection is needed because
                // the element type is only known at run time.
                int count = (int)type.GetProperty("ChunkCount").GetValue(value, null);
                bw.Write(count);
                bw.Write((uint)type.GetProperty("Pointer").GetValue(value, null));
                // With a count of zero, only the header bytes are written.
                if (count > 0)
                    type.GetMethod("Write").Invoke(value, new object[] { bw });
                // Wherever the blocks' Write left the stream, it returns to just past the 12-byte
                // header so the next field follows it.
                bw.BaseStream.Position = header + 12;
            }
            else
                throw new NotSupportedException("Field type " + type + " of " + field.Name + " can not be written.");
        }

        /// <summary>
        /// Pads with zeros or cuts the bytes to the field's size.
        /// </summary>
        static byte[] Fit(byte[] bytes, int size)
        {
            // For example, 3 bytes at size 4 give those 3 plus one zero. 6 bytes at size 4 keep
            // the first 4. Null gives 4 zeros.
            byte[] fitted = new byte[size];
            if (bytes != null)
                Array.Copy(bytes, fitted, Math.Min(bytes.Length, size));
            return fitted;
        }
    }
}
