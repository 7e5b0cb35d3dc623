/*
 * Writes numbers to a stream in a chosen byte order. In BigEndian mode each numeric overload
 * reverses the value's bytes, reinterprets them as the same type and hands that to BinaryWriter,
 * whose little-endian output then lands on the stream in big-endian order. Only the eight
 * overridden numeric overloads do this; bytes, arrays and strings go through BinaryWriter
 * unchanged.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace Halo3Map.IO
{
    public class EndianWriter : BinaryWriter
    {
        /// <summary>
        /// Fixed at construction; an existing writer cannot switch order.
        /// </summary>
        private EndianType endianstyle;
        public EndianWriter(Stream stream, EndianType endianstyle)
            : base(stream)
        {
            this.endianstyle = endianstyle;
        }

        /// <summary>
        /// BitConverter works in machine byte order, so on a little-endian machine the
        /// reverse-then-reinterpret step yields big-endian bytes on the stream.
        /// </summary>
        public override void Write(float value)
        {
            float myValue = value;

            if (endianstyle == EndianType.BigEndian)
            {
                byte[] buffer = System.BitConverter.GetBytes(value);
                Array.Reverse(buffer);
                myValue = System.BitConverter.ToSingle(buffer, 0);
            }

            base.Write(myValue);
        }
        public override void Write(double value)
        {
            double myValue = value;

            if (endianstyle == EndianType.BigEndian)
            {
                byte[] buffer = System.BitConverter.GetBytes(value);
                Array.Reverse(buffer);
                myValue = System.BitConverter.ToDouble(buffer, 0);
            }

            base.Write(myValue);
        }
        /// <summary>
        /// Example: 1 gives bytes 01 00 00 00, reversed to 00 00 00 01 and read back as 0x01000000,
        /// which BinaryWriter writes as 00 00 00 01.
        /// </summary>
        public override void Write(int value)
        {
            int myValue = value;

            if (endianstyle == EndianType.BigEndian)
            {
                byte[] buffer = System.BitConverter.GetBytes(value);
                Array.Reverse(buffer);
                myValue = System.BitConverter.ToInt32(buffer, 0);
            }

            base.Write(myValue);
        }
        public override void Write(uint value)
        {
            uint myValue = value;

            if (endianstyle == EndianType.BigEndian)
            {
                byte[] buffer = System.BitConverter.GetBytes(value);
                Array.Reverse(buffer);
                myValue = System.BitConverter.ToUInt32(buffer, 0);
            }

            base.Write(myValue);
        }
        /// <summary>
        /// Same swap over two bytes: 0x1234 goes out as 12 34 instead of 34 12.
        /// </summary>
        public override void Write(short value)
        {
            short myValue = value;

            if (endianstyle == EndianType.BigEndian)
            {
                byte[] buffer = System.BitConverter.GetBytes(value);
                Array.Reverse(buffer);
                myValue = System.BitConverter.ToInt16(buffer, 0);
            }

            base.Write(myValue);
        }
        public override void Write(ushort value)
        {
            ushort myValue = value;

            if (endianstyle == EndianType.BigEndian)
            {
                byte[] buffer = System.BitConverter.GetBytes(value);
                Array.Reverse(buffer);
                myValue = System.BitConverter.ToUInt16(buffer, 0);
            }

            base.Write(myValue);
        }
        public override void Write(long value)
        {
            long myValue = value;

            if (endianstyle == EndianType.BigEndian)
            {
                byte[] buffer = System.BitConverter.GetBytes(value);
                Array.Reverse(buffer);
                myValue = System.BitConverter.ToInt64(buffer, 0);
            }

            base.Write(myValue);
        }
        public override void Write(ulong value)
        {
            ulong myValue = value;

            if (endianstyle == EndianType.BigEndian)
            {
                byte[] buffer = System.BitConverter.GetBytes(value);
                Array.Reverse(buffer);
                myValue = System.BitConverter.ToUInt64(buffer, 0);
            }

            base.Write(myValue);
        }

        /// <summary>
        /// Sets an absolute position from the stream start, so the stream must support seeking, and
        /// offsets reach only up to int.MaxValue.
        /// </summary>
        public void SeekTo(int offset)
        {
            BaseStream.Position = offset;
        }
    }
}
