using System;
using System.Text;
using System.IO;

namespace Halo3Map.IO
{
    /// <summary>
    /// BinaryReader always reads little-endian. For big-endian input, each override reverses the
    /// bytes the base reader returns, the mirror of EndianWriter.
    /// </summary>
    public class EndianReader : BinaryReader
    {
        private EndianType endianstyle;
        public EndianReader(Stream stream, EndianType endianstyle)
            : base(stream)
        {
            this.endianstyle = endianstyle;
        }

        byte[] ReadOrdered(int count)
        {
            byte[] buffer = base.ReadBytes(count);
            if (buffer.Length < count)
                throw new EndOfStreamException();
            if (endianstyle == EndianType.BigEndian)
                Array.Reverse(buffer);
            return buffer;
        }

        public override float ReadSingle()
        {
            return BitConverter.ToSingle(ReadOrdered(4), 0);
        }
        public override double ReadDouble()
        {
            return BitConverter.ToDouble(ReadOrdered(8), 0);
        }
        public override short ReadInt16()
        {
            return BitConverter.ToInt16(ReadOrdered(2), 0);
        }
        public override ushort ReadUInt16()
        {
            return BitConverter.ToUInt16(ReadOrdered(2), 0);
        }
        public override int ReadInt32()
        {
            return BitConverter.ToInt32(ReadOrdered(4), 0);
        }
        public override uint ReadUInt32()
        {
            return BitConverter.ToUInt32(ReadOrdered(4), 0);
        }
        public override long ReadInt64()
        {
            return BitConverter.ToInt64(ReadOrdered(8), 0);
        }
        public override ulong ReadUInt64()
        {
            return BitConverter.ToUInt64(ReadOrdered(8), 0);
        }

        /// <summary>
        /// Reads Length bytes as ASCII; the string ends at the first null byte.
        /// </summary>
        public string ReadAsciiString(int Length)
        {
            string value = Encoding.ASCII.GetString(ReadBytes(Length));
            int end = value.IndexOf('\0');
            return end < 0 ? value : value.Substring(0, end);
        }

        /// <summary>
        /// Reads Length UTF-16 characters in the reader's byte order; the string ends at the first
        /// null character.
        /// </summary>
        public string ReadUnicodeString(int Length)
        {
            byte[] buffer = ReadBytes(Length * 2);
            string value = (endianstyle == EndianType.BigEndian ? Encoding.BigEndianUnicode : Encoding.Unicode).GetString(buffer);
            int end = value.IndexOf('\0');
            return end < 0 ? value : value.Substring(0, end);
        }

        public string ReadNullTerminatedString()
        {
            StringBuilder sb = new StringBuilder();
            byte b;
            while ((b = ReadByte()) != 0)
                sb.Append((char)b);
            return sb.ToString();
        }

        /// <summary>
        /// The position is an absolute offset from the start of the stream.
        /// </summary>
        public void SeekTo(int offset)
        {
            BaseStream.Position = offset;
        }

        public int GetPosition()
        {
            return (int)BaseStream.Position;
        }
    }
}
