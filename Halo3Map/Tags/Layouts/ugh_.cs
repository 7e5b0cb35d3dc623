/*
 * Declares a tag's byte layout as fields, each reflexive entry taking 12 bytes as H3Reflexive
 * leaves the stream, and each byte array sized by its Size attribute. Field suffixes match their
 * offsets: ten reflexives fill 0 to 120, then 28 bytes, a reflexive at 148, 12 bytes and a last
 * reflexive at 172, ending at 184 bytes. Nested chunk classes give each list's element layout, and
 * the Size on each class is what H3Reflexive reads as ChunkSize.
 */
using Halo3Map.Data;
using Halo3Map.IO;

namespace Halo3Map.Tags.Layouts
{
    [Tag("shade45", "ugh!", 0.1)]
    public class ugh_ : H3Tag
    {
        public H3Reflexive<Unknown0> unknown0;
        public H3Reflexive<Unknown12> unknown12;
        public H3Reflexive<Unknown24> unknown24;
        public H3Reflexive<Unknown36> unknown36;
        public H3Reflexive<Unknown48> unknown48;
        public H3Reflexive<Unknown60> unknown60;
        public H3Reflexive<Unknown72> unknown72;
        public H3Reflexive<Unknown84> unknown84;
        public H3Reflexive<Unknown96> unknown96;
        public H3Reflexive<Unknown108> unknown108;
        [Size(0x1C)]
        public byte[] unknown120;
        public H3Reflexive<Unknown148> unknown148;
        [Size(0xC)]
        public byte[] unknown160;
        public H3Reflexive<Unknown172> unknown172;

        [Size(0x4)]
        public class Unknown0 : Chunk
        {
            public short unknown;
            public short unknown2;
        }

        /// <summary>
        /// Fields run from an int at 0 to a short at 38, floats at 40 and 44, then 20 bytes from 48
        /// to 68, which is 0x44.
        /// </summary>
        [Size(0x44)]
        public class Unknown12 : Chunk
        {
            public int unknown;
            public float unknown4;
            public float unknown8;
            public float unknown12;
            public float unknown16;
            public int unknown20;
            public int unknown24;
            public float unknown28;
            public int unknown32;
            public short unknown36;
            public short unknown38;
            public float pi;
            public float pi2;
            [Size(0x14)]
            public byte[] unknown48;
        }

        /// <summary>
        /// The six floats add up to the declared 0x18 (24) bytes.
        /// </summary>
        [Size(0x18)]
        public class Unknown24 : Chunk
        {
            public float unknown;
            public float unknown4;
            public float unknown8;
            public float unknown12;
            public float unknown16;
            public float unknown20;
        }

        [Size(0x4)]
        public class Unknown36 : Chunk
        {
            public short unknown;
            public short unknown2;
        }

        /// <summary>
        /// Four 4-byte ints make 0x10.
        /// </summary>
        [Size(0x10)]
        public class Unknown48 : Chunk
        {
            public int unknown;
            public int unknown4;
            public int unknown8;
            public int unknown12;
        }

        /// <summary>
        /// Six 2-byte shorts make 0xC.
        /// </summary>
        [Size(0xC)]
        public class Unknown60 : Chunk
        {
            public short unknown;
            public short unknown2;
            public short unknown4;
            public short unknown6;
            public short unknown8;
            public short unknown10;
        }

        /// <summary>
        /// Eight 2-byte shorts make 0x10.
        /// </summary>
        [Size(0x10)]
        public class Unknown72 : Chunk
        {
            public short unknown;
            public short unknown2;
            public short unknown4;
            public short unknown6;
            public short unknown8;
            public short unknown10;
            public short unknown12;
            public short unknown14;
        }

        /// <summary>
        /// 0x18 bytes, a 12-byte reflexive entry from 0x18 to 0x24, then 0x24 more bytes reach
        /// 0x48.
        /// </summary>
        [Size(0x48)]
        public class Unknown84 : Chunk
        {
            [Size(0x18)]
            public byte[] unknown;
            public H3Reflexive<Unknown24> unknown24;
            [Size(0x24)]
            public byte[] unknown36;

            /// <summary>
            /// This nested type shares its name with the outer Unknown24, so inside Unknown84 the
            /// name refers to this 0x48-byte layout, not the 0x18 one.
            /// </summary>
            [Size(0x48)]
            public class Unknown24 : Chunk
            {
                /// <summary>
                /// Pairs of floats sit at 8, 24 and 40 between 8-byte blocks, and the last 0x18
                /// bytes run from 48 to 72, which is 0x48.
                /// </summary>
                [Size(0x8)]
                public byte[] unknown;
                public float unknown8;
                public float unknown12;
                [Size(0x8)]
                public byte[] unknown16;
                public float unknown24;
                public float unknown28;
                [Size(0x8)]
                public byte[] unknown32;
                public float unknown40;
                public float unknown44;
                [Size(0x18)]
                public byte[] unknown48;
            }
        }

        /// <summary>
        /// A 4-byte int plus 0x18 bytes gives 0x1C.
        /// </summary>
        [Size(0x1C)]
        public class Unknown96 : Chunk
        {
            public int unknown;
            [Size(0x18)]
            public byte[] unknown4;
        }

        /// <summary>
        /// One byte per element, so a list of n elements spans n bytes.
        /// </summary>
        [Size(0x1)]
        public class Unknown108 : Chunk
        {
            public byte unknown;
        }

        /// <summary>
        /// Two ints and six shorts: 8 + 12 = 20 bytes, which is 0x14.
        /// </summary>
        [Size(0x14)]
        public class Unknown148 : Chunk
        {
            public int unknown;
            public int unknown4;
            public short unknown8;
            public short unknown10;
            public short unknown12;
            public short unknown14;
            public short unknown16;
            public short unknown18;
        }

        /// <summary>
        /// Three 4-byte ints make 0xC.
        /// </summary>
        [Size(0xC)]
        public class Unknown172 : Chunk
        {
            public int unknown;
            public int unknown4;
            public int unknown8;
        }
    }
}
